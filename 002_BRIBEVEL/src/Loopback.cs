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
    /// A message received through the loopback and the connection it came from.
    /// </summary>
    private class Message : INetworkMessage
    {
        private NetworkMessage _message;
        private INetworkConnection _connection;

        public Message(short msgType, INetworkConnection connection, MessageBase payload)
        {
            var writer = new NetworkWriter();
            writer.Write(payload);
            _connection = connection;
            _message = new NetworkMessage();
            _message.msgType = msgType;
            _message.reader = new NetworkReader(writer.ToArray());
        }

        public short msgType { get { return _message.msgType; } }
        public INetworkConnection conn { get { return _connection; } }
        public NetworkReader reader { get { return _message.reader; } }
        public int channelId { get { return _message.channelId; } }

        public string Dump(byte[] payload, int sz)
        {
            return NetworkMessage.Dump(payload, sz);
        }

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            return _message.ReadMessage<TMsg>();
        }

        public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase
        {
            _message.ReadMessage(msg);
        }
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
            handler(new Message(msgType, connection, msg));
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
            client.Receive(new Message(msgType, connection, msg));
        }
    }
}
