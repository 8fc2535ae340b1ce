// Stand-in for the Unity engine (UnityEngine): Quaternion with its real arithmetic
// (Euler angles in Unity's Z, X, Y order, left-handed axes as Unity uses them).
using System;

namespace UnityEngine {
  [Serializable]
  public struct Quaternion : IEquatable<Quaternion> {
    public const float kEpsilon = 0.000001f;
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public float this[int index] {
      get {
        switch (index) {
          case 0: return x;
          case 1: return y;
          case 2: return z;
          case 3: return w;
          default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
        }
      }
      set {
        switch (index) {
          case 0: x = value; break;
          case 1: y = value; break;
          case 2: z = value; break;
          case 3: w = value; break;
          default: throw new IndexOutOfRangeException("Invalid Quaternion index!");
        }
      }
    }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    public void Set(float newX, float newY, float newZ, float newW) { x = newX; y = newY; z = newZ; w = newW; }

    public Quaternion normalized => Normalize(this);
    public void Normalize() { this = Normalize(this); }

    public static Quaternion Normalize(Quaternion q) {
      float m = (float)Math.Sqrt(Dot(q, q));
      if (m < Mathf.Epsilon) return identity;
      return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
    }

    public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
      Vector3 n = axis.normalized;
      if (n.sqrMagnitude < Mathf.Epsilon) return identity;
      double half = angle * Mathf.Deg2Rad * 0.5;
      float s = (float)Math.Sin(half);
      return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
    }

    public void ToAngleAxis(out float angle, out Vector3 axis) {
      Quaternion q = Normalize(this);
      float w = Mathf.Clamp(q.w, -1f, 1f);
      angle = 2f * (float)Math.Acos(w) * Mathf.Rad2Deg;
      float s = (float)Math.Sqrt(1f - w * w);
      axis = s < 0.0001f ? Vector3.right : new Vector3(q.x / s, q.y / s, q.z / s);
    }

    public static Quaternion Euler(float x, float y, float z) =>
      AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public Vector3 eulerAngles {
      get {
        // Rotation matrix R = Ry * Rx * Rz; read the angles back from it.
        float m02 = 2f * (x * z + w * y);
        float m12 = 2f * (y * z - w * x);
        float m22 = 1f - 2f * (x * x + y * y);
        float m10 = 2f * (x * y + w * z);
        float m11 = 1f - 2f * (x * x + z * z);
        float m00 = 1f - 2f * (y * y + z * z);
        float m20 = 2f * (x * z - w * y);
        float sx = Mathf.Clamp(-m12, -1f, 1f);
        float ex, ey, ez;
        if (Math.Abs(sx) < 0.9999f) {
          ex = (float)Math.Asin(sx);
          ey = (float)Math.Atan2(m02, m22);
          ez = (float)Math.Atan2(m10, m11);
        } else {
          ex = (float)(Math.PI * 0.5 * Math.Sign(sx));
          ey = (float)Math.Atan2(-m20, m00);
          ez = 0f;
        }
        return new Vector3(Wrap(ex * Mathf.Rad2Deg), Wrap(ey * Mathf.Rad2Deg), Wrap(ez * Mathf.Rad2Deg));
      }
      set { this = Euler(value); }
    }

    static float Wrap(float angle) {
      angle %= 360f;
      if (angle < 0f) angle += 360f;
      if (angle >= 360f) angle -= 360f;
      return angle + 0f;
    }

    public static Quaternion Inverse(Quaternion rotation) {
      float n = Dot(rotation, rotation);
      if (n < Mathf.Epsilon) return identity;
      return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
    }

    public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
      // A zero-length forward gives the identity rotation without any message here, whereas Unity
      // also logs that the look rotation viewing vector is zero.
      if (forward.sqrMagnitude < Mathf.Epsilon) return identity;
      Vector3 fz = forward.normalized;
      Vector3 rx = Vector3.Cross(upwards, fz);
      if (rx.sqrMagnitude < 1e-12f) return FromToRotation(Vector3.forward, fz);
      rx = rx.normalized;
      Vector3 uy = Vector3.Cross(fz, rx);
      return FromMatrix(rx.x, uy.x, fz.x, rx.y, uy.y, fz.y, rx.z, uy.z, fz.z);
    }

    public void SetLookRotation(Vector3 view) { this = LookRotation(view); }
    public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }

    internal static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22) {
      float trace = m00 + m11 + m22;
      Quaternion q;
      if (trace > 0f) {
        float s = (float)Math.Sqrt(trace + 1f) * 2f;
        q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
      } else if (m00 > m11 && m00 > m22) {
        float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
        q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
      } else if (m11 > m22) {
        float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
        q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
      } else {
        float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
        q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
      }
      return Normalize(q);
    }

    public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) {
      Vector3 a = fromDirection.normalized, b = toDirection.normalized;
      float dot = Vector3.Dot(a, b);
      if (dot < -0.999999f) {
        Vector3 axis = Vector3.Cross(Vector3.right, a);
        if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(Vector3.up, a);
        return AngleAxis(180f, axis);
      }
      Vector3 c = Vector3.Cross(a, b);
      return Normalize(new Quaternion(c.x, c.y, c.z, 1f + dot));
    }

    public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection) { this = FromToRotation(fromDirection, toDirection); }

    public static float Angle(Quaternion a, Quaternion b) {
      float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
      return dot > 1f - kEpsilon ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
    }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => SlerpUnclamped(a, b, Mathf.Clamp01(t));
    public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
      float dot = Dot(a, b);
      if (dot < 0f) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
      if (dot > 0.9995f) return LerpUnclamped(a, b, t);
      double theta = Math.Acos(dot);
      double sin = Math.Sin(theta);
      float wa = (float)(Math.Sin((1 - t) * theta) / sin);
      float wb = (float)(Math.Sin(t * theta) / sin);
      return Normalize(new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb));
    }

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
    public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t) {
      if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
      return Normalize(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
    }

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
      float angle = Angle(from, to);
      if (angle == 0f) return to;
      return SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
      a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
      a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
      a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      // v' = v + 2w (u x v) + 2 u x (u x v), u the vector part.
      float tx = 2f * (q.y * v.z - q.z * v.y);
      float ty = 2f * (q.z * v.x - q.x * v.z);
      float tz = 2f * (q.x * v.y - q.y * v.x);
      return new Vector3(
        v.x + q.w * tx + (q.y * tz - q.z * ty),
        v.y + q.w * ty + (q.z * tx - q.x * tz),
        v.z + q.w * tz + (q.x * ty - q.y * tx));
    }

    public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - kEpsilon;
    public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);

    public bool Equals(Quaternion other) => x == other.x && y == other.y && z == other.z && w == other.w;
    public override bool Equals(object other) => other is Quaternion q && Equals(q);
    public override int GetHashCode() => x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
    public override string ToString() => string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
  }
}
