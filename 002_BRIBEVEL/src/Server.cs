using System.Collections.Generic;
using UnityEngine.Networking;

namespace BRIBEVEL
{
    /// <summary>
    /// The match server's transport: a NetworkServerSimple whose connections and messages are
    /// handed to the game as INetworkConnection and INetworkMessage. Update must be called every
    /// frame.
    /// </summary>
    public class Server : NetworkServerSimple, IServer
    {
        /// <summary>
        /// The server's end of a remote connection.
        /// </summary>
        private class Connection : NetworkConnection, INetworkConnection
        {
        }

        private CoroutineWrapper _coroutineWrapper;
        private INetworkConnectionPool _connectionPool;
        private IDictionary<short, GameNetworkMessageDelegate> _handlers;

        public OnConnectedDelegate OnConnectedHandler { get; set; }
        public OnConnectErrorDelegate OnConnectErrorHandler { get; set; }
        public OnDisconnectedDelegate OnDisconnectedHandler { get; set; }
        public OnDisconnectErrorDelegate OnDisconnectErrorHandler { get; set; }
        public OnDataErrorDelegate OnDataErrorHandler { get; set; }

        public INetworkConnectionPool ConnectionPool
        {
            get { return _connectionPool; }
        }

        public IDictionary<short, GameNetworkMessageDelegate> handlers
        {
            get { return _handlers; }
        }

        public Server(CoroutineWrapper coroutineWrapper)
        {
            _coroutineWrapper = coroutineWrapper;
            _connectionPool = new NetworkConnectionPool(this);
            _handlers = new Dictionary<short, GameNetworkMessageDelegate>();
            // Remote connections are made as Connection, so every one of them is an
            // INetworkConnection.
            SetNetworkConnectionClass<Connection>();
        }

        /// <summary>
        /// A bot's id gives a NullNetworkConnection (what is sent to a bot is dropped); null for
        /// any other id with no live connection.
        /// </summary>
        public new INetworkConnection FindConnection(int connectionId)
        {
            if (NetworkConnectionPool.IsBotConnectionId(connectionId))
            {
                return new NullNetworkConnection();
            }
            return base.FindConnection(connectionId) as INetworkConnection;
        }

        public void RegisterHandler(short msgType, GameNetworkMessageDelegate handler)
        {
            _handlers[msgType] = handler;
            RegisterHandler(msgType, (NetworkMessage netMsg) => handler(new ReceivedNetworkMessage(netMsg, (INetworkConnection)netMsg.conn)));
        }

        public new void UnregisterHandler(short msgType)
        {
            _handlers.Remove(msgType);
            base.UnregisterHandler(msgType);
        }

        #region NetworkServerSimple callbacks

        public override void OnConnected(NetworkConnection conn)
        {
            if (OnConnectedHandler != null)
            {
                OnConnectedHandler((INetworkConnection)conn);
            }
        }

        public override void OnConnectError(int connectionId, byte error)
        {
            if (OnConnectErrorHandler != null)
            {
                OnConnectErrorHandler(connectionId, error);
            }
        }

        public override void OnDisconnected(NetworkConnection conn)
        {
            if (OnDisconnectedHandler != null)
            {
                OnDisconnectedHandler((INetworkConnection)conn);
            }
        }

        public override void OnDisconnectError(NetworkConnection conn, byte error)
        {
            if (OnDisconnectErrorHandler != null)
            {
                OnDisconnectErrorHandler((INetworkConnection)conn, error);
            }
        }

        public override void OnDataError(NetworkConnection conn, byte error)
        {
            if (OnDataErrorHandler != null)
            {
                OnDataErrorHandler((INetworkConnection)conn, error);
            }
        }

        #endregion NetworkServerSimple callbacks
    }
}
