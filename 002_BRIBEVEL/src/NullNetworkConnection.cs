using UnityEngine.Networking;

/// <summary>
/// Connection with no remote end, held by bots and returned for unknown ids; every send is
/// dropped. All instances share one id.
/// </summary>
public class NullNetworkConnection : INetworkConnection
{
    public int connectionId
    {
        get { return NetworkConnectionPool.BotConnectionId; }
    }

    public bool Send(short msgType, MessageBase msg)
    {
        return false;
    }
}
