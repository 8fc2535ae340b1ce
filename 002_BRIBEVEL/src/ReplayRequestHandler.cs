/// <summary>
/// Plays a replay request at once when a ReplayPlayer has been set; otherwise it keeps the request
/// as pending, and a later request overwrites an earlier pending one. SetPlayer and
/// SetReplayHandler both store the player. PlayPendingReplay forwards the stored IDs and clears
/// them. HasPendingReplay checks only the replay ID.
/// </summary>
public class ReplayRequestHandler : IReplayRequestHandler
{
    private ReplayPlayer _replayPlayer = null;
    private string _pendingReplayID = null;
    private string _pendingReplayOwnerID = null;

    public ReplayRequestHandler() {
        _replayPlayer = null;
        _pendingReplayID = null;
    }

    public void SetPlayer(ReplayPlayer replayPlayer)
    {
        _replayPlayer = replayPlayer;
    }

    public bool HasPendingReplay()
    {
        return _pendingReplayID != null;
    }

    public void PlayPendingReplay()
    {
        _replayPlayer.PlayReplay(_pendingReplayID, _pendingReplayOwnerID);
        _pendingReplayID = null;
        _pendingReplayOwnerID = null;
    }

    public void ReceiveRequest(string replayID, string replayOwnerID) {
        if (_replayPlayer != null)
        {
            _replayPlayer.PlayReplay(replayID, replayOwnerID);
        } else {
            _pendingReplayID = replayID;
            _pendingReplayOwnerID = replayOwnerID;
        }
    }

    public void SetReplayHandler(ReplayPlayer replayPlayer)
    {
        _replayPlayer = replayPlayer;
    }
}
