/*
 * Keeps public state vectors; WorldConstants is written with its TrajectoryMath prefix because
 * this file has no static import.
 */
using UnityEngine;

public partial class IterativeTrajectory {
	public Vector3 _debug_p;
	public Vector3 _debug_v;

	public Vector3 _p0;
	public Vector3 _v0;
	public Vector3 _restitution;
	public TrajectoryMath.WorldConstants _constants;
}
