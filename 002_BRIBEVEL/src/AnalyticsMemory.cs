using System.Collections.Generic;

/// <summary>
/// Keeps analytics values by name in memory; a name never set, or reset, reads as default.
/// </summary>
public class AnalyticsMemory<T> : IAnalyticsMemory<T> {
    private readonly Dictionary<string, T> _values = new Dictionary<string, T>();

    public T Get(string counterName) {
        T value;
        return _values.TryGetValue(counterName, out value) ? value : default(T);
    }

    public void Set(string counterName, T value) {
        _values[counterName] = value;
    }

    public void Reset(string counterName) {
        _values.Remove(counterName);
    }
}
