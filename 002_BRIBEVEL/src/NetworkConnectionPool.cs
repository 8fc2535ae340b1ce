/// <summary>
/// Connection pool of the network server: remote connections come from the server, bot
/// connections are NullNetworkConnections that share BotConnectionId.
/// </summary>
public class NetworkConnectionPool : INetworkConnectionPool
{
    /// <summary>
    /// Negative, so it never collides with the ids the transport gives, which start at 1.
    /// </summary>
    public const int BotConnectionId = -1;

    private IServer _server;

    public NetworkConnectionPool(IServer server)
    {
        _server = server;
    }

    public static bool IsBotConnectionId(int connectionId)
    {
        return connectionId == BotConnectionId;
    }

    public INetworkConnection CreateBotConnection()
    {
        return new NullNetworkConnection();
    }

    /// <summary>
    /// Unknown ids yield a NullNetworkConnection, so sends to them are dropped.
    /// </summary>
    public INetworkConnection FindConnection(int connectionId)
    {
        if (IsBotConnectionId(connectionId))
        {
            return new NullNetworkConnection();
        }
        return _server.FindConnection(connectionId) ?? new NullNetworkConnection();
    }
}
