/*
 * Calibration view for time-warping a ball along one fixed trajectory, running in the editor when
 * preview is on and always in play mode. Each Update rebuilds the trajectory from the fixed
 * constants and the initialPosition and initialVelocity fields, then either advances time or keeps
 * the value set by hand. The real ball is placed at the unwarped time. The remote and local balls
 * are placed at times remapped by BallVisualParameters, the local one also shifted by latency.
 * Three markers pin the stroke, stroke+tolerance and stroke+tolerance+latency moments, and the
 * read-only fields mirror the warp factors for inspection.
 */
using UnityEngine;

[ExecuteInEditMode]
public partial class BallTimeWarpCalibration : MonoBehaviour
{
    /// <summary>
    /// Marker objects are all optional; Update only moves the ones that are assigned.
    /// </summary>
    [HideInInspector] [SerializeField] GameObject remoteBall;
    [SerializeField] [HideInInspector] GameObject localBall;
    [SerializeField] [HideInInspector] GameObject realBall;
    [HideInInspector] [SerializeField] GameObject strokeBall;
    [SerializeField] [HideInInspector] GameObject toleranceRemoteBall;
    [SerializeField] [HideInInspector] GameObject toleranceLocalBall;

    [Header("Test Controls")]
    [SerializeField] bool auto;
    [SerializeField] bool preview;
    [SerializeField] float time;

    [Header("Test Input Parameters")]
    [SerializeField] float strokeTime;
    [SerializeField] float tolerance;
    [SerializeField] float latency;
    [SerializeField] BallVisualParameters parameters;

    [Header("Time Limits")]
    [ReadOnly] [SerializeField] float toleranceTime;
    [ReadOnly] [SerializeField] float tolerancePlusLatencyTime;

    [Header("Warped Times for Remote Ball")]
    [SerializeField] [ReadOnly] float untilStrokeTimeFactor;
    [SerializeField] [ReadOnly] float afterStrokeTimeFactor;
    [SerializeField] [ReadOnly] float remoteTime;

    [Header("Warped Times for Local Ball (with Latency)")]
    [ReadOnly] [SerializeField] float localUntilStrokeTimeFactor;
    [ReadOnly] [SerializeField] float localAfterStrokeTimeFactor;
    [ReadOnly] [SerializeField] float localTime;

    void Start()
    {

    }

	void Update()
	{
        // ExecuteInEditMode makes Update run in the editor too, so preview gates the edit-mode
        // case while play mode always runs.
        if (preview || Application.isPlaying)
        {
            if (auto) {
                time += Time.deltaTime;
            }

            // Example: strokeTime 0.5, tolerance 0.2 and latency 0.1 give toleranceTime 0.7 and
            // tolerancePlusLatencyTime 0.8, the same moments the tolerance markers use below.
            toleranceTime = strokeTime + tolerance;
            tolerancePlusLatencyTime = (strokeTime + tolerance + latency);

            var constants = new TrajectoryMath.WorldConstants(1f, -9.8f, new Vector3(0, -22f, 0));
            var letCollisionParameters = new RealisticLetMath.LetCollisionParameters(0.01f, 0.30f);
            var ballParameters = new RealisticLetMath.BallParameters(0.034f);
            var initialSpin = new Vector3(0.7f, 0.8f, 0.7f);

            // The first argument, which the other tests fill from the court's GetNetHeight, is
            // fixed at 0.9 here.
            var trajectory = new NewTennisBallTrajectory(
                0.9f, 
                initialPosition,
                initialVelocity,
                initialSpin,
                ballParameters,
                letCollisionParameters,
                constants);

            if (realBall)
            {
                realBall.transform.position = GetRealBallPosition(trajectory, time);
            }

            if (remoteBall)
            {
                remoteBall.transform.position = GetWarpedRemoteBallPosition(trajectory, time);
            }

            if (localBall)
            {
                localBall.transform.position = GetWarpedLocalBallPosition(trajectory, time);
            }

            // These three markers sit at fixed trajectory times, so they stay put while time
            // changes and give reference points for the warped balls.
            if (strokeBall) {
                strokeBall.transform.position = trajectory.PositionAtTime(strokeTime);
            }

            if (toleranceRemoteBall) {
                toleranceRemoteBall.transform.position = trajectory.PositionAtTime(strokeTime + tolerance);
            }

            if (toleranceLocalBall) {
                toleranceLocalBall.transform.position = trajectory.PositionAtTime(strokeTime + tolerance + latency);
            }

            untilStrokeTimeFactor = parameters.TranslatedBallVisualTimeUntilStrokeContact(time, strokeTime);
            // The clamp keeps elapsed time after the stroke non-negative: with time 0.3 and
            // strokeTime 0.5 it passes 0, not -0.2.
            afterStrokeTimeFactor = parameters.TranslatedBallVisualTimeAfterStroke(Mathf.Max(time - strokeTime, 0f), tolerance);
            remoteTime = parameters.TranslatedBallParametricVisualTime(time, strokeTime, tolerance);

            localUntilStrokeTimeFactor = parameters.TranslatedBallVisualTimeUntilStrokeContactWithLatency(time, strokeTime);
            // The local factor also subtracts latency: with time 0.7, strokeTime 0.5 and latency
            // 0.1 it passes 0.1.
            localAfterStrokeTimeFactor = parameters.TranslatedBallVisualTimeAfterStrokeWithLatency(Mathf.Max(time - strokeTime - latency, 0f), tolerance);
            localTime = parameters.TranslatedBallParametricVisualTimeWithLatency(time, strokeTime, tolerance, latency);
        }
	}

    Vector3 GetRealBallPosition(NewTennisBallTrajectory trajectory, float time) {
        return trajectory.PositionAtTime(time);
    }

    /// <summary>
    /// Maps wall time to a parametric trajectory time and samples the trajectory there, so the
    /// result matches remoteTime from Update.
    /// </summary>
    Vector3 GetWarpedRemoteBallPosition(NewTennisBallTrajectory trajectory, float time)
    {
        float parametricTime = parameters.TranslatedBallParametricVisualTime(time, strokeTime, tolerance);
        return trajectory.PositionAtTime(parametricTime);
    }

    /// <summary>
    /// Same as the remote mapping but through the latency variant, matching localTime from Update.
    /// </summary>
    Vector3 GetWarpedLocalBallPosition(NewTennisBallTrajectory trajectory, float time) {
        float parametricTimeLocal = parameters.TranslatedBallParametricVisualTimeWithLatency(time, strokeTime, tolerance, latency);
        return trajectory.PositionAtTime(parametricTimeLocal);
    }
}
