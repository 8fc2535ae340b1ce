using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

/// <summary>
/// IGameClient over a loopback: host and port are ignored, and each send is deferred by the
/// coroutine wrapper like the server's, so no handler runs inside a send call.
/// </summary>
public class LocalGameClient : IGameClient
{
    private Loopback _loopback;
    private CoroutineWrapper _coroutineWrapper;
    private INetworkConnection _connection;

    private IDictionary<short, Action<INetworkMessage>> _handlers = new Dictionary<short, Action<INetworkMessage>>();

    public event Action OnDisconnectedHandler;
    public event Action<ErrorMessage> OnErrorHandler;

    public LocalGameClient(Loopback loopback, CoroutineWrapper coroutineWrapper)
    {
        _loopback = loopback;
        _coroutineWrapper = coroutineWrapper;
    }

    public void Connect(string host, int port, Action success, Action failure)
    {
        _coroutineWrapper.DispatchAsync(() => {
            _connection = _loopback.Connect(this);
            if (success != null)
                success();
        }, 0.0f);
    }

    /// <summary>
    /// Like GameClient, a disconnect asked for by the client raises no event.
    /// </summary>
    public void Disconnect()
    {
        if (_connection != null)
        {
            _loopback.Disconnect(_connection);
            _connection = null;
        }
    }

    public void Send<T>(short type, T message) where T : MessageBase, new()
    {
        var connection = _connection;
        if (connection == null)
            return;

        _coroutineWrapper.DispatchAsync(() => {
            _loopback.SendToServer(connection, type, message);
        }, 0.0f);
    }

    public void On<T>(short type, Action<T> callback) where T : MessageBase, new()
    {
        _handlers[type] = (INetworkMessage message) => {
            callback(message.ReadMessage<T>());
        };
    }

    public void RemoveHandler(short type)
    {
        _handlers.Remove(type);
    }

    public void Receive(INetworkMessage message)
    {
        Action<INetworkMessage> handler;
        if (_handlers.TryGetValue(message.msgType, out handler))
        {
            handler(message);
        }
    }
}
