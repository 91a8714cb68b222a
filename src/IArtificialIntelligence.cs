using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A computer player: RunAsync plays its turn, GetAugmentation returns what it bought.
/// </summary>
public interface IArtificialIntelligence
{
    IEnumerator RunAsync();
    List<AugmentationType> GetAugmentation();
}
