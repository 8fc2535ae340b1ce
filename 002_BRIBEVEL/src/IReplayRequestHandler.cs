/// <summary>
/// Takes replay requests by id and owner, and plays a pending one through a ReplayPlayer.
/// </summary>
public interface IReplayRequestHandler
{
    void ReceiveRequest(string replayID, string replayOwnerID);
    void SetReplayHandler(ReplayPlayer replayPlayer);
    bool HasPendingReplay();
    void PlayPendingReplay();
}
