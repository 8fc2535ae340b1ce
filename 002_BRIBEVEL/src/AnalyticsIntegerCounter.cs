/// <summary>
/// Integer analytics counters kept by name in a memory of the given kind. TennisAnalytics makes
/// one but counts nothing with it yet.
/// </summary>
public class AnalyticsIntegerCounter<TMemory> where TMemory : IAnalyticsMemory<int>, new() {
}
