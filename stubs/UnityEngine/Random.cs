// Stand-in for the Unity engine (UnityEngine): Random, a seeded xorshift128 generator. The same
// seed gives the same sequence on every run; before any InitState it starts from seed 0.
using System;

namespace UnityEngine {
  public static class Random {
    [Serializable]
    public struct State {
      [SerializeField] internal uint s0;
      [SerializeField] internal uint s1;
      [SerializeField] internal uint s2;
      [SerializeField] internal uint s3;
    }

    /// <summary>
    /// Unity seeds its generator with a different value at each launch, so unseeded sequences vary
    /// between runs; here every run without InitState repeats the seed-0 sequence.
    /// </summary>
    static State s_State = Seeded(0);

    static State Seeded(int seed) {
      var s = new State();
      uint v = (uint)seed;
      s.s0 = v;
      s.s1 = v = v * 1812433253u + 1u;
      s.s2 = v = v * 1812433253u + 1u;
      s.s3 = v * 1812433253u + 1u;
      return s;
    }

    public static void InitState(int seed) { s_State = Seeded(seed); }

    public static State state {
      get => s_State;
      set => s_State = value;
    }

    [Obsolete("Use InitState or state.")]
    public static int seed {
      get => (int)s_State.s0;
      set => InitState(value);
    }

    static uint NextUInt() {
      uint t = s_State.s0 ^ (s_State.s0 << 11);
      s_State.s0 = s_State.s1;
      s_State.s1 = s_State.s2;
      s_State.s2 = s_State.s3;
      s_State.s3 = s_State.s3 ^ (s_State.s3 >> 19) ^ t ^ (t >> 8);
      return s_State.s3;
    }

    // In [0, 1], both ends included.
    static float NextFloat() => (NextUInt() & 0x7FFFFFu) / (float)0x7FFFFF;

    public static float value => NextFloat();

    public static float Range(float min, float max) => min + (max - min) * NextFloat();

    public static int Range(int min, int max) {
      if (min == max) return min;
      if (min < max) return min + (int)(NextUInt() % (uint)(max - min));
      return max + 1 + (int)(NextUInt() % (uint)(min - max));
    }

    public static Vector2 insideUnitCircle {
      get {
        float angle = NextFloat() * Mathf.PI * 2f;
        float radius = (float)Math.Sqrt(NextFloat());
        return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
      }
    }

    public static Vector3 onUnitSphere {
      get {
        float z = Range(-1f, 1f);
        float angle = NextFloat() * Mathf.PI * 2f;
        float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
        return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
      }
    }

    public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(NextFloat(), 1.0 / 3.0);

    public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));

    public static Color ColorHSV() => ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);

    public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax) {
      Color c = Color.HSVToRGB(Range(hueMin, hueMax), Range(saturationMin, saturationMax), Range(valueMin, valueMax), true);
      c.a = Range(alphaMin, alphaMax);
      return c;
    }
  }
}
