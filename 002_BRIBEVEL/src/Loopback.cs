using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// In-process channel between a local server and its local clients. Server handlers are keyed by
/// message type; every message crosses as the bytes its Serialize wrote, so each side reads its
/// own copy, as over the network.
/// </summary>
public class Loopback
{
    /// <summary>
    /// A message received through the loopback, read from the bytes the payload's Serialize wrote,
    /// and the connection it came from.
    /// </summary>
    private static INetworkMessage Received(short msgType, INetworkConnection connection, MessageBase payload)
    {
        var writer = new NetworkWriter();
        writer.Write(payload);
        var message = new NetworkMessage();
        message.msgType = msgType;
        message.reader = new NetworkReader(writer.ToArray());
        return new ReceivedNetworkMessage(message, connection);
    }

    private LocalGameplayServer _server;
    private LocalNetworkConnectionPool _connectionPool;
    private IDictionary<short, GameNetworkMessageDelegate> _handlers = new Dictionary<short, GameNetworkMessageDelegate>();
    private IDictionary<int, LocalGameClient> _clients = new Dictionary<int, LocalGameClient>();

    public LocalGameplayServer Server { get { return _server; } }

    public void SetupLoopback(LocalGameplayServer server, LocalNetworkConnectionPool connectionPool)
    {
        _server = server;
        _connectionPool = connectionPool;
    }

    public void On(short msgType, GameNetworkMessageDelegate handler)
    {
        _handlers[msgType] = handler;
    }

    public void RemoveHandler(short msgType)
    {
        _handlers.Remove(msgType);
    }

    /// <summary>
    /// Gives the client its connection on the server's side.
    /// </summary>
    public INetworkConnection Connect(LocalGameClient client)
    {
        INetworkConnection connection = _connectionPool.CreateConnection();
        _clients[connection.connectionId] = client;
        return connection;
    }

    public void Disconnect(INetworkConnection connection)
    {
        _clients.Remove(connection.connectionId);
        _connectionPool.DestroyConnection(connection.connectionId);
    }

    /// <summary>
    /// Client to server: the handler registered for the type gets the message; with none it is
    /// dropped.
    /// </summary>
    public void SendToServer(INetworkConnection connection, short msgType, MessageBase msg)
    {
        GameNetworkMessageDelegate handler;
        if (_handlers.TryGetValue(msgType, out handler))
        {
            handler(Received(msgType, connection, msg));
        }
    }

    /// <summary>
    /// Server to client: a connection no client holds any more drops the message.
    /// </summary>
    public void SendToConnection(INetworkConnection connection, short msgType, MessageBase msg)
    {
        LocalGameClient client;
        if (_clients.TryGetValue(connection.connectionId, out client))
        {
            client.Receive(Received(msgType, connection, msg));
        }
    }
}
