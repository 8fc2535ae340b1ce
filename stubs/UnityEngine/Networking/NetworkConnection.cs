// Stand-in for Unity's networking layer (UnityEngine.Networking, UNET): NetworkConnection, one
// end of a connection. No sockets: the two ends live in the same process, and what one end
// sends (the bytes its writer made) waits in the other end's queue until that side's Update.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking {
  public class NetworkConnection : IDisposable {
    internal enum EventType { Connect, Data, Disconnect }

    internal struct TransportEvent {
      public EventType type;
      public byte[] bytes;
      public int channelId;
      public NetworkError error;
    }

    readonly Queue<TransportEvent> m_Inbox = new Queue<TransportEvent>();
    Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
    readonly NetworkWriter m_Writer = new NetworkWriter();
    HostTopology m_Topology;

    /// <summary>The other end of this connection; null once it is gone.</summary>
    internal NetworkConnection peer;

    public int hostId { get; private set; } = -1;
    public int connectionId { get; private set; } = -1;
    public string address { get; private set; }
    /// <summary>
    /// In Unity, isConnected reads whether hostId is -1. Here it is a flag of its own: the client's
    /// and server's Update set it, and Disconnect clears it, while hostId keeps whatever Initialize
    /// gave.
    /// </summary>
    public bool isConnected { get; internal set; }
    public NetworkError lastError { get; internal set; }

    public virtual void Initialize(string networkAddress, int networkHostId, int networkConnectionId, HostTopology hostTopology) {
      address = networkAddress;
      hostId = networkHostId;
      connectionId = networkConnectionId;
      m_Topology = hostTopology;
    }

    public void Dispose() {
      peer = null;
      lock (m_Inbox) m_Inbox.Clear();
    }

    // -- handlers

    internal void SetHandlers(Dictionary<short, NetworkMessageDelegate> handlers) {
      m_Handlers = handlers;
    }

    public void RegisterHandler(short msgType, NetworkMessageDelegate handler) {
      m_Handlers[msgType] = handler;
    }

    public void UnregisterHandler(short msgType) {
      m_Handlers.Remove(msgType);
    }

    public bool InvokeHandler(NetworkMessage netMsg) {
      NetworkMessageDelegate handler;
      if (!m_Handlers.TryGetValue(netMsg.msgType, out handler) || handler == null) return false;
      handler(netMsg);
      return true;
    }

    public bool InvokeHandler(short msgType, NetworkReader reader, int channelId) {
      return InvokeHandler(new NetworkMessage { msgType = msgType, conn = this, reader = reader, channelId = channelId });
    }

    public bool InvokeHandlerNoData(short msgType) {
      return InvokeHandler(msgType, null, 0);
    }

    // -- sending

    public virtual bool Send(short msgType, MessageBase msg) {
      return SendByChannel(msgType, msg, 0);
    }

    public virtual bool SendByChannel(short msgType, MessageBase msg, int channelId) {
      m_Writer.StartMessage(msgType);
      msg.Serialize(m_Writer);
      m_Writer.FinishMessage();
      return SendWriter(m_Writer, channelId);
    }

    public virtual bool SendWriter(NetworkWriter writer, int channelId) {
      return SendBytes(writer.AsArray(), writer.Length, channelId);
    }

    /// <summary>Hands the bytes to the other end, which reads them on its next Update.</summary>
    public virtual bool SendBytes(byte[] bytes, int numBytes, int channelId) {
      // Unlike Unity, which refuses zero bytes and buffers sends per channel until they are
      // flushed, this stub accepts any count. It copies the bytes straight into the other end's
      // queue, so they arrive on that end's next Update. With no topology it skips the channel
      // check.
      if (m_Topology != null && (channelId < 0 || channelId >= m_Topology.DefaultConfig.ChannelCount)) {
        lastError = NetworkError.WrongChannel;
        return false;
      }
      var other = peer;
      if (!isConnected || other == null) {
        lastError = NetworkError.WrongConnection;
        return false;
      }
      var copy = new byte[numBytes];
      Buffer.BlockCopy(bytes, 0, copy, 0, numBytes);
      other.Enqueue(new TransportEvent { type = EventType.Data, bytes = copy, channelId = channelId });
      return true;
    }

    // -- receiving

    /// <summary>Splits what arrived into its messages and calls the handler of each.</summary>
    public virtual void TransportReceive(byte[] bytes, int numBytes, int channelId) {
      var reader = new NetworkReader(bytes, numBytes);
      while (reader.Position + 4 <= numBytes) {
        ushort size = reader.ReadUInt16();
        short msgType = reader.ReadInt16();
        if (reader.Position + size > numBytes) {
          Debug.LogError("NetworkConnection: message of type " + msgType + " cut short");
          return;
        }
        var payload = new NetworkReader(reader.ReadBytes(size), size);
        if (!InvokeHandler(msgType, payload, channelId)) {
          Debug.LogError("NetworkConnection: no handler for message type " + msgType);
        }
      }
    }

    /// <summary>Closes this end; the other end sees the disconnect on its next Update.</summary>
    public virtual void Disconnect() {
      var other = peer;
      isConnected = false;
      peer = null;
      if (other != null) {
        other.peer = null;
        other.Enqueue(new TransportEvent { type = EventType.Disconnect });
      }
    }

    // -- the in-process pipe

    internal void Enqueue(TransportEvent e) {
      lock (m_Inbox) m_Inbox.Enqueue(e);
    }

    internal bool TryDequeue(out TransportEvent e) {
      lock (m_Inbox) {
        if (m_Inbox.Count == 0) {
          e = default(TransportEvent);
          return false;
        }
        e = m_Inbox.Dequeue();
        return true;
      }
    }

    public override string ToString() {
      return string.Format("hostId: {0} connectionId: {1} isConnected: {2}", hostId, connectionId, isConnected);
    }
  }
}
