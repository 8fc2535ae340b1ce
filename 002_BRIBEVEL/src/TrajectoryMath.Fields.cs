using UnityEngine;

public static partial class TrajectoryMath {
    public partial struct WorldConstants {
        public float Power;
        public float Gravity;
        public Vector3 TerminalVelocity;
    }

    /// <summary>
    /// The two orthonormal axes of the plane a shot flies in.
    /// </summary>
    public partial struct PlaneBasis {
        public Vector3 xAxis;
        public Vector3 yAxis;
    }
}
