/// <summary>
/// Entity whose ResponseTimeComponent, built from an initial duration and time left, can be added,
/// replaced or removed.
/// </summary>
public interface IResponseTimeEntity {

    ResponseTimeComponent responseTime { get; }
    bool hasResponseTime { get; }

    void AddResponseTime(float newInitialDuration, float newTimeLeft);
    void ReplaceResponseTime(float newInitialDuration, float newTimeLeft);
    void RemoveResponseTime();
}
