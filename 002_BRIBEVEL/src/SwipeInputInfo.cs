/*
 * One swipe sample: a screen position and its cumulative time in the swipe.
 */
using UnityEngine;

public class SwipeInputInfo {
    public float Time;
    public Vector2 Position;

    public SwipeInputInfo(Vector2 position, float time) {
        Position = position;
        Time = time;
    }
}
