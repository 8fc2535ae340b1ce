/*
 * Supplies lists of ground targets, each given by a position, an integer value and a Vector2 size.
 * Each subclass builds a fresh list on every call: one returns a 13-cell layout symmetric about x
 * = 0, the other a single large target with value 0.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class GroundTargetFactory
{
    /// <summary>
    /// Implementations return a new list per call, so a caller can change it without affecting
    /// later calls.
    /// </summary>
    public abstract List<GroundTargetParameters> GenerateTarget();
}

public class GroundTargetFactoryTargetHitPractice : GroundTargetFactory
{
    public override List<GroundTargetParameters> GenerateTarget()
    {
        // The side columns at x ±3.600625 with width 1.02875 and the middle width 6.1725 add up to
        // 8.23 across. The center cell is worth 40 and the four corner cells 200. A y of 0.001
        // lifts each target just above y = 0.
        return new List<GroundTargetParameters>()
        {
            new GroundTargetParameters(new Vector3(-3.600625f, 0.001f, 10.8095455f), 200, new Vector2(1.02875f, 2.1609092f)),
            new GroundTargetParameters(new Vector3(0f, 0.001f, 10.8095455f), 150, new Vector2(6.1725f, 2.1609092f)),
            new GroundTargetParameters(new Vector3(3.600625f, 0.001f, 10.8095455f), 200, new Vector2(1.02875f, 2.1609092f)),

            new GroundTargetParameters(new Vector3(-3.600625f, 0.001f, 5.9475f), 150, new Vector2(1.02875f, 7.563182f)),
            new GroundTargetParameters(new Vector3(-2.571875f, 0.001f, 5.407273f), 100, new Vector2(1.02875f, 4.3218184f)),
            new GroundTargetParameters(new Vector3(0f, 0.001f, 5.407273f), 40, new Vector2(4.115f, 4.3218184f)),
            new GroundTargetParameters(new Vector3(2.571875f, 0.001f, 5.407273f), 100, new Vector2(1.02875f, 4.3218184f)),
            new GroundTargetParameters(new Vector3(3.600625f, 0.001f, 5.9475f), 150, new Vector2(1.02875f, 7.563182f)),

            new GroundTargetParameters(new Vector3(-3.600625f, 0.001f, 1.0854546f), 200, new Vector2(1.02875f, 2.1609092f)),
            new GroundTargetParameters(new Vector3(0f, 0.001f, 2.7061365f), 100, new Vector2(6.1725f, 1.0804546f)),
            new GroundTargetParameters(new Vector3(0f, 0.001f, 1.0854546f), 150, new Vector2(6.1725f, 2.1609092f)),
            new GroundTargetParameters(new Vector3(3.600625f, 0.001f, 1.0854546f), 200, new Vector2(1.02875f, 2.1609092f)),

            new GroundTargetParameters(new Vector3(0f, 0.001f, 8.648637f), 100, new Vector2(6.1725f, 2.1609092f)),
        };
    }
}

public class GroundTargetFactoryStrongStrokePractice : GroundTargetFactory
{
    public override List<GroundTargetParameters> GenerateTarget()
    {
        // The z of 5.9425 is exactly half of the 11.885 size value.
        return new List<GroundTargetParameters>() { new GroundTargetParameters(new Vector3(0, 0.001f, 5.9425f), 0, new Vector2(8.23f, 11.885f)) };
    }
}
