using System.Collections.Generic;

/// <summary>
/// The pieces a player still has to place this turn, front first.
/// </summary>
public class GamePieceQueue : Queue<GamePieceType>
{
    /// <summary>
    /// Deals count tier-1 pieces drawn from the seed, so every peer given the same seed deals the
    /// same queue.
    /// </summary>
    public void GenerateQueue(int count, int seed)
    {
        System.Random random = new System.Random(seed);
        Clear();
        for (int i = 0; i < count; i++)
        {
            Enqueue(random.Next(2) == 0 ? GamePieceType.Offense1 : GamePieceType.Defense1);
        }
    }
}
