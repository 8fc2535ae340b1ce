/*
 * Holds a 128-bit UUID as one int, two shorts and eight bytes, and converts it to and from
 * strings, byte arrays, Guid, NetworkHash128 and network streams, with byte arrays and hashes in
 * big-endian order. New ids come from three private generators, each used under a lock: random
 * bytes for version 4, a timestamp with clock sequence for version 1, and a SHA-1 hash of
 * namespace plus name for version 5. Each generator hands back a reused buffer that the byte-array
 * constructor copies into fields before the lock is released. The Version property stamps the
 * variant and version bits. Ordering compares fields as unsigned values, and SequentialComparer
 * orders version 1 ids by timestamp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

[Serializable]
public struct UniqueId : IEquatable<UniqueId>, System.IComparable, System.IComparable<UniqueId> {
  public static UniqueId Empty = new UniqueId();

  /// <summary>
  /// Fixed namespace ids for GenerateName; the version 5 hash covers all 16 of these bytes, so
  /// changing any of them changes every id derived from it.
  /// </summary>
  public static UniqueId NamespaceDNS = new UniqueId(0x6ba7b810U, 0x9dad, 0x11d1, 0x80, 0xb4, 0x00, 0xc0, 0x4f, 0xd4, 0x30, 0xc8);
  public static UniqueId NamespaceURL = new UniqueId(0x6ba7b811U, 0x9dad, 0x11d1, 0x80, 0xb4, 0x00, 0xc0, 0x4f, 0xd4, 0x30, 0xc8);
  public static UniqueId NamespaceOID = new UniqueId(0x6ba7b812U, 0x9dad, 0x11d1, 0x80, 0xb4, 0x00, 0xc0, 0x4f, 0xd4, 0x30, 0xc8);
  public static UniqueId NamespaceX500 = new UniqueId(0x6ba7b814U, 0x9dad, 0x11d1, 0x80, 0xb4, 0x00, 0xc0, 0x4f, 0xd4, 0x30, 0xc8);

  /// <summary>
  /// Comparer for sequential Id's (that would be sorted in a right way as numbers)
  /// </summary>
  public struct SequentialComparer : IComparer<UniqueId> {
    public int Compare(UniqueId x, UniqueId y) {
      // Only version 1 ids carry a timestamp in A, B and C, so any other version is rejected
      // rather than ordered.
      if (x.Version != 1U || y.Version != 1U) {
        throw new System.FormatException("UniqueId's must be version 1");
      }

      // C holds the highest timestamp bits, then B, then A, so comparing in this order sorts by
      // generation time. The version nibble in C is the same for both ids, and D and E, the clock
      // sequence, break ties.
      if (x.C != y.C) {
        return UniqueId.Compare(x.C, y.C);
      }

      if (x.B != y.B) {
        return UniqueId.Compare(x.B, y.B);
      }

      if (x.A != y.A) {
        return UniqueId.Compare(x.A, y.A);
      }

      if (x.D != y.D) {
        return UniqueId.Compare(x.D, y.D);
      }

      if (x.E != y.E) {
        return UniqueId.Compare(x.E, y.E);
      }

      return 0;
    }
  }

  /// <summary>
  /// Static initializers run in declaration order, and TimeGenerator's constructor uses
  /// _randomGenerator, so this field must stay above _timeGenerator.
  /// </summary>
  private static RandomGenerator _randomGenerator = new RandomGenerator();
  private static TimeGenerator _timeGenerator = new TimeGenerator();
  private static NameGenerator _nameGenerator = new NameGenerator();

  #region Public
  public int A { get { return _a; } }

  public short B { get { return _b; } }

  public short C { get { return _c; } }

  public byte D { get { return _d; } }

  public byte E { get { return _e; } }

  public byte F { get { return _f; } }

  public byte G { get { return _g; } }

  public byte H { get { return _h; } }

  public byte I { get { return _i; } }

  public byte J { get { return _j; } }

  public byte K { get { return _k; } }
  #endregion

  #region Serialization
  public UniqueId(uint a, ushort b, ushort c, byte d, byte e, byte f, byte g, byte h, byte i, byte j, byte k)
    : this((int)a, (short)b, (short)c, d, e, f, g, h, i, j, k) {
  }

  public UniqueId(int a, short b, short c, byte d, byte e, byte f, byte g, byte h, byte i, byte j, byte k) {
    _a = a;
    _b = b;
    _c = c;
    _d = d;
    _e = e;
    _f = f;
    _g = g;
    _h = h;
    _i = i;
    _j = j;
    _k = k;
  }

  /// <summary>
  /// Leading non-hex characters are skipped, so a braced id like "{...}" starts at offset 1.
  /// Characters after the last digit pair, like the closing brace, are ignored.
  /// </summary>
  public UniqueId(string str) {
    int offset = 0;
    for (; offset < str.Length; ++offset) {
      if (IsHex(str[offset])) {
        break;
      }
    }

    // The dashed 8-4-4-4-12 form needs 36 characters from the offset, with dashes at 8, 13, 18 and
    // 23; otherwise 32 contiguous hex digits are needed. An empty or shorter string throws
    // FormatException, as does any non-hex digit later on.
    bool hasDashes = str.Length - offset >= 36 &&
                     str[offset + 8] == '-' &&
                     str[offset + 13] == '-' &&
                     str[offset + 18] == '-' &&
                     str[offset + 23] == '-';

    if (!hasDashes && str.Length - offset < 32) {
      throw new System.FormatException("Unrecognized format");
    }

    // Each pair of hex digits becomes one byte, so "0a1b2c3d" gives _a = 0x0a1b2c3d. After each
    // dashed group the offset skips one extra character only in the dashed form.
    _a = HexToNumber(str[offset], str[offset + 1]) << 24 |
         HexToNumber(str[offset + 2], str[offset + 3]) << 16 |
         HexToNumber(str[offset + 4], str[offset + 5]) << 8 |
         HexToNumber(str[offset + 6], str[offset + 7]);
    offset += 8;
    offset += (hasDashes ? 1 : 0);
    _b = (short)(HexToNumber(str[offset], str[offset + 1]) << 8 | HexToNumber(str[offset + 2], str[offset + 3]));
    offset += 4;
    offset += (hasDashes ? 1 : 0);
    _c = (short)(HexToNumber(str[offset], str[offset + 1]) << 8 | HexToNumber(str[offset + 2], str[offset + 3]));
    offset += 4;
    offset += (hasDashes ? 1 : 0);
    _d = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    _e = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    offset += (hasDashes ? 1 : 0);
    _f = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    _g = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    _h = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    _i = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    _j = (byte)(HexToNumber(str[offset], str[offset + 1]));
    offset += 2;
    _k = (byte)(HexToNumber(str[offset], str[offset + 1]));
  }

  /// <summary>
  /// Reads the 16 bytes in the same big-endian order that ToNetworkHash128 writes them, so the two
  /// round-trip.
  /// </summary>
  public UniqueId(NetworkHash128 hash) {
    _a = hash.i0 << 24 | hash.i1 << 16 | hash.i2 << 8 | hash.i3;
    _b = (short)(hash.i4 << 8 | hash.i5);
    _c = (short)(hash.i6 << 8 | hash.i7);
    _d = hash.i8;
    _e = hash.i9;
    _f = hash.i10;
    _g = hash.i11;
    _h = hash.i12;
    _i = hash.i13;
    _j = hash.i14;
    _k = hash.i15;
  }

  /// <summary>
  /// Guid.ToByteArray stores the first three fields little-endian, so the byte-array constructor
  /// reads them reversed and they are swapped back. For example, a first field of 0x00112233
  /// arrives as bytes 33 22 11 00, is read as 0x33221100 and swapped to 0x00112233. ToGuid passes
  /// the fields to Guid directly, so it needs no swap.
  /// </summary>
  public UniqueId(System.Guid id) : this(id.ToByteArray()) {
    _a = SwapEndian(_a);
    _b = SwapEndian(_b);
    _c = SwapEndian(_c);
  }

  /// <summary>
  /// Bytes 0-3 form A, 4-5 form B, 6-7 form C, and 8-15 are the single bytes, most significant
  /// first. Bytes after index 15 are ignored.
  /// </summary>
  public UniqueId(byte[] data) {
    if (data.Length < 16) {
      throw new ArgumentException("Array length should be at least 16");
    }

    _a = data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3];
    _b = (short)(data[4] << 8 | data[5]);
    _c = (short)(data[6] << 8 | data[7]);
    _d = data[8];
    _e = data[9];
    _f = data[10];
    _g = data[11];
    _h = data[12];
    _i = data[13];
    _j = data[14];
    _k = data[15];
  }

  /// <summary>
  /// Reads fields in exactly the order Serialize writes them, so the two must change together.
  /// </summary>
  public UniqueId(NetworkReader reader) {
    _a = reader.ReadInt32();
    _b = reader.ReadInt16();
    _c = reader.ReadInt16();
    _d = reader.ReadByte();
    _e = reader.ReadByte();
    _f = reader.ReadByte();
    _g = reader.ReadByte();
    _h = reader.ReadByte();
    _i = reader.ReadByte();
    _j = reader.ReadByte();
    _k = reader.ReadByte();
  }

  /// <summary>
  /// The chained constructor fills all fields first, then the Version setter overwrites the top two
  /// bits of D and the top four bits of C.
  /// </summary>
  public UniqueId(byte[] data, uint version) : this(data) {
    Version = version;
  }

  public static UniqueId Parse(string str) {
    return new UniqueId(str);
  }

  /// <summary>
  /// Only FormatException is caught and turned into false with Empty; any other exception, such as
  /// one from a null string, still propagates.
  /// </summary>
  public static bool TryParse(string str, out UniqueId id) {
    try {
      id = Parse(str);
      return true;
    }
    catch (FormatException) { }

    id = Empty;
    return false;
  }

  public static UniqueId Generate() {
    // The lock matters because GetBytes returns the generator's single reused buffer. The
    // constructor copies the values into fields before the lock is released, so a later call
    // cannot alter this id.
    lock (_randomGenerator) {
      return new UniqueId(_randomGenerator.GetBytes(), 4U);
    }
  }

  public static UniqueId GenerateSequential() {
    lock (_timeGenerator) {
      return new UniqueId(_timeGenerator.GetBytes(), 1U);
    }
  }

  public static UniqueId GenerateName(UniqueId namespaceId, string name) {
    lock (_nameGenerator) {
      // SHA-1 yields 20 bytes; the byte-array constructor keeps the first 16, and version 5 is
      // stamped over them.
      return new UniqueId(_nameGenerator.GetBytes(namespaceId, name), 5U);
    }
  }

  /// <summary>
  /// Each value is cast to byte before formatting, so a negative field still prints as exactly two
  /// lowercase hex digits per byte.
  /// </summary>
  public override string ToString() {
    return string.Format("{0:x2}{1:x2}{2:x2}{3:x2}-{4:x2}{5:x2}-{6:x2}{7:x2}-{8:x2}{9:x2}-{10:x2}{11:x2}{12:x2}{13:x2}{14:x2}{15:x2}", (byte)(_a >> 24), (byte)(_a >> 16), (byte)(_a >> 8), (byte)(_a), (byte)(_b >> 8), (byte)(_b), (byte)(_c >> 8), (byte)(_c), _d, _e, _f, _g, _h, _i, _j, _k);
  }

  public NetworkHash128 ToNetworkHash128() {
    return new NetworkHash128() {
      i0 = (byte)(_a >> 24),
      i1 = (byte)(_a >> 16),
      i2 = (byte)(_a >> 8),
      i3 = (byte)(_a),
      i4 = (byte)(_b >> 8),
      i5 = (byte)(_b),
      i6 = (byte)(_c >> 8),
      i7 = (byte)(_c),
      i8 = (byte)(_d),
      i9 = _e,
      i10 = _f,
      i11 = _g,
      i12 = _h,
      i13 = _i,
      i14 = _j,
      i15 = _k
    };
  }

  public byte[] ToByteArray() {
    var data = new byte[16];
    GetBytes(data, 0);
    return data;
  }

  /// <summary>
  /// Writes the big-endian layout that the byte-array constructor reads, and returns 16, the count
  /// NameGenerator adds to. Throws if fewer than 16 slots remain after offset.
  /// </summary>
  public int GetBytes(byte[] data, int offset) {
    if (offset + 16 > data.Length) {
      throw new ArgumentException("Array doesn't fit data");
    }

    data[offset++] = (byte)(_a >> 24);
    data[offset++] = (byte)(_a >> 16);
    data[offset++] = (byte)(_a >> 8);
    data[offset++] = (byte)(_a);
    data[offset++] = (byte)(_b >> 8);
    data[offset++] = (byte)(_b);
    data[offset++] = (byte)(_c >> 8);
    data[offset++] = (byte)(_c);
    data[offset++] = _d;
    data[offset++] = _e;
    data[offset++] = _f;
    data[offset++] = _g;
    data[offset++] = _h;
    data[offset++] = _i;
    data[offset++] = _j;
    data[offset++] = _k;
    return 16;
  }

  public System.Guid ToGuid() {
    return new System.Guid(_a, _b, _c, _d, _e, _f, _g, _h, _i, _j, _k);
  }

  /// <summary>
  /// Field order here must match the NetworkReader constructor.
  /// </summary>
  public void Serialize(NetworkWriter writer) {
    writer.Write(_a);
    writer.Write(_b);
    writer.Write(_c);
    writer.Write(_d);
    writer.Write(_e);
    writer.Write(_f);
    writer.Write(_g);
    writer.Write(_h);
    writer.Write(_i);
    writer.Write(_j);
    writer.Write(_k);
  }
  #endregion

  #region Converters
  public static explicit operator string(UniqueId id) {
    return id.ToString();
  }

  public static explicit operator NetworkHash128(UniqueId id) {
    return id.ToNetworkHash128();
  }

  public static explicit operator byte[](UniqueId id) {
    return id.ToByteArray();
  }

  public static explicit operator System.Guid(UniqueId id) {
    return id.ToGuid();
  }

  public static explicit operator UniqueId(string id) {
    return new UniqueId(id);
  }

  public static explicit operator UniqueId(NetworkHash128 id) {
    return new UniqueId(id);
  }

  public static explicit operator UniqueId(System.Guid id) {
    return new UniqueId(id);
  }
  #endregion

  #region Comparison
  public override bool Equals(System.Object other) {
    // Equality is defined by CompareTo, so two ids are equal exactly when all eleven fields match.
    return (other is UniqueId) && CompareTo((UniqueId)other) == 0;
  }

  public bool Equals(UniqueId other) {
    return CompareTo(other) == 0;
  }

  public override int GetHashCode() {
    return _a ^ ((_b << 16) | _c) ^ (_d << 24) ^ (_e << 16) ^ (_f << 8) ^ _g ^ (_h << 24) ^ (_i << 16) ^ (_j << 8) ^ _k;
  }

  public static bool operator ==(UniqueId a, UniqueId b) {
    return a.Equals(b);
  }


  public static bool operator !=(UniqueId a, UniqueId b) {
    return !a.Equals(b);
  }
  #endregion

  #region IComparable<UniqueId>
  /// <summary>
  /// A null argument sorts before any id; a non-UniqueId argument throws ArgumentException.
  /// </summary>
  public int CompareTo(object obj) {
    if (obj == null) {
      return 1;
    }

    if (!(obj is UniqueId)) {
      throw new System.ArgumentException("Argument of UniqueId.CompareTo should be a UniqueId", "obj");
    }

    return this.CompareTo((UniqueId)obj);
  }

  /// <summary>
  /// Fields compare as unsigned values from A to K. This gives the same order as comparing
  /// ToByteArray output byte by byte, and as comparing ToString output.
  /// </summary>
  public int CompareTo(UniqueId other) {
    if (_a != other.A) {
      return Compare(_a, other.A);
    }

    if (_b != other.B) {
      return Compare(_b, other.B);
    }

    if (_c != other.C) {
      return Compare(_c, other.C);
    }

    if (_d != other.D) {
      return Compare(_d, other.D);
    }

    if (_e != other.E) {
      return Compare(_e, other.E);
    }

    if (_f != other.F) {
      return Compare(_f, other.F);
    }

    if (_g != other.G) {
      return Compare(_g, other.G);
    }

    if (_h != other.H) {
      return Compare(_h, other.H);
    }

    if (_i != other.I) {
      return Compare(_i, other.I);
    }

    if (_j != other.J) {
      return Compare(_j, other.J);
    }

    if (_k != other.K) {
      return Compare(_k, other.K);
    }

    return 0;
  }
  #endregion

  #region Private Fields
  /// <summary>
  /// SerializeField lets Unity's serializer include these private fields.
  /// </summary>
  [UnityEngine.SerializeField]
  private int _a;
  [UnityEngine.SerializeField]
  private short _b;
  [UnityEngine.SerializeField]
  private short _c;
  [UnityEngine.SerializeField]
  private byte _d;
  [UnityEngine.SerializeField]
  private byte _e;
  [UnityEngine.SerializeField]
  private byte _f;
  [UnityEngine.SerializeField]
  private byte _g;
  [UnityEngine.SerializeField]
  private byte _h;
  [UnityEngine.SerializeField]
  private byte _i;
  [UnityEngine.SerializeField]
  private byte _j;
  [UnityEngine.SerializeField]
  private byte _k;
  #endregion

  #region UUID versions
  /// <summary>
  /// Returns 0 unless the top two bits of D are 10; otherwise the version is the top four bits of
  /// C. Example: D = 0xA5 and C = 0x4abc give (0xA5 &amp; 0xC0) = 0x80 and version 4, while D =
  /// 0x25 gives 0.
  /// </summary>
  public uint Version {
    get {
      if ((_d & 0xC0) != 0x80) {
        return 0;
      }

      return (uint)(_c & 0xF000) >> 12;
    }
    // Forces the top two bits of D to 10 and replaces the top four bits of C. For example, D =
    // 0x25, C = 0x7abc and value 4 become D = 0xA5 and C = 0x4abc.
    private set {
      _d = (byte)((_d & 0x3F) | 0x80);
      _c = (short)((_c & 0x0FFF) | (value << 12));
    }
  }
  #endregion

  #region Helpers
  /// <summary>
  /// Only called after the values are found to differ, so the equal case needs no separate result.
  /// Casting to uint orders values as unsigned, so a negative int sorts above any positive one.
  /// </summary>
  private static int Compare(int a, int b) {
    if (((uint)a) >= ((uint)b)) {
      return 1;
    }

    return -1;
  }

  /// <summary>
  /// A short is sign-extended to uint, which keeps unsigned 16-bit order: (short)-1, that is
  /// 0xFFFF, becomes 0xFFFFFFFF and sorts after 0x7FFF.
  /// </summary>
  private static int Compare(short a, short b) {
    if (((uint)a) >= ((uint)b)) {
      return 1;
    }

    return -1;
  }

  private static int Compare(byte a, byte b) {
    if (((uint)a) >= ((uint)b)) {
      return 1;
    }

    return -1;
  }

  private static bool IsHex(char c) {
    if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F')) {
      return true;
    }

    return false;
  }

  private static int HexToNumber(char c) {
    if (c >= '0' && c <= '9') {
      return c - '0';
    } else if (c >= 'a' && c <= 'f') {
      return c - 'a' + 10;
    } else if (c >= 'A' && c <= 'F') {
      return c - 'A' + 10;
    } else {
      throw new FormatException("Not a hex character");
    }
  }

  /// <summary>
  /// Combines two hex digits into a value from 0 to 255; for example, 'a' and 'F' give 10 * 16 + 15
  /// = 175. A non-hex character throws FormatException.
  /// </summary>
  private static int HexToNumber(char c1, char c2) {
    return HexToNumber(c1) * 16 + HexToNumber(c2);
  }

  /// <summary>
  /// Reverses byte order: 0x1234 becomes 0x3412, and the int overload turns 0x11223344 into
  /// 0x44332211.
  /// </summary>
  private static short SwapEndian(short x) {
    return (short)((((UInt32)(x) & 0x00ff) << 8) | (((UInt32)(x) & 0xff00) >> 8));
  }

  private static int SwapEndian(int x) {
    return (int)((((UInt32)(x) & 0x000000ff) << 24) | (((UInt32)(x) & 0x0000ff00) << 8) |
                 (((UInt32)(x) & 0x00ff0000) >> 8) | (((UInt32)(x) & 0xff000000) >> 24));

  }
  #endregion

  #region Generation of pseudo-random values

  private class RandomGenerator {
    public RandomGenerator() {
      _rng = RandomNumberGenerator.Create();
      _bytes = new byte[16];
    }

    //Generates random bytes to be converted into UniqueId with version 4
    public byte[] GetBytes() {
      // Overwrites and returns the same 16-byte array on every call, so callers must copy it
      // before the next call.
      _rng.GetBytes(_bytes);
      return _bytes;
    }

    private RandomNumberGenerator _rng;
    private byte[] _bytes;
  }

  //Time based algorithm, used for UniqueId with version 1
  private class TimeGenerator {
    public TimeGenerator() {
      // Bytes 8-15 are filled once with random values and kept for later ids; bytes 8 and 9 also
      // seed the clock sequence, and only those two change later.
      _time = DateTime.UtcNow;
      lock (_randomGenerator) {
        _bytes = new byte[16];
        Array.Copy(_randomGenerator.GetBytes(), 0, _bytes, 8, 8);
        _clockSeq = (ushort)((_bytes[8] << 8) | (_bytes[9]));
        _bytes[10] |= 0x03;
      }
    }

    private static readonly DateTime UUIDEpoch = new DateTime(1582, 10, 15, 0, 0, 0, DateTimeKind.Utc);

    //Generates time based bytes to be converted into UniqueId with version 1
    public byte[] GetBytes() {
      var time = DateTime.UtcNow;
      // If the clock moved backwards, the clock sequence is incremented, so ids from the repeated
      // time range still differ.
      if (time < _time) {
        _clockSeq++;
        _bytes[8] = (byte)(_clockSeq >> 8);
        _bytes[9] = (byte)(_clockSeq);
      } else {
        // When the clock has not advanced since the last id, this loop spins until it does, so no
        // two ids share a timestamp.
        while (time == _time) {
          System.Threading.Thread.Sleep(0);
          time = DateTime.UtcNow;
        }
      }
      _time = time;

      // DateTime ticks are 100-nanosecond units counted from the fixed epoch. The low 32 bits
      // become A, the next 16 become B, and 12 more become C, leaving C's top four bits for the
      // version.
      var t = (_time - UUIDEpoch).Ticks;
      var timeLow = (int)(t & 0xffffffff);
      var timeMid = (short)((t >> 32) & 0xffff);
      var timeHi = (short)((t >> 48) & 0x0fff);

      int offset = 0;
      _bytes[offset++] = (byte)(timeLow >> 24);
      _bytes[offset++] = (byte)(timeLow >> 16);
      _bytes[offset++] = (byte)(timeLow >> 8);
      _bytes[offset++] = (byte)(timeLow);
      _bytes[offset++] = (byte)(timeMid >> 8);
      _bytes[offset++] = (byte)(timeMid);
      _bytes[offset++] = (byte)(timeHi >> 8);
      _bytes[offset++] = (byte)(timeHi);
      return _bytes;
    }

    private DateTime _time;
    private ushort _clockSeq;
    private byte[] _bytes;
  }

  private class NameGenerator {
    public NameGenerator() {
      _hasher = new SHA1CryptoServiceProvider();
      _buffer = new byte[256];
    }

    /// <summary>
    /// Rounds up to a power of two: 300 gives 512 and 256 stays 256. It copies the highest set bit
    /// of x - 1 into every lower bit, then adds 1.
    /// </summary>
    private int NextPowerOfTwo(int x) {
      --x;
      x |= x >> 1;
      x |= x >> 2;
      x |= x >> 4;
      x |= x >> 8;
      x |= x >> 16;
      return (x + 1);
    }

    //Generates name based bytes to be converted into UniqueId with version 5
    public byte[] GetBytes(UniqueId namespaceId, string name) {
      // The buffer is sized with the maximum UTF-8 byte count, so encoding can never overflow it;
      // it only grows, to the next power of two.
      var sizeNeeded = 16 + Encoding.UTF8.GetMaxByteCount(name.Length);
      if (sizeNeeded > _buffer.Length) {
        _buffer = new byte[NextPowerOfTwo(sizeNeeded)];
      }

      // Namespace bytes fill 0-15 and the name starts at 16. The hash covers only the 16 plus
      // encoded bytes actually written, not the unused tail.
      var byteCount = namespaceId.GetBytes(_buffer, 0);
      byteCount += Encoding.UTF8.GetBytes(name, 0, name.Length, _buffer, 16);

      return _hasher.ComputeHash(_buffer, 0, byteCount);
    }

    private SHA1CryptoServiceProvider _hasher;
    private byte[] _buffer;
  }

  #endregion
}

/// <summary>
/// Extension forms of Serialize and the NetworkReader constructor, which use the same field order.
/// </summary>
public static class UniqueIdExtensions {
  public static void Write(this NetworkWriter writer, UniqueId id) {
    id.Serialize(writer);
  }

  public static UniqueId ReadUniqueId(this NetworkReader reader) {
    return new UniqueId(reader);
  }

  public static UniqueId ToUniqueId(this NetworkHash128 hash) {
    return new UniqueId(hash);
  }

  public static UniqueId ToUniqueId(this Guid guid) {
    return new UniqueId(guid);
  }
}
