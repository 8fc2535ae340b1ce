/*
 * Wraps Unity's fixed-step and per-frame time deltas, read live from Time on each access.
 */
using UnityEngine;

public class FixedTimeClock
{
    public float FixedDeltaTime => Time.fixedDeltaTime;
    public float DeltaTime => Time.deltaTime;
}
