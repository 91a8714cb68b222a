[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine is global static state, so every test class joins this collection and none run at
/// the same time.
/// </summary>
[Xunit.CollectionDefinition("Engine")]
public class EngineCollection
{
}
