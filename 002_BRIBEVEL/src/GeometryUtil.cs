/*
 * 2D intersection helpers. The rectangle functions walk its edges left, top, right, bottom,
 * starting at min, and test each edge as a segment; circle crossings are counted or collected, and
 * collected ones are sorted by angle. The line functions share one determinant formula, with t
 * along the first pair and u along the second, and differ only in which parameter must lie in
 * 0..1.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class GeometryUtil
{
    public static int RectCircleIntersectionCount(Vector2 circleCenter, float radius, Rect inbounds)
    {
        int intersectionCount = 0;

        intersectionCount += SegmentCircleIntersectionCount(circleCenter, radius, inbounds.min, inbounds.min + inbounds.height * Vector2.up);
        intersectionCount += SegmentCircleIntersectionCount(circleCenter, radius, inbounds.min + inbounds.height * Vector2.up, inbounds.max);
        intersectionCount += SegmentCircleIntersectionCount(circleCenter, radius, inbounds.max, inbounds.max - inbounds.height * Vector2.up);
        intersectionCount += SegmentCircleIntersectionCount(circleCenter, radius, inbounds.max - inbounds.height * Vector2.up, inbounds.min);

        return intersectionCount;
    }

    public static List<Intersection> RectCircleIntersection(Vector2 circleCenter, float radius, Rect inbounds)
    {
        List<Intersection> intersectionPoints = new List<Intersection>();

        SegmentCircleIntersection(intersectionPoints, circleCenter, radius, inbounds.min, inbounds.min + inbounds.height * Vector2.up);
        SegmentCircleIntersection(intersectionPoints, circleCenter, radius, inbounds.min + inbounds.height * Vector2.up, inbounds.max);
        SegmentCircleIntersection(intersectionPoints, circleCenter, radius, inbounds.max, inbounds.max - inbounds.height * Vector2.up);
        SegmentCircleIntersection(intersectionPoints, circleCenter, radius, inbounds.max - inbounds.height * Vector2.up, inbounds.min);

        // Sorting runs after all four edges, so points come out in circle order rather than edge
        // order.
        SortCirclePoints(intersectionPoints);

        return intersectionPoints;
    }

    public struct Intersection
    {
        public Vector2 Point;
        public float Angle;
    }
    
    /// <summary>
    /// Collects where the segment from origin to pointOnCircle crosses each edge, in edge order. It
    /// uses the bounded test, so only hits within both the segment and the edge are kept.
    /// </summary>
    public static List<Vector2> RectLineIntersection(Rect inbounds, Vector2 pointOnCircle, Vector2 origin)
    {
        List<Vector2> intersectionPoints = new List<Vector2>();
        // Reused across tests; each hit is added by value before the next test can change it.
        Vector2 point = Vector2.zero;

        if (LineLineIntersection(ref point, origin, pointOnCircle, inbounds.min, inbounds.min + inbounds.height * Vector2.up))
        {
            intersectionPoints.Add(point);
        }
        if (LineLineIntersection(ref point, origin, pointOnCircle, inbounds.min + inbounds.height * Vector2.up, inbounds.max))
        {
            intersectionPoints.Add(point);
        }
        if (LineLineIntersection(ref point, origin, pointOnCircle, inbounds.max, inbounds.max - inbounds.height * Vector2.up))
        {
            intersectionPoints.Add(point);
        }
        if (LineLineIntersection(ref point, origin, pointOnCircle, inbounds.max - inbounds.height * Vector2.up, inbounds.min))
        {
            intersectionPoints.Add(point);
        }

        return intersectionPoints;
    }
    /// <summary>
    /// Bounded test: t places the hit on L1–L2 and u on L3–L4, and both must lie in 0..1. Parallel
    /// lines give a near-zero denominator, which returns false and leaves intersection untouched.
    /// For (0,0)–(2,2) against (0,2)–(2,0), the denominator is -8, t = u = 0.5 and the hit is
    /// (1,1).
    /// </summary>
    public static bool LineLineIntersection(ref Vector2 intersection, Vector2 L1, Vector2 L2, Vector2 L3, Vector2 L4)
    {
        bool segmentIntersect = false;
        float denominator = (L1.x - L2.x) * (L3.y - L4.y) - (L1.y - L2.y) * (L3.x - L4.x);

        if (!Mathf.Approximately(denominator, 0))
        {
            float t = ((L1.x - L3.x) * (L3.y - L4.y) - (L1.y - L3.y) * (L3.x - L4.x)) / denominator;
            float u = -((L1.x - L2.x) * (L1.y - L3.y) - (L1.y - L2.y) * (L1.x - L3.x)) / denominator;

            if (0 <= t && t <= 1 && 0 <= u && u <= 1)
            {
                intersection = L1 + t * (L2 - L1);
                segmentIntersect = true;
            }
        }

        return segmentIntersect;
    }
    /// <summary>
    /// The second line runs through point along direction with no bounds, so only t on L1–L2 is
    /// checked.
    /// </summary>
    public static bool InfiniteLineSegmentIntersection(ref Vector2 intersection, Vector2 L1, Vector2 L2, Vector2 point, Vector2 direction)
    {
        Vector2 L3 = point;
        Vector2 L4 = point + direction;
        bool segmentIntersect = false;
        float denominator = (L1.x - L2.x) * (L3.y - L4.y) - (L1.y - L2.y) * (L3.x - L4.x);
        if (!Mathf.Approximately(denominator, 0))
        {
            float t = ((L1.x - L3.x) * (L3.y - L4.y) - (L1.y - L3.y) * (L3.x - L4.x)) / denominator;
            float u = -((L1.x - L2.x) * (L1.y - L3.y) - (L1.y - L2.y) * (L1.x - L3.x)) / denominator;

            if (0 <= t && t <= 1)
            {
                intersection = L1 + t * (L2 - L1);
                segmentIntersect = true;
            }
        }

        return segmentIntersect;
    }

    /// <summary>
    /// Both lines are unbounded: any non-parallel pair intersects, and t may fall outside 0..1.
    /// </summary>
    public static bool InfinteLinesIntersection(ref Vector2 intersection, Vector2 L1, Vector2 L2, Vector2 L3, Vector2 L4)
    {
        bool segmentIntersect = false;
        float denominator = (L1.x - L2.x) * (L3.y - L4.y) - (L1.y - L2.y) * (L3.x - L4.x);

        if (!Mathf.Approximately(denominator, 0))
        {
            float t = ((L1.x - L3.x) * (L3.y - L4.y) - (L1.y - L3.y) * (L3.x - L4.x)) / denominator;
            float u = -((L1.x - L2.x) * (L1.y - L3.y) - (L1.y - L2.y) * (L1.x - L3.x)) / denominator;

            intersection = L1 + t * (L2 - L1);
            segmentIntersect = true;
        }

        return segmentIntersect;
    }

    /// <summary>
    /// Solves |(1-t)p1 + t·p2 - c|² = r² as A·t² + B·t + C = 0, where A = |p1-p2|², B is
    /// 2(p2-p1)·(p1-c) written out, and C = |p1-c|² - r². Each root with t in 0..1 is a crossing on
    /// the segment.
    /// </summary>
    private static int SegmentCircleIntersectionCount(Vector2 circleCenter, float radius, Vector2 segmentEndA, Vector2 segmentEndB)
    {
        int count = 0;
        var circleCenterA = circleCenter;
        var p1 = segmentEndA;
        var p2 = segmentEndB;

        float dx = p1.x - p2.x;
        float dy = p1.y - p2.y;
        float A = dx * dx + dy * dy;
        float B = (p1.x + p2.x + circleCenterA.x) * (p1.x + p2.x + circleCenterA.x) - (p2.x + circleCenterA.x) * (p2.x + circleCenterA.x) + (p1.y + p2.y + circleCenterA.y) * (p1.y + p2.y + circleCenterA.y) - (p2.y + circleCenterA.y) * (p2.y + circleCenterA.y) - 3 * (p1.x * p1.x + p1.y * p1.y) - 2 * (p2.x * circleCenterA.x + p2.y * circleCenterA.y);
        float C = (p1.x - circleCenterA.x) * (p1.x - circleCenterA.x) + (p1.y - circleCenterA.y) * (p1.y - circleCenterA.y) - radius * radius;
        float det = B * B - 4 * A * C;

        // A negative det means the line misses the circle.
        if (det >= 0)
        {
            float t;

            t = (float)((-B + Mathf.Sqrt(det)) / (2 * A));
            if (0 <= t && t <= 1)
            {
                count++;
            }

            t = (float)((-B - Mathf.Sqrt(det)) / (2 * A));
            if (0 <= t && t <= 1)
            {
                count++;
            }

            // At det 0 both roots are the same t and were counted twice, so one count is removed.
            if (det == 0 && count > 0)
            {
                count--;
            }
        }

        return count;
    }

    /// <summary>
    /// Same quadratic as the count version, adding each in-range root as a point with its angle
    /// about the circle center.
    /// </summary>
    private static void SegmentCircleIntersection(List<Intersection> intersections, Vector2 circleCenter, float radius, Vector2 segmentEndA, Vector2 segmentEndB)
    {
        var circleCenterA = circleCenter;
        var p1 = segmentEndA;
        var p2 = segmentEndB;
        // E(t) = (1 - t)p1 + tp2                       0 ≤ t ≤ 1
        // d2 = || (1 - t)p1 + tp2 - c1 || = r
        float A = (p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y);
        float B = (p1.x + p2.x + circleCenterA.x) * (p1.x + p2.x + circleCenterA.x) - (p2.x + circleCenterA.x) * (p2.x + circleCenterA.x) + (p1.y + p2.y + circleCenterA.y) * (p1.y + p2.y + circleCenterA.y) - (p2.y + circleCenterA.y) * (p2.y + circleCenterA.y) - 3 * (p1.x * p1.x + p1.y * p1.y) - 2 * (p2.x * circleCenterA.x + p2.y * circleCenterA.y);
        float C = (p1.x - circleCenterA.x) * (p1.x - circleCenterA.x) + (p1.y - circleCenterA.y) * (p1.y - circleCenterA.y) - radius * radius;
        float det = B * B - 4 * A * C;

        if (det >= 0)
        {
            float t;

            t = (float)((-B + Mathf.Sqrt(det)) / (2 * A));
            if (0 <= t && t <= 1)
            {
                var point = new Intersection();
                point.Point = (1 - t) * p1 + t * p2;
                var pointRelativeToCircleCenter = point.Point - circleCenter;
                point.Angle = GetAngle(pointRelativeToCircleCenter);
                intersections.Add(point);
            }

            t = (float)((-B - Mathf.Sqrt(det)) / (2 * A));
            if (0 <= t && t <= 1)
            {
                var point = new Intersection();
                point.Point = (1 - t) * p1 + t * p2;
                var pointRelativeToCircleCenter = point.Point - circleCenter;
                point.Angle = GetAngle(pointRelativeToCircleCenter);
                intersections.Add(point);
            }

            if (det == 0 && intersections.Count > 0)
            {
                intersections.RemoveAt(intersections.Count - 1);
            }
        }

    }

    private static void SortCirclePoints(List<Intersection> intersections)
    {
        intersections.Sort((a, b) => a.Angle.CompareTo(b.Angle));
    }

    /// <summary>
    /// atan2 gives -180..180 degrees; negatives get a full turn, so the result lies in 0..360. For
    /// example, (0,-1) gives -90, returned as 270.
    /// </summary>
    private static float GetAngle(Vector2 point)
    {
        float angle = Mathf.Atan2(point.y, point.x);

        if (angle < 0)
        {
            angle += Mathf.PI * 2;
        }

        return angle * Mathf.Rad2Deg;
    }
}
