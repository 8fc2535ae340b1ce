/*
 * Wraps a UNet NetworkClient so callers can connect with one-shot success and failure callbacks
 * and then send and receive typed messages. The constructor sets up the transport and host
 * topology. Connect stores the callbacks and registers connect, disconnect and error handlers
 * before opening the connection. The first connect, disconnect or error clears both callbacks.
 * While the failure callback is still pending, a disconnect or error goes to it instead of the
 * public events.
 */
using System;
using UnityEngine.Networking;
using NetworkSystem = UnityEngine.Networking.NetworkSystem;

public class GameClient : IGameClient {

    public event Action OnDisconnectedHandler;
    public event Action<NetworkSystem.ErrorMessage> OnErrorHandler;

    NetworkClient _client;

    Action OnConnectedHandler;
    Action OnConnectErrorHandler;

    public GameClient() {

        NetworkTransport.Init(new GlobalConfig
        {
            ReactorModel = ReactorModel.FixRateReactor,
            ThreadAwakeTimeout = 10
        });

        _client = new NetworkClient();
        var topology = NetworkingConfig.GetHostTopology();
        _client.Configure(topology);
    }

    /// <summary>
    /// The callbacks stay stored until the first connect, disconnect or error arrives; calling
    /// Connect again before that replaces them.
    /// </summary>
    public void Connect(string host, int port, Action success, Action failure) {
        OnConnectedHandler = success;
        OnConnectErrorHandler = failure;
        RegisterHandlers();
        _client.Connect(host, port);
    }

    public void Disconnect() {
        UnregisterHandlers();
        _client.Disconnect();
    }

    public void Send<T>(short type, T message) where T : MessageBase, new() {
        _client.Send(type, message);
    }


    public void On<T>(short type, Action<T> callback) where T : MessageBase, new()  {
        // Each incoming message of this type is read as T before the callback runs.
        _client.RegisterHandler(type, (NetworkMessage message) => {
            var receivedMessage = message.ReadMessage<T>();
            callback(receivedMessage);
        });
    }

    public void RemoveHandler(short type) {
        _client.UnregisterHandler(type);
    }

    void RegisterHandlers() {
        _client.RegisterHandler(MsgType.Connect, OnConnect);
        _client.RegisterHandler(MsgType.Disconnect, OnDisconnect);
        _client.RegisterHandler(MsgType.Error, OnError);
    }

    void UnregisterHandlers() {
        _client.UnregisterHandler(MsgType.Connect);
        _client.UnregisterHandler(MsgType.Disconnect);
        _client.UnregisterHandler(MsgType.Error);
    }

    void OnConnect(NetworkMessage netMsg) {
        if(OnConnectedHandler != null)
            OnConnectedHandler();

        OnConnectedHandler = null;
        OnConnectErrorHandler = null;
    }

    void OnDisconnect(NetworkMessage netMsg)
    {
        UnregisterHandlers();
        // The failure callback is read before it is cleared, so a disconnect before the connection
        // succeeds counts as a connect failure and does not raise OnDisconnectedHandler.
        var temp = OnConnectErrorHandler;

        OnConnectedHandler = null;
        OnConnectErrorHandler = null;

        if(temp != null)
            temp();
        else if(OnDisconnectedHandler != null)
            OnDisconnectedHandler();
    }

    void OnError(NetworkMessage netMsg) {
        var error = netMsg.ReadMessage<NetworkSystem.ErrorMessage>();
        Logger.Log("GameplayClient Error:" + error.errorCode);

        // An error during connecting goes only to the failure callback; OnErrorHandler gets only
        // errors that arrive after that.
        var temp = OnConnectErrorHandler;

        OnConnectedHandler = null;
        OnConnectErrorHandler = null;

        if(temp != null)
            temp();
        else if(OnErrorHandler != null)
            OnErrorHandler(error);
    }
}
