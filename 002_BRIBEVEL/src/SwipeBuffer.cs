/*
 * Records one swipe as timestamped 2D points and derives speed, direction and endpoints from them.
 * AddPoint stores cumulative time, so each point's Time is the sum of all deltas passed so far.
 * Clear empties the list before the next swipe.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwipeBuffer {
    protected List<SwipeInputInfo> _swipeRouteList;

    public SwipeBuffer() {
        _swipeRouteList = new List<SwipeInputInfo>();
    }

    public void AddPoint(Vector2 position, float deltaTime) {
        float previousTime = _swipeRouteList.Count > 0 ? _swipeRouteList[_swipeRouteList.Count - 1].Time : 0f;
        _swipeRouteList.Add(new SwipeInputInfo(position, previousTime + deltaTime));
    }

    /// <summary>
    /// Average speed over the whole swipe: the straight-line distance from the first point to the
    /// last, divided by the elapsed time. For example, (0,0) to (30,40) over 0.5 s gives 50 / 0.5 =
    /// 100. With fewer than two points it returns 10000.
    /// </summary>
    public virtual float GetSpeed() {
        if (_swipeRouteList.Count < 2) return 10000f;

        var first = _swipeRouteList[0];
        var last = _swipeRouteList[_swipeRouteList.Count - 1];
        return GetSwipeLength(first, last) / (last.Time - first.Time);
    }

    public float GetInstantSpeed() {
        if (_swipeRouteList.Count < 2) return 10000f;

        var last = _swipeRouteList[_swipeRouteList.Count - 1];
        var start = _swipeRouteList[0];
        // Only the last 0.2 s counts: start becomes the last listed point older than the window.
        // For example, times 0.1, 0.25, 0.35 and 0.5 give windowStart 0.3, so start is the point
        // at 0.25.
        float windowStart = last.Time - 0.2f;
        foreach (var info in _swipeRouteList) {
            if (info.Time < windowStart) start = info;
        }
        return GetSwipeLength(start, last) / (last.Time - start.Time);
    }

    public Vector2 GetSwipeVector() {
        return GetLastPoint() - GetFirstPoint();
    }

    /// <summary>
    /// The list indexer throws on an empty buffer, and so do GetFirstPoint and GetSwipeVector.
    /// </summary>
    public Vector2 GetLastPoint() {
        return _swipeRouteList[_swipeRouteList.Count - 1].Position;
    }

    public Vector2 GetFirstPoint() {
        return _swipeRouteList[0].Position;
    }

    public void Clear() {
        _swipeRouteList.Clear();
    }

    protected float GetSwipeLength(SwipeInputInfo first, SwipeInputInfo last) {
        return (last.Position - first.Position).magnitude;
    }
}
