using UnityEngine;

public partial class IterativeTrajectory : MonoBehaviour {
	public Vector3 _debug_p;
	public Vector3 _debug_v;

	Vector3 _p0;
	Vector3 _v0;
	Vector3 _restitution;
	TrajectoryMath.WorldConstants _constants;
}
