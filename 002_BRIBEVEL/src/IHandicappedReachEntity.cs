/// <summary>
/// Entity with a settable isHandicappedReach flag, read and written directly.
/// </summary>
public interface IHandicappedReachEntity {

    bool isHandicappedReach { get; set; }
}
