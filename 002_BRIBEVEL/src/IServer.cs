/*
 * Transport server with settable connect, disconnect and error delegates, a connection pool and a
 * handler table keyed by short message type.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

public interface IServer
{
    OnConnectedDelegate OnConnectedHandler { get; set; }
    OnConnectErrorDelegate OnConnectErrorHandler { get; set; }
    OnDisconnectedDelegate OnDisconnectedHandler { get; set; }
    OnDisconnectErrorDelegate OnDisconnectErrorHandler { get; set; }
    OnDataErrorDelegate OnDataErrorHandler { get; set; }

    INetworkConnectionPool ConnectionPool { get; }
    IDictionary<short, GameNetworkMessageDelegate> handlers { get; }

    void Initialize();
    /// <summary>
    /// Configure takes a HostTopology and returns a bool, and Listen returns a bool for the port;
    /// both results report success as a plain flag.
    /// </summary>
    bool Configure(HostTopology topology);
    bool Listen(int port);
    void Stop();
    void Update();

    INetworkConnection FindConnection(int connectionId);
    void DisconnectAllConnections();
    /// <summary>
    /// Sends a prepared NetworkWriter to one connection id on the given channel.
    /// </summary>
    void SendWriterTo(int connectionId, NetworkWriter writer, int channelId);

    void UnregisterHandler(short msgType);
    /// <summary>
    /// Handlers live in the handlers dictionary, keyed by the short message type.
    /// </summary>
    void RegisterHandler(short msgType, GameNetworkMessageDelegate handler);
}
