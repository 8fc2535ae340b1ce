/// <summary>
/// Stores named analytics counters of type T, which can be read, set or reset.
/// </summary>
public interface IAnalyticsMemory<T> {
    T Get(string counterName);
    void Set(string counterName, T value);
    void Reset(string counterName);
}
