/*
 * Wraps an IServer as the gameplay server. Initialize configures the host topology, starts the
 * server, hooks its callbacks and then listens; Stop disconnects clients, stops the server and
 * unhooks the callbacks. Connect and disconnect callbacks are re-raised as this class's events,
 * while error callbacks only log. Messages go out either framed once through SendMessage or per
 * connection through Send, and handlers register by message type.
 */
using UnityEngine.Networking;
using System;

public class GameplayServer : IGameplayServer
{
    private IServer _server;

    public event Action<INetworkConnection> OnConnectedHandler;
    public event Action<INetworkConnection> OnDisconnectedHandler;

    public INetworkConnectionPool ConnectionPool
    {
        get { return _server.ConnectionPool; }
    }

    public GameplayServer(IServer server)
    {
        _server = server;
    }

    public void Initialize(int port)
    {
        var topology = NetworkingConfig.GetHostTopology();
        _server.Configure(topology);
        _server.Initialize();

        // Callbacks are attached before Listen is called, so they are in place before the server
        // starts listening on the port.
        _server.OnConnectedHandler = OnConnected;
        _server.OnConnectErrorHandler = OnConnectError;
        _server.OnDisconnectedHandler = OnDisconnected;
        _server.OnDisconnectErrorHandler = OnDisconnectError;
        _server.OnDataErrorHandler = OnDataError;

        _server.Listen(port);
    }

    public void DisconnectAllClients()
    {
        _server.DisconnectAllConnections();
    }

    public void Stop()
    {
        // Clients are disconnected before the server stops, and the callbacks are detached last.
        DisconnectAllClients();

        _server.Stop();

        _server.OnConnectedHandler = null;
        _server.OnConnectErrorHandler = null;
        _server.OnDisconnectedHandler = null;
        _server.OnDisconnectErrorHandler = null;
        _server.OnDataErrorHandler = null;
    }

    public void Update()
    {
        _server.Update();
    }

    /// <summary>
    /// Serializes once, framed with the message type and length, and sends the same writer to every
    /// connection on channel 0.
    /// </summary>
    public void SendMessage(short msgType, MessageBase message, int[] connectionIds)
    {
        NetworkWriter tempWriter = new NetworkWriter();
        tempWriter.StartMessage(msgType);
        message.Serialize(tempWriter);
        tempWriter.FinishMessage();

        for (int i = 0; i < connectionIds.Length; i++)
        {
            _server.SendWriterTo(connectionIds[i], tempWriter, 0);
        }
    }

    public void Send(short msgType, MessageBase message, int[] connectionIds)
    {
        for (int i = 0; i < connectionIds.Length; i++)
        {
            // Unlike SendMessage, each connection is looked up by id and given the unframed
            // message, so the message is handed over once per connection.
            _server.FindConnection(connectionIds[i]).Send(msgType, message);
        }
    }

    public void RegisterHandler(short msgType, GameNetworkMessageDelegate handler)
    {
        // Passing handler.Invoke adapts the game delegate to the delegate type that IServer
        // expects.
        _server.RegisterHandler(msgType, handler.Invoke);
    }

    public void UnregisterHandler(short msgType)
    {
        _server.UnregisterHandler(msgType);
    }

    #region Private methods

    private void OnConnected(INetworkConnection conn)
    {
        // The event is raised only when something is subscribed; otherwise the connection change
        // is dropped silently.
        if (OnConnectedHandler != null)
        {
            OnConnectedHandler(conn);
        }
    }

    private void OnDisconnected(INetworkConnection conn)
    {
        if (OnDisconnectedHandler != null)
        {
            OnDisconnectedHandler(conn);
        }
    }

    /// <summary>
    /// Connect, disconnect and data errors are only logged; the error byte and the connection are
    /// ignored.
    /// </summary>
    private void OnConnectError(int connectionId, byte error)
    {
        Logger.Log("OnConnectError");
    }

    private void OnDisconnectError(INetworkConnection conn, byte error)
    {
        Logger.Log("OnDisconnectError");
    }

    private void OnDataError(INetworkConnection conn, byte error)
    {
        Logger.Log("OnDataError");
    }

    #endregion Private methods
}
