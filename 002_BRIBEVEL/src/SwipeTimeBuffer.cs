/// <summary>
/// Keeps the buffering of SwipeBuffer but makes GetSpeed return the elapsed time from the first
/// point to the last instead of a speed. With fewer than two points it still returns 10000.
/// </summary>
public class SwipeTimeBuffer : SwipeBuffer {
    public override float GetSpeed() {
        if (_swipeRouteList.Count < 2) return 10000f;

        var first = _swipeRouteList[0];
        var last = _swipeRouteList[_swipeRouteList.Count - 1];
        return last.Time - first.Time;
    }
}
