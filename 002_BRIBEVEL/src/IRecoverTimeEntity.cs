/// <summary>
/// Entity whose RecoverTimeComponent, built from an initial duration and time left, can be added,
/// replaced or removed.
/// </summary>
public interface IRecoverTimeEntity {

    RecoverTimeComponent recoverTime { get; }
    bool hasRecoverTime { get; }

    void AddRecoverTime(float newInitialDuration, float newTimeLeft);
    void ReplaceRecoverTime(float newInitialDuration, float newTimeLeft);
    void RemoveRecoverTime();
}
