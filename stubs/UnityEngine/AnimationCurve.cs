// Stand-in for the Unity engine (UnityEngine): AnimationCurve and Keyframe. Evaluate interpolates
// between keys with cubic Hermite segments from the keys' tangents (weights are kept, not used).
using System;
using System.Collections.Generic;

namespace UnityEngine {
  public enum WrapMode {
    Once = 1,
    Loop = 2,
    PingPong = 4,
    Default = 0,
    ClampForever = 8,
    Clamp = 1,
  }

  public enum WeightedMode {
    None = 0,
    In = 1,
    Out = 2,
    Both = 3,
  }

  [Serializable]
  public struct Keyframe {
    float m_Time;
    float m_Value;
    float m_InTangent;
    float m_OutTangent;
    int m_WeightedMode;
    float m_InWeight;
    float m_OutWeight;

    public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
    public Keyframe(float time, float value, float inTangent, float outTangent) {
      m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent;
      m_WeightedMode = 0; m_InWeight = 1f / 3f; m_OutWeight = 1f / 3f;
    }
    public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
      : this(time, value, inTangent, outTangent) {
      m_WeightedMode = (int)WeightedMode.Both; m_InWeight = inWeight; m_OutWeight = outWeight;
    }

    public float time { get => m_Time; set => m_Time = value; }
    public float value { get => m_Value; set => m_Value = value; }
    public float inTangent { get => m_InTangent; set => m_InTangent = value; }
    public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
    public float inWeight { get => m_InWeight; set => m_InWeight = value; }
    public float outWeight { get => m_OutWeight; set => m_OutWeight = value; }
    public WeightedMode weightedMode { get => (WeightedMode)m_WeightedMode; set => m_WeightedMode = (int)value; }
  }

  [Serializable]
  public class AnimationCurve : IEquatable<AnimationCurve> {
    Keyframe[] m_Keys = new Keyframe[0];

    public AnimationCurve() { }
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    public Keyframe[] keys {
      get => (Keyframe[])m_Keys.Clone();
      set {
        var copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
        Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
        m_Keys = copy;
      }
    }

    public Keyframe this[int index] => m_Keys[index];
    public int length => m_Keys.Length;
    WrapMode m_PreInfinity = WrapMode.ClampForever;
    WrapMode m_PostInfinity = WrapMode.ClampForever;
    public WrapMode preWrapMode { get => m_PreInfinity; set => m_PreInfinity = value; }
    public WrapMode postWrapMode { get => m_PostInfinity; set => m_PostInfinity = value; }

    public float Evaluate(float time) {
      if (m_Keys == null) m_Keys = new Keyframe[0];
      int n = m_Keys.Length;
      if (n == 0) return 0f;
      if (n == 1) return m_Keys[0].value;
      float start = m_Keys[0].time, end = m_Keys[n - 1].time;
      if (time < start) time = Wrap(time, start, end, preWrapMode);
      else if (time > end) time = Wrap(time, start, end, postWrapMode);
      if (time <= start) return m_Keys[0].value;
      if (time >= end) return m_Keys[n - 1].value;
      int i = 1;
      while (i < n - 1 && m_Keys[i].time < time) i++;
      return Hermite(m_Keys[i - 1], m_Keys[i], time);
    }

    static float Wrap(float time, float start, float end, WrapMode mode) {
      float length = end - start;
      if (length <= 0f) return start;
      switch (mode) {
        case WrapMode.Loop:
          return start + Mathf.Repeat(time - start, length);
        case WrapMode.PingPong:
          return start + Mathf.PingPong(time - start, length);
        default:
          return Mathf.Clamp(time, start, end);
      }
    }

    /// <summary>
    /// Key weights and weightedMode are ignored here, so each segment is a cubic Hermite built only
    /// from the tangents. Unity shapes a segment with the key weights when its weightedMode marks
    /// them in use, so weighted keys evaluate differently in this stub.
    /// </summary>
    static float Hermite(Keyframe k0, Keyframe k1, float time) {
      float dt = k1.time - k0.time;
      if (dt <= 0f) return k1.value;
      if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
      float t = (time - k0.time) / dt;
      float m0 = k0.outTangent * dt;
      float m1 = k1.inTangent * dt;
      float t2 = t * t, t3 = t2 * t;
      float h00 = 2f * t3 - 3f * t2 + 1f;
      float h10 = t3 - 2f * t2 + t;
      float h01 = -2f * t3 + 3f * t2;
      float h11 = t3 - t2;
      return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
    }

    public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

    public int AddKey(Keyframe key) {
      foreach (var k in m_Keys) if (k.time == key.time) return -1;
      var list = new List<Keyframe>(m_Keys) { key };
      keys = list.ToArray();
      return Array.FindIndex(m_Keys, k => k.time == key.time);
    }

    public int MoveKey(int index, Keyframe key) {
      RemoveKey(index);
      return AddKey(key);
    }

    public void RemoveKey(int index) {
      var list = new List<Keyframe>(m_Keys);
      list.RemoveAt(index);
      m_Keys = list.ToArray();
    }

    public static AnimationCurve Constant(float timeStart, float timeEnd, float value) => Linear(timeStart, value, timeEnd, value);

    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
      if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
      float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
      return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
    }

    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
      if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
      return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
    }

    public bool Equals(AnimationCurve other) {
      if (ReferenceEquals(other, null)) return false;
      if (ReferenceEquals(this, other)) return true;
      if (m_Keys.Length != other.m_Keys.Length) return false;
      for (int i = 0; i < m_Keys.Length; i++) if (!m_Keys[i].Equals(other.m_Keys[i])) return false;
      return true;
    }

    public override bool Equals(object o) => o is AnimationCurve c && Equals(c);
    public override int GetHashCode() => m_Keys.Length;
  }
}
