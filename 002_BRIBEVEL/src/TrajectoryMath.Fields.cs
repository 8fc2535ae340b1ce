using UnityEngine;

public static partial class TrajectoryMath
{
    /// <summary>
    /// Power scales the playback of the flight, Gravity is the downward acceleration and
    /// TerminalVelocity the velocity the drag model tends to.
    /// </summary>
    public partial struct WorldConstants
    {
        public float Power;
        public float Gravity;
        public Vector3 TerminalVelocity;
    }

    /// <summary>
    /// The two world axes spanning the plane of a flight.
    /// </summary>
    public partial struct PlaneBasis
    {
        public Vector3 xAxis;
        public Vector3 yAxis;
    }
}
