using UnityEngine.Networking;

/// <summary>
/// Simple async network connection that delivers the messages sent through the loopback
/// </summary>
public class LocalNetworkConnection : INetworkConnection
{
    private int _id;
	private Loopback _loopback;
	private CoroutineWrapper _coroutineWrapper;

    public int connectionId { get{ return _id; } }

    public LocalNetworkConnection(int connectionId, Loopback loopback, CoroutineWrapper coroutineWrapper)
    {
        _id = connectionId;
		_loopback = loopback;
		_coroutineWrapper = coroutineWrapper;
    }

    /// <summary>
    /// Always reports success; delivery happens later through the loopback on a dispatched
    /// coroutine.
    /// </summary>
    public bool Send(short msgType, MessageBase msg)
    {
		_coroutineWrapper.DispatchAsync(()=>{
			_loopback.SendToConnection(this, msgType, msg);
		}, 0.0f);
        return true;
    }
}
