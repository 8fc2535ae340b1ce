// Stand-in for Unity's networking layer (UnityEngine.Networking, UNET): NetworkReader, a real
// binary reader of what NetworkWriter writes.
using System;
using System.Text;

namespace UnityEngine.Networking {
  public class NetworkReader {
    byte[] m_Buffer;
    int m_Position;
    int m_Length;

    public NetworkReader(byte[] buffer) {
      m_Buffer = buffer;
      m_Length = buffer.Length;
    }

    internal NetworkReader(byte[] buffer, int length) {
      m_Buffer = buffer;
      m_Length = length;
    }

    public uint Position { get { return (uint)m_Position; } }
    public int Length { get { return m_Length; } }

    public void SeekZero() {
      m_Position = 0;
    }

    ulong ReadRaw(int bytes) {
      if (m_Position + bytes > m_Length) {
        throw new IndexOutOfRangeException("NetworkReader: reading " + bytes + " bytes at " + m_Position + " past the end (" + m_Length + ")");
      }
      ulong value = 0;
      for (int i = 0; i < bytes; i++) {
        value |= (ulong)m_Buffer[m_Position++] << (8 * i);
      }
      return value;
    }

    /// <summary>
    /// Unity packs a uint in a different way, with small values in one byte and longer forms marked
    /// by the first byte. This stub reads 7-bit groups, low group first, with the top bit meaning
    /// more follows, as its NetworkWriter writes them. Bytes packed by the real Unity writer
    /// therefore do not read back here.
    /// </summary>
    public uint ReadPackedUInt32() {
      ulong value = 0;
      for (int shift = 0; shift < 35; shift += 7) {
        byte b = ReadByte();
        value |= (ulong)(b & 0x7F) << shift;
        if ((b & 0x80) == 0) {
          if (value > uint.MaxValue) break;
          return (uint)value;
        }
      }
      throw new IndexOutOfRangeException("NetworkReader: bad packed uint");
    }

    public byte ReadByte() { return (byte)ReadRaw(1); }
    public bool ReadBoolean() { return ReadRaw(1) != 0; }
    public short ReadInt16() { return (short)ReadRaw(2); }
    public ushort ReadUInt16() { return (ushort)ReadRaw(2); }
    public int ReadInt32() { return (int)ReadRaw(4); }
    public uint ReadUInt32() { return (uint)ReadRaw(4); }
    public long ReadInt64() { return (long)ReadRaw(8); }
    public ulong ReadUInt64() { return ReadRaw(8); }
    public float ReadSingle() { return BitConverter.UInt32BitsToSingle((uint)ReadRaw(4)); }
    public double ReadDouble() { return BitConverter.UInt64BitsToDouble(ReadRaw(8)); }

    /// <summary>
    /// Unity throws here for a string of 32K bytes or more. This stub reads any length the ushort
    /// can hold.
    /// </summary>
    public string ReadString() {
      int count = ReadUInt16();
      if (count == 0) return "";
      if (m_Position + count > m_Length) throw new IndexOutOfRangeException("NetworkReader: string past the end");
      string value = Encoding.UTF8.GetString(m_Buffer, m_Position, count);
      m_Position += count;
      return value;
    }

    public byte[] ReadBytes(int count) {
      if (count < 0 || m_Position + count > m_Length) throw new IndexOutOfRangeException("NetworkReader: reading " + count + " bytes past the end");
      var value = new byte[count];
      Buffer.BlockCopy(m_Buffer, m_Position, value, 0, count);
      m_Position += count;
      return value;
    }

    public Vector3 ReadVector3() {
      float x = ReadSingle();
      float y = ReadSingle();
      float z = ReadSingle();
      return new Vector3(x, y, z);
    }

    public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() {
      var msg = new TMsg();
      msg.Deserialize(this);
      return msg;
    }

    public override string ToString() {
      return "NetworkReader pos=" + m_Position + " len=" + m_Length;
    }
  }
}
