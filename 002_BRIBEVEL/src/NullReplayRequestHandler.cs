/// <summary>
/// Does nothing for any request and always reports that no replay is pending.
/// </summary>
public class NullReplayRequestHandler : IReplayRequestHandler
{
	public void ReceiveRequest(string replayID, string replayOwnerID) { }
	public void SetReplayHandler(ReplayPlayer replayPlayer) { }
	public bool HasPendingReplay() { return false; }
	public void PlayPendingReplay() { }
}
