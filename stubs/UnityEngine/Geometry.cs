// Stand-in for the Unity engine (UnityEngine): Rect, RectOffset, Bounds, Ray, Plane, computed for real.
using System;

namespace UnityEngine {
  [Serializable]
  public struct Rect : IEquatable<Rect> {
    float m_XMin;
    float m_YMin;
    float m_Width;
    float m_Height;

    public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }
    public Rect(Vector2 position, Vector2 size) { m_XMin = position.x; m_YMin = position.y; m_Width = size.x; m_Height = size.y; }
    public Rect(Rect source) { this = source; }

    public static Rect zero => new Rect(0f, 0f, 0f, 0f);

    public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);

    public void Set(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

    public float x { get => m_XMin; set => m_XMin = value; }
    public float y { get => m_YMin; set => m_YMin = value; }
    public float width { get => m_Width; set => m_Width = value; }
    public float height { get => m_Height; set => m_Height = value; }
    public Vector2 position { get => new Vector2(m_XMin, m_YMin); set { m_XMin = value.x; m_YMin = value.y; } }
    public Vector2 size { get => new Vector2(m_Width, m_Height); set { m_Width = value.x; m_Height = value.y; } }
    public Vector2 center {
      get => new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f);
      set { m_XMin = value.x - m_Width / 2f; m_YMin = value.y - m_Height / 2f; }
    }
    public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
    public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }
    public float xMin { get => m_XMin; set { float oldxmax = xMax; m_XMin = value; m_Width = oldxmax - m_XMin; } }
    public float yMin { get => m_YMin; set { float oldymax = yMax; m_YMin = value; m_Height = oldymax - m_YMin; } }
    public float xMax { get => m_Width + m_XMin; set => m_Width = value - m_XMin; }
    public float yMax { get => m_Height + m_YMin; set => m_Height = value - m_YMin; }

    public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
    public bool Contains(Vector3 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
    public bool Contains(Vector3 point, bool allowInverse) {
      if (!allowInverse) return Contains(point);
      bool xAxis = width < 0f && point.x <= xMin && point.x > xMax || width >= 0f && point.x >= xMin && point.x < xMax;
      bool yAxis = height < 0f && point.y <= yMin && point.y > yMax || height >= 0f && point.y >= yMin && point.y < yMax;
      return xAxis && yAxis;
    }

    static Rect OrderMinMax(Rect rect) {
      if (rect.xMin > rect.xMax) { float t = rect.xMin; rect.xMin = rect.xMax; rect.xMax = t; }
      if (rect.yMin > rect.yMax) { float t = rect.yMin; rect.yMin = rect.yMax; rect.yMax = t; }
      return rect;
    }

    public bool Overlaps(Rect other) => other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax;
    public bool Overlaps(Rect other, bool allowInverse) {
      Rect self = this;
      if (allowInverse) { self = OrderMinMax(self); other = OrderMinMax(other); }
      return self.Overlaps(other);
    }

    public static Vector2 NormalizedToPoint(Rect rectangle, Vector2 normalizedRectCoordinates) =>
      new Vector2(Mathf.Lerp(rectangle.x, rectangle.xMax, normalizedRectCoordinates.x), Mathf.Lerp(rectangle.y, rectangle.yMax, normalizedRectCoordinates.y));
    public static Vector2 PointToNormalized(Rect rectangle, Vector2 point) =>
      new Vector2(Mathf.InverseLerp(rectangle.x, rectangle.xMax, point.x), Mathf.InverseLerp(rectangle.y, rectangle.yMax, point.y));

    public static bool operator ==(Rect lhs, Rect rhs) => lhs.Equals(rhs);
    public static bool operator !=(Rect lhs, Rect rhs) => !lhs.Equals(rhs);
    /// <summary>
    /// Each value is compared with == here, so a Rect holding NaN is never equal to itself; Unity's
    /// Equals compares each value with float.Equals, which counts NaN as equal to NaN.
    /// </summary>
    public bool Equals(Rect other) => x == other.x && y == other.y && width == other.width && height == other.height;
    public override bool Equals(object other) => other is Rect r && Equals(r);
    public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
    public override string ToString() => string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
  }

  [Serializable]
  public class RectOffset {
    public RectOffset() { }
    public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    public int left { get; set; }
    public int right { get; set; }
    public int top { get; set; }
    public int bottom { get; set; }
    public int horizontal => left + right;
    public int vertical => top + bottom;
    public Rect Add(Rect rect) => new Rect(rect.x - left, rect.y - top, rect.width + left + right, rect.height + top + bottom);
    public Rect Remove(Rect rect) => new Rect(rect.x + left, rect.y + top, rect.width - left - right, rect.height - top - bottom);
    public override string ToString() => string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom);
  }

  [Serializable]
  public struct Bounds : IEquatable<Bounds> {
    Vector3 m_Center;
    Vector3 m_Extents;

    public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

    public Vector3 center { get => m_Center; set => m_Center = value; }
    public Vector3 size { get => m_Extents * 2f; set => m_Extents = value * 0.5f; }
    public Vector3 extents { get => m_Extents; set => m_Extents = value; }
    public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
    public Vector3 max { get => center + extents; set => SetMinMax(min, value); }

    public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
    public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
    public void Encapsulate(Bounds bounds) { Encapsulate(bounds.center - bounds.extents); Encapsulate(bounds.center + bounds.extents); }
    public void Expand(float amount) { amount *= 0.5f; extents += new Vector3(amount, amount, amount); }
    public void Expand(Vector3 amount) { extents += amount * 0.5f; }

    public bool Contains(Vector3 point) {
      Vector3 lo = min, hi = max;
      return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
    }

    public bool Intersects(Bounds bounds) =>
      min.x <= bounds.max.x && max.x >= bounds.min.x && min.y <= bounds.max.y && max.y >= bounds.min.y && min.z <= bounds.max.z && max.z >= bounds.min.z;

    public Vector3 ClosestPoint(Vector3 point) => Vector3.Max(min, Vector3.Min(max, point));

    public float SqrDistance(Vector3 point) => (ClosestPoint(point) - point).sqrMagnitude;

    public static bool operator ==(Bounds lhs, Bounds rhs) => lhs.center == rhs.center && lhs.extents == rhs.extents;
    public static bool operator !=(Bounds lhs, Bounds rhs) => !(lhs == rhs);
    public bool Equals(Bounds other) => center.Equals(other.center) && extents.Equals(other.extents);
    public override bool Equals(object other) => other is Bounds b && Equals(b);
    public override int GetHashCode() => center.GetHashCode() ^ (extents.GetHashCode() << 2);
    public override string ToString() => string.Format("Center: {0}, Extents: {1}", m_Center, m_Extents);
  }

  public struct Ray {
    Vector3 m_Origin;
    Vector3 m_Direction;

    public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

    public Vector3 origin { get => m_Origin; set => m_Origin = value; }
    public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
    public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
    public override string ToString() => string.Format("Origin: {0}, Dir: {1}", m_Origin, m_Direction);
  }

  public struct Plane {
    Vector3 m_Normal;
    float m_Distance;

    public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
    public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }
    public Plane(Vector3 a, Vector3 b, Vector3 c) { m_Normal = Vector3.Cross(b - a, c - a).normalized; m_Distance = -Vector3.Dot(m_Normal, a); }

    public Vector3 normal { get => m_Normal; set => m_Normal = value; }
    public float distance { get => m_Distance; set => m_Distance = value; }
    public Plane flipped => new Plane(-m_Normal, -m_Distance);

    public void SetNormalAndPosition(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
    public void Set3Points(Vector3 a, Vector3 b, Vector3 c) { this = new Plane(a, b, c); }
    public void Flip() { m_Normal = -m_Normal; m_Distance = -m_Distance; }
    public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;
    public bool GetSide(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance > 0f;
    public bool SameSide(Vector3 inPt0, Vector3 inPt1) {
      float d0 = GetDistanceToPoint(inPt0), d1 = GetDistanceToPoint(inPt1);
      return d0 > 0f && d1 > 0f || d0 <= 0f && d1 <= 0f;
    }
    public Vector3 ClosestPointOnPlane(Vector3 point) => point - m_Normal * (Vector3.Dot(m_Normal, point) + m_Distance);

    public bool Raycast(Ray ray, out float enter) {
      float vdot = Vector3.Dot(ray.direction, m_Normal);
      float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
      if (Mathf.Approximately(vdot, 0f)) {
        enter = 0f;
        return false;
      }
      enter = ndot / vdot;
      return enter > 0f;
    }

    public override string ToString() => string.Format("(normal:{0}, distance:{1:F1})", m_Normal, m_Distance);
  }
}
