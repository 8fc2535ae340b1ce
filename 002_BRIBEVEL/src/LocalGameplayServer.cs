/*
 * Stands in for a network server by routing everything through a Loopback object and a connection
 * pool. Registering and unregistering handlers go straight to the loopback. Update and Initialize
 * do nothing, so the port is never used. Send looks up each target connection in the pool and
 * delivers to it later through the coroutine wrapper.
 */
using System;
using UnityEngine.Networking;
using System.Collections.Generic;

public class LocalGameplayServer : IGameplayServer
{
    private Loopback _loopback;
	private INetworkConnectionPool _connectionPool;
	private CoroutineWrapper _coroutineWrapper;

    IDictionary<short, System.Action<NetworkMessage>> _handlers;

    public event System.Action<INetworkConnection> OnConnectedHandler;
	public event System.Action<INetworkConnection> OnDisconnectedHandler;

	public INetworkConnectionPool ConnectionPool { get{ return _connectionPool; } }

    public LocalGameplayServer(Loopback loopback, INetworkConnectionPool connectionPool, CoroutineWrapper coroutineWrapper)
    {
		_loopback = loopback;
		_connectionPool = connectionPool;
		_coroutineWrapper = coroutineWrapper;
    }

    public void Update(){}

    public void Initialize(int port){}

    public void RegisterHandler(short msgType, GameNetworkMessageDelegate handler)
    {
        _loopback.On(msgType, handler);
    }

    public void UnregisterHandler(short msgType)
    {
        _loopback.RemoveHandler(msgType);
    }

    /// <summary>
    /// The connection is looked up when Send runs, and the actual send is queued with zero delay,
    /// so no delivery happens inside this call. An unknown id still gets a send, on whatever
    /// FindConnection returns. With the shown pool, that is a NullNetworkConnection. An empty id
    /// array sends nothing.
    /// </summary>
    public void Send(short msgType, MessageBase message, int[] connectionIds)
    {
        foreach (int i in connectionIds)
        {
            var connection = ConnectionPool.FindConnection(i);
            // Each lambda captures the connection declared inside its own loop iteration, so each
            // queued send targets its own connection.
            _coroutineWrapper.DispatchAsync(()=>{
                connection.Send(msgType, message);
            }, 0.0f);
        }
    }
}
