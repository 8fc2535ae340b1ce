// Stand-in for Unity's networking layer (UnityEngine.Networking, UNET): NetworkServerSimple.
// No sockets: Listen(port) enters the server in an in-process table of listening ports, where
// a NetworkClient's Connect finds it. Connects, data and disconnects wait in each connection's
// queue and reach the callbacks on the server's Update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Networking {
  public class NetworkServerSimple {
    static readonly Dictionary<int, NetworkServerSimple> s_Listening = new Dictionary<int, NetworkServerSimple>();

    readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
    readonly List<NetworkConnection> m_Connections = new List<NetworkConnection>();
    readonly ReadOnlyCollection<NetworkConnection> m_ConnectionsReadOnly;
    readonly List<NetworkConnection> m_Pending = new List<NetworkConnection>();
    Type m_ConnectionClass = typeof(NetworkConnection);
    HostTopology m_Topology;
    int m_ListenPort = -1;
    int m_NextConnectionId = 1;
    int m_ServerHostId = -1;
    static int s_NextHostId;

    public NetworkServerSimple() {
      m_ConnectionsReadOnly = new ReadOnlyCollection<NetworkConnection>(m_Connections);
    }

    public int listenPort { get { return m_ListenPort; } }
    public int serverHostId { get { return m_ServerHostId; } }
    public ReadOnlyCollection<NetworkConnection> connections { get { return m_ConnectionsReadOnly; } }

    public virtual void Initialize() {
    }

    public bool Configure(HostTopology topology) {
      m_Topology = topology;
      return true;
    }

    public void SetNetworkConnectionClass<T>() where T : NetworkConnection {
      m_ConnectionClass = typeof(T);
    }

    /// <summary>False when another server in this process listens on the port.</summary>
    public bool Listen(int serverListenPort) {
      lock (s_Listening) {
        NetworkServerSimple other;
        if (s_Listening.TryGetValue(serverListenPort, out other) && other != this) {
          Debug.LogError("NetworkServerSimple: port " + serverListenPort + " is already in use");
          return false;
        }
        s_Listening[serverListenPort] = this;
      }
      m_ListenPort = serverListenPort;
      m_ServerHostId = ++s_NextHostId;
      return true;
    }

    // A new player: no server of an earlier one listens.
    internal static void ForgetListening() {
      lock (s_Listening) s_Listening.Clear();
    }

    internal static NetworkServerSimple FindListening(int port) {
      lock (s_Listening) {
        NetworkServerSimple server;
        return s_Listening.TryGetValue(port, out server) ? server : null;
      }
    }

    /// <summary>A client's connect: makes the server's end, to be accepted on the next Update.</summary>
    internal bool Accept(NetworkConnection clientEnd, string clientAddress) {
      lock (m_Pending) {
        int max = m_Topology != null ? m_Topology.MaxDefaultConnections : int.MaxValue;
        if (m_Connections.Count + m_Pending.Count >= max) return false;
        var conn = (NetworkConnection)Activator.CreateInstance(m_ConnectionClass);
        conn.Initialize(clientAddress, m_ServerHostId, m_NextConnectionId++, m_Topology);
        conn.SetHandlers(m_Handlers);
        conn.peer = clientEnd;
        clientEnd.peer = conn;
        conn.Enqueue(new NetworkConnection.TransportEvent { type = NetworkConnection.EventType.Connect });
        m_Pending.Add(conn);
        return true;
      }
    }

    public void Stop() {
      lock (s_Listening) {
        NetworkServerSimple server;
        if (m_ListenPort >= 0 && s_Listening.TryGetValue(m_ListenPort, out server) && server == this) {
          s_Listening.Remove(m_ListenPort);
        }
      }
      lock (m_Pending) {
        foreach (var conn in m_Pending) conn.Disconnect();
        m_Pending.Clear();
      }
      foreach (var conn in m_Connections) {
        conn.Disconnect();
        conn.Dispose();
      }
      m_Connections.Clear();
      m_ListenPort = -1;
      m_ServerHostId = -1;
    }

    /// <summary>Takes in what waits on every connection: connects, data, disconnects.</summary>
    public void Update() {
      if (m_ServerHostId == -1) return;

      List<NetworkConnection> all;
      lock (m_Pending) {
        all = new List<NetworkConnection>(m_Pending);
        m_Pending.Clear();
      }
      all.AddRange(m_Connections);

      foreach (var conn in all) {
        NetworkConnection.TransportEvent e;
        while (conn.TryDequeue(out e)) {
          switch (e.type) {
            case NetworkConnection.EventType.Connect:
              if (conn.peer == null) break;
              conn.isConnected = true;
              m_Connections.Add(conn);
              conn.peer.Enqueue(new NetworkConnection.TransportEvent { type = NetworkConnection.EventType.Connect });
              OnConnected(conn);
              break;
            case NetworkConnection.EventType.Data:
              if (!m_Connections.Contains(conn)) break;
              if (!ReceiveData(conn, e)) OnDataError(conn, (byte)NetworkError.WrongChannel);
              break;
            case NetworkConnection.EventType.Disconnect:
              if (!m_Connections.Remove(conn)) break;
              conn.isConnected = false;
              conn.lastError = e.error;
              if (e.error != NetworkError.Ok) OnDisconnectError(conn, (byte)e.error);
              OnDisconnected(conn);
              conn.Dispose();
              break;
          }
        }
      }
    }

    bool ReceiveData(NetworkConnection conn, NetworkConnection.TransportEvent e) {
      if (m_Topology != null && e.channelId >= m_Topology.DefaultConfig.ChannelCount) return false;
      m_Received = e.bytes;
      OnData(conn, e.bytes.Length, e.channelId);
      m_Received = null;
      return true;
    }

    byte[] m_Received;

    /// <summary>The bytes of the data being handled, during OnData.</summary>
    public byte[] messageBuffer { get { return m_Received; } }

    public NetworkConnection FindConnection(int connectionId) {
      foreach (var conn in m_Connections) {
        if (conn.connectionId == connectionId) return conn;
      }
      return null;
    }

    public void Disconnect(int connectionId) {
      var conn = FindConnection(connectionId);
      if (conn == null) return;
      conn.Disconnect();
      // The server sees its own disconnects too, on the next Update.
      conn.Enqueue(new NetworkConnection.TransportEvent { type = NetworkConnection.EventType.Disconnect });
    }

    public void DisconnectAllConnections() {
      foreach (var conn in m_Connections.ToArray()) {
        Disconnect(conn.connectionId);
      }
    }

    public void RegisterHandler(short msgType, NetworkMessageDelegate handler) {
      m_Handlers[msgType] = handler;
    }

    public void UnregisterHandler(short msgType) {
      m_Handlers.Remove(msgType);
    }

    public void SendWriterTo(int connectionId, NetworkWriter writer, int channelId) {
      var conn = FindConnection(connectionId);
      if (conn != null) conn.SendWriter(writer, channelId);
    }

    public void SendBytesTo(int connectionId, byte[] bytes, int numBytes, int channelId) {
      var conn = FindConnection(connectionId);
      if (conn != null) conn.SendBytes(bytes, numBytes, channelId);
    }

    // -- callbacks; the defaults pass the event on to the connection's handlers

    public virtual void OnConnectError(int connectionId, byte error) {
      Debug.LogError("OnConnectError error:" + error);
    }

    public virtual void OnDataError(NetworkConnection conn, byte error) {
      Debug.LogError("OnDataError error:" + error);
    }

    public virtual void OnDisconnectError(NetworkConnection conn, byte error) {
      Debug.LogError("OnDisconnectError error:" + error);
    }

    public virtual void OnConnected(NetworkConnection conn) {
      conn.InvokeHandlerNoData(MsgType.Connect);
    }

    public virtual void OnDisconnected(NetworkConnection conn) {
      conn.InvokeHandlerNoData(MsgType.Disconnect);
    }

    public virtual void OnData(NetworkConnection conn, int receivedSize, int channelId) {
      conn.TransportReceive(m_Received, receivedSize, channelId);
    }
  }
}
