/*
 * Keeps the connections of a local match in a dictionary keyed by connection id, for
 * LocalGameplayServer.Send to look up. Real connections are loopback-backed and get ids counting
 * up from 1. Bots get NullNetworkConnection objects stored under whatever id they report.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

public class LocalNetworkConnectionPool : INetworkConnectionPool
{
    private int _idGenerator;
	private Loopback _loopback;
	private CoroutineWrapper _coroutineWrapper;

    private IDictionary<int, INetworkConnection> _connections;

    public LocalNetworkConnectionPool(Loopback loopback, CoroutineWrapper coroutineWrapper)
    {
		_loopback = loopback;
		_coroutineWrapper = coroutineWrapper;
        _connections = new Dictionary<int, INetworkConnection>();
    }

    /// <summary>
    /// A bot connection is stored under the id it reports itself. If two bot connections report the
    /// same id, the later one replaces the earlier.
    /// </summary>
    public INetworkConnection CreateBotConnection()
    {
        INetworkConnection connection = new NullNetworkConnection();
        _connections[connection.connectionId] = connection;
        return connection;
    }

    public INetworkConnection CreateConnection()
    {
        // The id is incremented before use, so the first connection is 1, then 2, and so on.
        // Destroying a connection does not free its id for reuse.
        _idGenerator++;

        INetworkConnection connection = new LocalNetworkConnection(_idGenerator, _loopback, _coroutineWrapper);
        _connections[connection.connectionId] = connection;
        return connection;
    }

    public void DestroyConnection(int connectionId)
    {
        _connections.Remove(connectionId);
    }

    /// <summary>
    /// Never returns null. An id that is not stored yields a new NullNetworkConnection, so callers
    /// such as Send can use the result without checking.
    /// </summary>
    public INetworkConnection FindConnection(int connectionId)
    {
        INetworkConnection conn = new NullNetworkConnection();

        if (_connections.ContainsKey(connectionId))
        {
            conn = _connections[connectionId];
        }

        return conn;
    }
}
