/*
 * Ball flight inputs that are set once in the constructor, which this finder works from.
 */
using UnityEngine;
using static TrajectoryMath;

public partial class CrossNetFinder {
    private readonly Vector3 _initialPosition;
    private readonly Vector3 _initialVelocity;
    private readonly Vector3 _restitution;
    private readonly WorldConstants _constants;
}
