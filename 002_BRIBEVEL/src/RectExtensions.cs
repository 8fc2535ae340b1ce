using UnityEngine;

public static class RectExtensions
{
    /// <summary>
    /// Distance from the point to the nearest point of the rectangle; 0 for a point inside.
    /// </summary>
    public static float Distance(this Rect rect, Vector2 point)
    {
        float dx = Mathf.Max(rect.xMin - point.x, 0f, point.x - rect.xMax);
        float dy = Mathf.Max(rect.yMin - point.y, 0f, point.y - rect.yMax);
        return Mathf.Sqrt(dx * dx + dy * dy);
    }
}
