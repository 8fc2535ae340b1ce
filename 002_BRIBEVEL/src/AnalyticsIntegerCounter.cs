/// <summary>
/// Counts occurrences by name in an integer analytics memory.
/// </summary>
public class AnalyticsIntegerCounter<TMemory> where TMemory : IAnalyticsMemory<int>, new() {
    private readonly TMemory _memory = new TMemory();

    public int Increment(string counterName) {
        int value = _memory.Get(counterName) + 1;
        _memory.Set(counterName, value);
        return value;
    }
}
