/*
 * Ball flight inputs that are set only in a constructor and can be read by subclasses.
 */
using UnityEngine;

public partial class BallTrajectory {
    protected readonly Vector3 _initialPosition;
    protected readonly Vector3 _initialVelocity;
    protected readonly Vector3 _restitution;
    protected readonly TrajectoryMath.WorldConstants _constants;
    protected readonly Vector3 _stopPosition;
}
