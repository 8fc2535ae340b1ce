/*
 * No-op IGameplayServer: each method does nothing, ConnectionPool returns null and neither event
 * is raised, so it can stand in where no server should run.
 */
using System;
using UnityEngine.Networking;

public class NullGameplayServer : IGameplayServer
{
    public event Action<INetworkConnection> OnConnectedHandler;
    public event Action<INetworkConnection> OnDisconnectedHandler;

    public INetworkConnectionPool ConnectionPool
    {
        get { return null; }
    }

    public void Update() { }

    public void Initialize(int port) { }

    public void RegisterHandler(short msgType, GameNetworkMessageDelegate handler) { }

    public void UnregisterHandler(short msgType) { }

    public void Send(short msgType, MessageBase message, int[] connectionIds) { }
}
