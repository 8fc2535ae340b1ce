using UnityEngine;

public partial class TrajectoryStudy {
	public Vector3 _p0;
	public Vector3 _restitution;
	public TrajectoryMath.WorldConstants _constants;

	/// <summary>
	/// Neither public nor marked serialized, so Unity does not save these copies.
	/// </summary>
	Vector3 _p0_cache;
	Vector3 _v0_cache;
	Vector3 _restitution_cache;
	TrajectoryMath.WorldConstants _constants_cache;
}
