// Stand-in for Unity's networking layer (UnityEngine.Networking, UNET): NetworkWriter, a real
// binary writer. Little-endian primitives, strings as a ushort byte count and UTF-8 bytes,
// packed uints as 7-bit groups; StartMessage/FinishMessage frame a message as
// [ushort payload size][short message type][payload].
using System;
using System.Text;

namespace UnityEngine.Networking {
  public class NetworkWriter {
    byte[] m_Buffer;
    int m_Position;
    int m_MessageStart = -1;

    public NetworkWriter() {
      m_Buffer = new byte[64];
    }

    public short Position { get { return (short)m_Position; } }

    public void SeekZero() {
      m_Position = 0;
    }

    /// <summary>The bytes written so far, in a new array.</summary>
    public byte[] ToArray() {
      var result = new byte[m_Position];
      Buffer.BlockCopy(m_Buffer, 0, result, 0, m_Position);
      return result;
    }

    /// <summary>The writer's own buffer; only the first Position bytes are written.</summary>
    public byte[] AsArray() {
      return m_Buffer;
    }

    internal int Length { get { return m_Position; } }

    void Reserve(int count) {
      int needed = m_Position + count;
      if (needed <= m_Buffer.Length) return;
      int size = Math.Max(m_Buffer.Length * 2, needed);
      Array.Resize(ref m_Buffer, size);
    }

    void WriteRaw(ulong value, int bytes) {
      Reserve(bytes);
      for (int i = 0; i < bytes; i++) {
        m_Buffer[m_Position++] = (byte)(value >> (8 * i));
      }
    }

    public void StartMessage(short msgType) {
      SeekZero();
      m_MessageStart = 0;
      Write((ushort)0);
      Write(msgType);
    }

    public void FinishMessage() {
      if (m_MessageStart < 0) return;
      int size = m_Position - m_MessageStart - 4;
      if (size > ushort.MaxValue) throw new InvalidOperationException("NetworkWriter: message too large (" + size + " bytes)");
      m_Buffer[m_MessageStart] = (byte)size;
      m_Buffer[m_MessageStart + 1] = (byte)(size >> 8);
      m_MessageStart = -1;
    }

    public void WritePackedUInt32(uint value) {
      do {
        byte b = (byte)(value & 0x7F);
        value >>= 7;
        if (value != 0) b |= 0x80;
        Write(b);
      } while (value != 0);
    }

    public void Write(byte value) { WriteRaw(value, 1); }
    public void Write(bool value) { WriteRaw(value ? 1u : 0u, 1); }
    public void Write(short value) { WriteRaw((ushort)value, 2); }
    public void Write(ushort value) { WriteRaw(value, 2); }
    public void Write(int value) { WriteRaw((uint)value, 4); }
    public void Write(uint value) { WriteRaw(value, 4); }
    public void Write(long value) { WriteRaw((ulong)value, 8); }
    public void Write(ulong value) { WriteRaw(value, 8); }
    public void Write(float value) { WriteRaw(BitConverter.SingleToUInt32Bits(value), 4); }
    public void Write(double value) { WriteRaw(BitConverter.DoubleToUInt64Bits(value), 8); }

    /// <summary>A null string is written as an empty one.</summary>
    public void Write(string value) {
      if (value == null) {
        Write((ushort)0);
        return;
      }
      int count = Encoding.UTF8.GetByteCount(value);
      if (count > ushort.MaxValue) throw new ArgumentException("NetworkWriter: string too long (" + count + " bytes)");
      Write((ushort)count);
      Reserve(count);
      Encoding.UTF8.GetBytes(value, 0, value.Length, m_Buffer, m_Position);
      m_Position += count;
    }

    /// <summary>Writes count bytes of buffer from offset, with no length before them.</summary>
    public void Write(byte[] buffer, int offset, int count) {
      Reserve(count);
      Buffer.BlockCopy(buffer, offset, m_Buffer, m_Position, count);
      m_Position += count;
    }

    public void Write(Vector3 value) {
      Write(value.x);
      Write(value.y);
      Write(value.z);
    }

    public void Write(MessageBase msg) {
      msg.Serialize(this);
    }
  }
}
