/*
 * Records one sampled point of a trajectory: a position and the time at which it is reached.
 */
using UnityEngine;

public partial class TrajectoryStep
{
    public float Time;
    public TrajectoryStep(Vector3 position, float time)
    {
        Position = position;
        Time = time;
    }
}
