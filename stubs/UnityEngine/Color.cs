// Stand-in for the Unity engine (UnityEngine): Color, Color32 and Gradient, computed for real.
using System;

namespace UnityEngine {
  [Serializable]
  public struct Color : IEquatable<Color> {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

    public static Color red => new Color(1f, 0f, 0f, 1f);
    public static Color green => new Color(0f, 1f, 0f, 1f);
    public static Color blue => new Color(0f, 0f, 1f, 1f);
    public static Color white => new Color(1f, 1f, 1f, 1f);
    public static Color black => new Color(0f, 0f, 0f, 1f);
    public static Color yellow => new Color(1f, 0.92156863f, 0.015686275f, 1f);
    public static Color cyan => new Color(0f, 1f, 1f, 1f);
    public static Color magenta => new Color(1f, 0f, 1f, 1f);
    public static Color gray => new Color(0.5f, 0.5f, 0.5f, 1f);
    public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);
    public static Color clear => new Color(0f, 0f, 0f, 0f);

    public float grayscale => 0.299f * r + 0.587f * g + 0.114f * b;
    public float maxColorComponent => Math.Max(Math.Max(r, g), b);

    public Color gamma => new Color(LinearToGamma(r), LinearToGamma(g), LinearToGamma(b), a);
    public Color linear => new Color(GammaToLinear(r), GammaToLinear(g), GammaToLinear(b), a);

    static float GammaToLinear(float value) {
      if (value <= 0.04045f) return value / 12.92f;
      if (value < 1f) return (float)Math.Pow((value + 0.055) / 1.055, 2.4);
      return (float)Math.Pow(value, 2.2);
    }

    static float LinearToGamma(float value) {
      if (value <= 0f) return 0f;
      if (value <= 0.0031308f) return 12.92f * value;
      if (value < 1f) return 1.055f * (float)Math.Pow(value, 0.4166667) - 0.055f;
      return (float)Math.Pow(value, 0.45454545);
    }

    public float this[int index] {
      get {
        switch (index) {
          case 0: return r;
          case 1: return g;
          case 2: return b;
          case 3: return a;
          default: throw new IndexOutOfRangeException("Invalid Color index!");
        }
      }
      set {
        switch (index) {
          case 0: r = value; break;
          case 1: g = value; break;
          case 2: b = value; break;
          case 3: a = value; break;
          default: throw new IndexOutOfRangeException("Invalid Color index!");
        }
      }
    }

    public static Color Lerp(Color a, Color b, float t) {
      t = Mathf.Clamp01(t);
      return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public static Color LerpUnclamped(Color a, Color b, float t) =>
      new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

    public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V) {
      float max = Math.Max(rgbColor.r, Math.Max(rgbColor.g, rgbColor.b));
      float min = Math.Min(rgbColor.r, Math.Min(rgbColor.g, rgbColor.b));
      float delta = max - min;
      V = max;
      if (max <= 0f) { H = 0f; S = 0f; return; }
      S = delta / max;
      if (delta <= 0f) { H = 0f; return; }
      float h;
      if (rgbColor.r >= max) h = (rgbColor.g - rgbColor.b) / delta;
      else if (rgbColor.g >= max) h = 2f + (rgbColor.b - rgbColor.r) / delta;
      else h = 4f + (rgbColor.r - rgbColor.g) / delta;
      h /= 6f;
      if (h < 0f) h += 1f;
      H = h;
    }

    public static Color HSVToRGB(float H, float S, float V) => HSVToRGB(H, S, V, true);

    public static Color HSVToRGB(float H, float S, float V, bool hdr) {
      if (S == 0f) return new Color(V, V, V, 1f);
      if (V == 0f) return new Color(0f, 0f, 0f, 1f);
      float h = H * 6f;
      int i = (int)Math.Floor(h);
      float f = h - i;
      float p = V * (1f - S);
      float q = V * (1f - S * f);
      float t = V * (1f - S * (1f - f));
      Color c;
      switch (((i % 6) + 6) % 6) {
        case 0: c = new Color(V, t, p, 1f); break;
        case 1: c = new Color(q, V, p, 1f); break;
        case 2: c = new Color(p, V, t, 1f); break;
        case 3: c = new Color(p, q, V, 1f); break;
        case 4: c = new Color(t, p, V, 1f); break;
        default: c = new Color(V, p, q, 1f); break;
      }
      if (!hdr) {
        c.r = Mathf.Clamp01(c.r); c.g = Mathf.Clamp01(c.g); c.b = Mathf.Clamp01(c.b);
      }
      return c;
    }

    public static Color operator +(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
    public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
    public static Color operator *(Color a, Color b) => new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
    public static Color operator *(Color a, float b) => new Color(a.r * b, a.g * b, a.b * b, a.a * b);
    public static Color operator *(float b, Color a) => new Color(a.r * b, a.g * b, a.b * b, a.a * b);
    public static Color operator /(Color a, float b) => new Color(a.r / b, a.g / b, a.b / b, a.a / b);
    public static bool operator ==(Color lhs, Color rhs) => (Vector4)lhs == (Vector4)rhs;
    public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);
    public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
    public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

    public bool Equals(Color other) => r == other.r && g == other.g && b == other.b && a == other.a;
    public override bool Equals(object other) => other is Color c && Equals(c);
    public override int GetHashCode() => ((Vector4)this).GetHashCode();
    public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
  }

  [Serializable]
  public struct Color32 : IEquatable<Color32> {
    public byte r;
    public byte g;
    public byte b;
    public byte a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static implicit operator Color32(Color c) => new Color32(
      (byte)Math.Round(Mathf.Clamp01(c.r) * 255f), (byte)Math.Round(Mathf.Clamp01(c.g) * 255f),
      (byte)Math.Round(Mathf.Clamp01(c.b) * 255f), (byte)Math.Round(Mathf.Clamp01(c.a) * 255f));
    public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

    public static Color32 Lerp(Color32 a, Color32 b, float t) {
      t = Mathf.Clamp01(t);
      return new Color32((byte)(a.r + (b.r - a.r) * t), (byte)(a.g + (b.g - a.g) * t), (byte)(a.b + (b.b - a.b) * t), (byte)(a.a + (b.a - a.a) * t));
    }

    public bool Equals(Color32 other) => r == other.r && g == other.g && b == other.b && a == other.a;
    public override bool Equals(object other) => other is Color32 c && Equals(c);
    public override int GetHashCode() => (r << 24) | (g << 16) | (b << 8) | a;
    public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
  }

  [Serializable]
  public struct GradientColorKey {
    public Color color;
    public float time;
    public GradientColorKey(Color col, float time) { color = col; this.time = time; }
  }

  [Serializable]
  public struct GradientAlphaKey {
    public float alpha;
    public float time;
    public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
  }

  public enum GradientMode {
    Blend = 0,
    Fixed = 1,
  }

  [Serializable]
  public class Gradient {
    GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
    GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

    public GradientMode mode { get; set; }

    /// <summary>
    /// Any number of color and alpha keys is kept here, while Unity limits a gradient to eight of
    /// each.
    /// </summary>
    public GradientColorKey[] colorKeys {
      get => (GradientColorKey[])m_ColorKeys.Clone();
      set => m_ColorKeys = Sorted(value, k => k.time);
    }

    public GradientAlphaKey[] alphaKeys {
      get => (GradientAlphaKey[])m_AlphaKeys.Clone();
      set => m_AlphaKeys = Sorted(value, k => k.time);
    }

    static T[] Sorted<T>(T[] keys, Func<T, float> time) {
      var copy = keys == null ? new T[0] : (T[])keys.Clone();
      Array.Sort(copy, (p, q) => time(p).CompareTo(time(q)));
      return copy;
    }

    public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) {
      this.colorKeys = colorKeys;
      this.alphaKeys = alphaKeys;
    }

    public Color Evaluate(float time) {
      time = Mathf.Clamp01(time);
      Color c = Color.white;
      if (m_ColorKeys.Length > 0) {
        int i = 0;
        while (i < m_ColorKeys.Length && m_ColorKeys[i].time < time) i++;
        if (i == 0) c = m_ColorKeys[0].color;
        else if (i == m_ColorKeys.Length) c = m_ColorKeys[i - 1].color;
        else if (mode == GradientMode.Fixed) c = m_ColorKeys[i].color;
        else {
          var k0 = m_ColorKeys[i - 1]; var k1 = m_ColorKeys[i];
          float span = k1.time - k0.time;
          c = Color.LerpUnclamped(k0.color, k1.color, span > 0f ? (time - k0.time) / span : 0f);
        }
      }
      float alpha = 1f;
      if (m_AlphaKeys.Length > 0) {
        int i = 0;
        while (i < m_AlphaKeys.Length && m_AlphaKeys[i].time < time) i++;
        if (i == 0) alpha = m_AlphaKeys[0].alpha;
        else if (i == m_AlphaKeys.Length) alpha = m_AlphaKeys[i - 1].alpha;
        else if (mode == GradientMode.Fixed) alpha = m_AlphaKeys[i].alpha;
        else {
          var k0 = m_AlphaKeys[i - 1]; var k1 = m_AlphaKeys[i];
          float span = k1.time - k0.time;
          alpha = k0.alpha + (k1.alpha - k0.alpha) * (span > 0f ? (time - k0.time) / span : 0f);
        }
      }
      c.a = alpha;
      return c;
    }
  }
}
