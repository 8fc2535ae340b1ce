/*
 * Plays back one ball along an analytic trajectory. Create builds the trajectory from the start
 * state, net height, restitution and world constants, and resets the clock. FixedUpdate advances
 * that clock, and Update moves the transform to the matching position. Create must run before
 * Update, because Update reads the trajectory that Create builds.
 */
using UnityEngine;

public partial class IterativeTrajectory : MonoBehaviour {
	public float _debug_crossNetTime;
	public float _debug_timeTo1stBounce;
	public float _debug_timeTo2ndBounce;
	public float _debug_timeTo3rdBounce;
	public float _debug_timeTo4thBounce;
    public float _debug_v0_magnitude;

    public float _parametricTime;
	public float _netHeight;

	NewTennisBallTrajectory _trajectory;


	void FixedUpdate() {
		// Scaling by Power lets the same trajectory play faster or slower; e.g. Power 2 with a
		// 0.02 s step advances the clock by 0.04 per physics tick.
		_parametricTime += Time.fixedDeltaTime * _constants.Power;
	}

	void Update() {
		transform.position = _trajectory.PositionAtTime (_parametricTime);
		_debug_p = transform.position;
		_debug_v = _trajectory.VelocityAtTime (_parametricTime);

	}

	public void Create(Vector3 p0, Vector3 v0, float netHeight, Vector3 restitution, TrajectoryMath.WorldConstants constants) {
		_p0 = p0;
		_v0 = v0;
		_parametricTime = 0;
		_netHeight = netHeight;
		_restitution = restitution;
		_constants = constants;

		float ball_radius = 0.034f;
		var params_LET = new RealisticLetMath.LetCollisionParameters (0.010f, 0.300f);
		var ballPar = new RealisticLetMath.BallParameters (ball_radius);
		_trajectory = new NewTennisBallTrajectory (_netHeight, _p0, _v0, _restitution, ballPar, params_LET, _constants);

		transform.position = _trajectory.PositionAtTime (_parametricTime);

		// Debug
		var crossNet = new CrossNetFinder (_netHeight, ball_radius, _p0, _v0, _restitution, _constants);

		// These bounce times are in the same parametric units as _parametricTime.
		_debug_crossNetTime = crossNet.CrossNetTime ();
		_debug_timeTo1stBounce = _trajectory.TimeTillNthBounce (1);
		_debug_timeTo2ndBounce = _trajectory.TimeTillNthBounce (2);
		_debug_timeTo3rdBounce = _trajectory.TimeTillNthBounce (3);
		_debug_timeTo4thBounce = _trajectory.TimeTillNthBounce (4);
        _debug_v0_magnitude = _v0.magnitude;
	}

	public void DestroyNow() {
		Destroy (gameObject);
	}
}
