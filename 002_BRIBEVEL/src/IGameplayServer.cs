/*
 * Low-level gameplay server. Initialize takes a port, and handlers are registered and removed per
 * short message type. Send addresses one message to an array of connection ids, and connection
 * events carry the INetworkConnection.
 */
using System;
using UnityEngine.Networking;

public interface IGameplayServer
{
    event Action<INetworkConnection> OnConnectedHandler;
    event Action<INetworkConnection> OnDisconnectedHandler;

    INetworkConnectionPool ConnectionPool { get; }

    void Update();
    void Initialize(int port);
    void RegisterHandler(short msgType, GameNetworkMessageDelegate handler);
    void UnregisterHandler(short msgType);
    void Send(short msgType, MessageBase message, int[] connectionIds);
}
