/*
 * Tunes one stroke in the editor and in play. Launch speed and angles, terminal velocity and the
 * start position define a NewTennisBallTrajectory. Create rebuilds it, and AnalyticalTestMode
 * samples it into the child LineRenderer up to the second bounce. OnValidate, or moving the
 * transform inside a fixed box, triggers that rebuild whenever an input changed. Pressing S
 * launches an IterativeTrajectory copy that flies the same stroke, after which the line is
 * redrawn.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class TrajectoryStudy : MonoBehaviour {
	public TennisCourtProperties _tennisCourtProperties;
	public float _radius = 0.034f;
    public float _debug_timeTo1stBounce;
    public float _debug_timeTo2ndBounce;
    public float _debug_timeTo3rdBounce;
    public float _debug_timeTo4thBounce;
    public float _debug_crossNetTime;

    public float _parametricTime;
	public float _v0_magnitude;
	public float _v0_pitch_angle;
	public float _v0_yaw_angle;
	public float _terminalVelocityAngle;
	public float _terminalVelocityMagnitude;

	public IterativeTrajectory _iterativeGameObject;

	/// <summary>
	/// Recomputed on every read from the launch direction and start point, so it follows any change
	/// to either.
	/// </summary>
	float _netHeight {
		get {
			return _tennisCourtProperties.GetNetHeight (_v0, _p0);
		}
	}

	/// <summary>
	/// With Unity's axes a negative pitch aims up; e.g. pitch -30, yaw 0 and magnitude 20 give
	/// about (0, 10, 17.3).
	/// </summary>
	Vector3 _v0 {
		get {
			return Quaternion.Euler (_v0_pitch_angle, _v0_yaw_angle, 0) * (_v0_magnitude * Vector3.forward);
		}
	}

	NewTennisBallTrajectory _trajectory;
	IterativeTrajectory _ongoingTrajectory;

	float _netHeight_cache;

	float _terminalVelocityAngle_cache;
	float _terminalVelocityMagnitude_cache;
	float _v0_magnitude_cache;
	float _v0_pitch_angle_cache;
	float _v0_yaw_angle_cache;

	public FlightStateComponent CreateFlighStateComponent() {
		// These collision values match the 0.010 and 0.300 used elsewhere, so this
		// trajectory reports the same let and net crossing.
		var params_LET = new RealisticLetMath.LetCollisionParameters (0.010f, 0.300f);
		var ballPar = new RealisticLetMath.BallParameters (_radius);
		// Needs Create to have run, since the start state is read from _trajectory rather than
		// from the inspector values.
		var trajectory = new NewTennisBallTrajectory (_netHeight, _trajectory.PositionAtTime(0), _trajectory.VelocityAtTime(0), _restitution, ballPar, params_LET, _constants);
		var component = new FlightStateComponent() {
			InitialPosition = _trajectory.PositionAtTime(0),
			InitialVelocity = _trajectory.VelocityAtTime(0),
			Restitution = _restitution,
			Constants = _constants,
			RadiusInFlight = _radius,
			NetHeight = _netHeight,
			Trajectory1 = trajectory,
			IsLet = trajectory.IsLet(),
			CrossNet = trajectory.CrossNet()
        };
		return component;
	}

	public GameEntity CreateBall(GameEntity entity) {
		entity.ReplaceBall (0, 0, _radius);

		var params_LET = new RealisticLetMath.LetCollisionParameters (0.010f, 0.300f);
		// The radius is read back from the entity's ball after ReplaceBall sets it.
		var ballPar = new RealisticLetMath.BallParameters (entity.ball.RadiusInFlight);
		var trajectory = new NewTennisBallTrajectory (_netHeight, _trajectory.PositionAtTime(0), _trajectory.VelocityAtTime(0), _restitution, ballPar, params_LET, _constants);
		entity.ReplaceFlightState (_trajectory.PositionAtTime (0), _trajectory.VelocityAtTime (0), _restitution, _constants, _radius, _netHeight, trajectory, trajectory.IsLet(), trajectory.CrossNet());

		return entity;
	}

	void Awake() {
		Create ();
		AnalyticalTestMode ();
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.S)) {
			SimulateVisualStroke ();
		}

		// Change positions, recalculate net position
		if (_p0 != transform.position) {
			// Bounds centred at (0, 1.5, 0) with size (30, 3, 50) accept x in -15..15, y in 0..3
			// and z in -25..25; a move outside them is ignored.
			if (new Bounds(Vector3.up * 1.5f, new Vector3(30, 3, 50)).Contains(transform.position)) {
                _p0 = transform.position;
                OnValidate();
			}
		}
	}

	public void SimulateVisualStroke() {
		Create ();
		AnalyticalTestMode ();
		StrokeThroughTrajectory ();
	}

	void Create() {
		GetComponentInChildren<LineRenderer> ().positionCount = 0;

		var params_LET = new RealisticLetMath.LetCollisionParameters (0.010f, 0.300f);
		var ballPar = new RealisticLetMath.BallParameters (_radius);
		_trajectory = new NewTennisBallTrajectory (_netHeight, _p0, _v0, _restitution, ballPar, params_LET, _constants);

		transform.position = _trajectory.PositionAtTime (0);

		// Debug
		var crossNet = new CrossNetFinder (_netHeight, _radius, _p0, _v0, _restitution, _constants);

		_debug_crossNetTime = crossNet.CrossNetTime ();
		_debug_timeTo1stBounce = _trajectory.TimeTillNthBounce (1);
		_debug_timeTo2ndBounce = _trajectory.TimeTillNthBounce (2);
		_debug_timeTo3rdBounce = _trajectory.TimeTillNthBounce (3);
		_debug_timeTo4thBounce = _trajectory.TimeTillNthBounce (4);
	}

	void AnalyticalTestMode() {
		_parametricTime = 0.0f;

		int ticks = GetTrajectoryTicksToShow ();

		Vector3[] positions = new Vector3[ticks];
		for (int i = 0; i < ticks; ++i) {
			positions[i] = _trajectory.PositionAtTime(_parametricTime);

			_parametricTime += Time.fixedDeltaTime * _constants.Power;
		}
		GetComponentInChildren<LineRenderer> ().positionCount = ticks;
		GetComponentInChildren<LineRenderer> ().SetPositions (positions);
	}

	void StrokeThroughTrajectory() {
		GetComponentInChildren<LineRenderer> ().positionCount = 0;

		if (_ongoingTrajectory) {
			Destroy (_ongoingTrajectory.gameObject);
			// Cancels the redraw scheduled by the previous stroke, which would otherwise redraw
			// the line while the new ball is still flying.
			CancelInvoke ("AnalyticalTestMode");
		}

		// No Power factor here: ticks is already T2/(step·Power), so ticks·step equals T2/Power
		// real seconds. That is when the child's clock, advancing step·Power per tick, reaches the
		// second bounce.
		float lastTime = GetTrajectoryTicksToShow () * Time.fixedDeltaTime;

		var gameObj = Instantiate (_iterativeGameObject.gameObject);
		_ongoingTrajectory = gameObj.GetComponent<IterativeTrajectory> ();
		_ongoingTrajectory.Create (_p0, _v0, _netHeight, _restitution, _constants);

		// Destroy Child at end
		_ongoingTrajectory.Invoke ("DestroyNow", lastTime);
		_ongoingTrajectory.gameObject.SetActive (true);

		// Reset line renderer
		Invoke ("AnalyticalTestMode", lastTime);
	}

	int GetTrajectoryTicksToShow() {
		int ticks = Mathf.RoundToInt (_trajectory.TimeTillNthBounce (2) / Time.fixedDeltaTime / _constants.Power);
		return ticks;
	}

	void OnValidate() {

		if (_terminalVelocityMagnitude <= 0) {
			_terminalVelocityMagnitude = 0.1f;
		}
		// Rotates a straight-down vector of the given magnitude about the z axis; e.g. 120° gives
		// a positive y, which the next check replaces with -0.1.
		_constants.TerminalVelocity = Quaternion.AngleAxis (_terminalVelocityAngle, Vector3.forward) * (-_terminalVelocityMagnitude * Vector3.up);
		if (_constants.TerminalVelocity.y >= 0) {
			_constants.TerminalVelocity.y = -0.1f;
		}

		if (_constants.Gravity >= 0) {
			_constants.Gravity = -0.1f;
		}

		// Rebuilds and redraws only when an input differs from the values stored at the end of the
		// previous call.
		if (_netHeight != _netHeight_cache || _p0 != _p0_cache || _restitution != _restitution_cache ||
		    _constants.Gravity != _constants_cache.Gravity ||
		    _constants.TerminalVelocity != _constants_cache.TerminalVelocity ||
		    _terminalVelocityAngle != _terminalVelocityAngle_cache ||
		    _terminalVelocityMagnitude != _terminalVelocityMagnitude_cache ||
		    _v0_magnitude != _v0_magnitude_cache || _v0_pitch_angle != _v0_pitch_angle_cache ||
		    _v0_yaw_angle != _v0_yaw_angle_cache) {
			Create ();
			AnalyticalTestMode ();
		}

		_netHeight_cache = _netHeight;
		_p0_cache = _p0;
		_v0_cache = _v0;
		_restitution_cache = _restitution;
		_constants_cache = _constants;
		_terminalVelocityAngle_cache = _terminalVelocityAngle;
		_terminalVelocityMagnitude_cache = _terminalVelocityMagnitude;
		_v0_magnitude_cache = _v0_magnitude;
		_v0_pitch_angle_cache = _v0_pitch_angle;
		_v0_yaw_angle_cache = _v0_yaw_angle;
	}
}
