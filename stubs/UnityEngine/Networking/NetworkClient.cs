// Stand-in for Unity's networking layer (UnityEngine.Networking, UNET): NetworkClient. No
// sockets: Connect(host, port) reaches the NetworkServerSimple listening on that port in this
// process, whatever the host; with none there, the attempt ends in a disconnect (a timeout), as
// an unanswered connect does. Like the engine, the player loop updates every client each frame
// (UpdateClients, see NetworkUpdater), which delivers what arrived to the registered handlers.
using System.Collections.Generic;

namespace UnityEngine.Networking {
  public class NetworkClient {
    static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();

    readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
    HostTopology m_Topology;
    NetworkConnection m_Connection;
    string m_ServerIp = "";
    int m_ServerPort;

    public NetworkClient() {
      lock (s_Clients) s_Clients.Add(this);
    }

    public static List<NetworkClient> allClients {
      get { lock (s_Clients) return new List<NetworkClient>(s_Clients); }
    }

    public NetworkConnection connection { get { return m_Connection; } }
    public string serverIp { get { return m_ServerIp; } }
    public int serverPort { get { return m_ServerPort; } }
    public bool isConnected { get { return m_Connection != null && m_Connection.isConnected; } }

    public bool Configure(HostTopology topology) {
      m_Topology = topology;
      return true;
    }

    public void Connect(string serverIp, int serverPort) {
      NetworkUpdater.Ensure();
      if (m_Connection != null) m_Connection.Disconnect();
      m_ServerIp = serverIp;
      m_ServerPort = serverPort;
      m_Connection = new NetworkConnection();
      m_Connection.Initialize(serverIp, 0, 1, m_Topology);
      m_Connection.SetHandlers(m_Handlers);

      var server = NetworkServerSimple.FindListening(serverPort);
      if (server == null || !server.Accept(m_Connection, "localhost")) {
        m_Connection.Enqueue(new NetworkConnection.TransportEvent {
          type = NetworkConnection.EventType.Disconnect,
          error = NetworkError.Timeout
        });
      }
    }

    public void Disconnect() {
      if (m_Connection == null) return;
      m_Connection.Disconnect();
      m_Connection.Dispose();
      m_Connection = null;
    }

    public void Shutdown() {
      Disconnect();
      lock (s_Clients) s_Clients.Remove(this);
    }

    public bool Send(short msgType, MessageBase msg) {
      return SendByChannel(msgType, msg, 0);
    }

    public bool SendByChannel(short msgType, MessageBase msg, int channelId) {
      if (!isConnected) {
        Debug.LogError("NetworkClient Send when not connected to a server");
        return false;
      }
      return m_Connection.SendByChannel(msgType, msg, channelId);
    }

    public bool SendWriter(NetworkWriter writer, int channelId) {
      if (!isConnected) {
        Debug.LogError("NetworkClient SendWriter when not connected to a server");
        return false;
      }
      return m_Connection.SendWriter(writer, channelId);
    }

    public void RegisterHandler(short msgType, NetworkMessageDelegate handler) {
      m_Handlers[msgType] = handler;
    }

    public void UnregisterHandler(short msgType) {
      m_Handlers.Remove(msgType);
    }

    /// <summary>Delivers what waits on the connection: the server's accept, data, a disconnect.</summary>
    internal void Update() {
      var conn = m_Connection;
      if (conn == null) return;
      NetworkConnection.TransportEvent e;
      while (conn == m_Connection && conn.TryDequeue(out e)) {
        switch (e.type) {
          case NetworkConnection.EventType.Connect:
            conn.isConnected = true;
            conn.InvokeHandlerNoData(MsgType.Connect);
            break;
          case NetworkConnection.EventType.Data:
            conn.TransportReceive(e.bytes, e.bytes.Length, e.channelId);
            break;
          case NetworkConnection.EventType.Disconnect:
            conn.isConnected = false;
            conn.peer = null;
            conn.lastError = e.error;
            conn.InvokeHandlerNoData(MsgType.Disconnect);
            break;
        }
      }
    }

    /// <summary>Called once a frame by the player loop, through NetworkUpdater.</summary>
    internal static void UpdateClients() {
      foreach (var client in allClients) {
        client.Update();
      }
    }
  }
}
