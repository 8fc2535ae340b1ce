// Stand-in for Unity's networking layer (UnityEngine.Networking, UNET): the transport's
// configuration types. No sockets: connections are made inside the process (see
// NetworkServerSimple and NetworkClient), so these only hold the values they are given.
using System.Collections.Generic;

namespace UnityEngine.Networking {
  public enum NetworkError {
    Ok = 0,
    WrongHost = 1,
    WrongConnection = 2,
    WrongChannel = 3,
    BadMessage = 5,
    Timeout = 6,
    MessageToLong = 7,
    WrongOperation = 8,
  }

  public enum QosType {
    Unreliable = 0,
    ReliableSequenced = 5,
  }

  public enum ReactorModel {
    SelectReactor = 0,
    FixRateReactor = 1,
  }

  public class ConnectionConfig {
    readonly List<QosType> m_Channels = new List<QosType>();

    /// <summary>Adds a channel; returns its id, the index channels are sent on.</summary>
    public byte AddChannel(QosType value) {
      m_Channels.Add(value);
      return (byte)(m_Channels.Count - 1);
    }

    public int ChannelCount { get { return m_Channels.Count; } }
  }

  public class HostTopology {
    public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) {
      DefaultConfig = defaultConfig;
      MaxDefaultConnections = maxDefaultConnections;
    }

    public ConnectionConfig DefaultConfig { get; private set; }
    public int MaxDefaultConnections { get; private set; }
  }

  public class GlobalConfig {
    public ReactorModel ReactorModel { get; set; }
    public uint ThreadAwakeTimeout { get; set; }
  }

  public static class NetworkTransport {
    static GlobalConfig s_Config;

    public static void Init(GlobalConfig config) {
      s_Config = config;
    }

    public static bool IsStarted { get { return s_Config != null; } }
  }
}
