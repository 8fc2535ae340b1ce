/*
 * Holds five protected inputs for trajectory math; the static import lets WorldConstants and
 * PlaneBasis be named without a prefix.
 */
using UnityEngine;
using static TrajectoryMath;

public partial class HindawiTrajectory
{
    protected Vector3 _initialPosition_w;
    protected Vector3 _initialVelocity_w;
    protected Vector3 _targetPosition_w;
    protected WorldConstants _constants;
    protected PlaneBasis _plane;
}
