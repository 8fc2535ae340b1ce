/// <summary>
/// Passes incoming replay requests, given as a replay ID and an owner ID, to a replay request
/// handler that can be swapped at any time through the property.
/// </summary>
public class ExternalRequestHandler
{
	private IReplayRequestHandler _replayRequestHandler;

	public ExternalRequestHandler(IReplayRequestHandler replayRequestHandler)
	{
		_replayRequestHandler = replayRequestHandler;
	}

	public IReplayRequestHandler ReplayRequestHandler
    {
        get 
        {
            return _replayRequestHandler;
        }
        set 
        {
            _replayRequestHandler = value;
        }
    }

	public void ReceiveReplayRequest(string replayID, string replayOwnerID)
	{
		_replayRequestHandler.ReceiveRequest(replayID, replayOwnerID);
	}
}
