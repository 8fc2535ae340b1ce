/*
 * Redraws several tennis trajectories every frame from one start transform, to test where strokes
 * meet the net. It draws the stroke along the transform's forward with net collision, the same
 * stroke without a net up to its first bounce, a planned stroke aimed at a ground target, and
 * planned strokes aimed at points along the net. Each trajectory is sampled into a LineRenderer,
 * and the end points of net-aimed strokes go to RandomPolarNetVisual. Start must run first,
 * because it sets the constants the other methods read.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Component to run the entire simulation of a stroke, but only tests net location calculations
/// </summary>
public partial class NetPositionTest : MonoBehaviour {
    [SerializeField] Transform ballInitialTransform;
    [SerializeField] float initialSpeed;
    [SerializeField] float scale;
    [SerializeField] Transform randomTargetTransform;
    [SerializeField] BallVisualParameters parameters;
    [SerializeField] TennisCourtProperties courtProperties;
    [SerializeField] CourtTerrainProperties terrainProperties;
    [SerializeField] RandomPolarNetVisual randomNetVisual;
    [SerializeField] LineRenderer lineRenderer;
    [SerializeField] LineRenderer clearLineRenderer;
    [SerializeField] LineRenderer leftLineRenderer;
    [SerializeField] LineRenderer centerLineRenderer;
    [SerializeField] LineRenderer rightLineRenderer;
    [SerializeField] LineRenderer randomLineRenderer;
    [SerializeField] List<LineRenderer> lineRenderers;

    [Header("Calculated Values")]
    [SerializeField] Transform leftTransform;
    [SerializeField] Transform centerTransform;
    [SerializeField] Transform rightTransform;

    void Start () {
        // Power 1, gravity -9.8 and a straight-down terminal velocity of 22.
        constants = new TrajectoryMath.WorldConstants(1, -9.8f, new Vector3(0, -22.0f, 0)); // Defaults for this class
    }

    void Update () {
        // Force random point to have 0 height
        randomTargetTransform.position = new Vector3(randomTargetTransform.position.x, 0, randomTargetTransform.position.z);

        // Trajectory with net
		float netHeight = courtProperties.GetNetHeight (ballInitialTransform.forward, ballInitialTransform.position);
		// The 0.034 passed to BallParameters is also added to the height of every net point aimed
		// at below.
		var collisionParams = new RealisticLetMath.LetCollisionParameters (0.010f, 0.300f);
		var ballParameters = new RealisticLetMath.BallParameters (0.034f);
		NewTennisBallTrajectory trajectory = new NewTennisBallTrajectory (
            netHeight,
            ballInitialTransform.position,
            initialSpeed * ballInitialTransform.forward,
            new Vector3 (0.7f, 0.9f, 0.7f),
            ballParameters,
            collisionParams,
            constants);

        // Clear Trajectory
        BallTrajectory clearTrajectory = new BallTrajectory(
            ballInitialTransform.position,
            initialSpeed * ballInitialTransform.forward,
            new Vector3(0.7f, 0.9f, 0.7f),
            constants);

        // Randomize values
        SetRandomNetValues(trajectory, clearTrajectory);

        // Trajectory with net
        DrawTrajectory(lineRenderer, trajectory, GetTrajectoryTicksToShow(trajectory));

        // Clear trajectory
        DrawTrajectory(clearLineRenderer, clearTrajectory, GetBounceTrajectoryTicksToShow(clearTrajectory));

        // Planner trajectory
        var planner = new TrajectoryPlanner(constants);
        bool willRebound;
        Vector3 targetVelocity = planner.CalculateInitialVelocityToReachTarget(
            new TrajectoryPlanner.InitialStateWithTarget(ballInitialTransform.position, randomTargetTransform.position, initialSpeed),
            false,
            out willRebound);
        // Net height is looked up along the planned velocity rather than the transform's forward,
        // since the planned stroke can head in another direction.
        NewTennisBallTrajectory planneredTrajectory = new NewTennisBallTrajectory(
            courtProperties.GetNetHeight(targetVelocity, ballInitialTransform.position),
            ballInitialTransform.position,
            targetVelocity,
            new Vector3(0.7f, 0.9f, 0.7f),
            ballParameters,
            collisionParams,
            constants);
        DrawTrajectory(
            randomLineRenderer,
            planneredTrajectory,
            GetTrajectoryTicksToShow(planneredTrajectory));

        // Frontal trajectory planner lines
        DrawNetLine(leftLineRenderer, courtProperties.GetNetDeucePoint() + new Vector3(0, 0.034f, 0));
        DrawNetLine(centerLineRenderer, courtProperties.GetNetCenterPoint() + new Vector3(0, 0.034f, 0));
        DrawNetLine(rightLineRenderer, courtProperties.GetNetAdPoint() + new Vector3(0, 0.034f, 0));

        // gl lines where does net strokes go
        var elements = new List<Vector3>();
        // Spreads the renderers evenly across the net, kept 3 units inside the deuce and ad
        // points; e.g. with 5 renderers the fractions are 0, 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < lineRenderers.Count; ++i) {
            float x = Mathf.Lerp(courtProperties.GetNetDeucePoint().x + 3, courtProperties.GetNetAdPoint().x - 3, (float) i / (lineRenderers.Count - 1));
            // z is 0, so aimed points lie in the plane z = 0, at the expanded net height for that
            // x plus 0.034.
            var netPosition = new Vector3(x, courtProperties.GetExpandedNetHeight(x) + 0.034f, 0);
            DrawNetLine(lineRenderers[i], netPosition);
            bool success;
            var target = GetTargetPositionForNetStrokeAtPoint(ballInitialTransform.position, netPosition, initialSpeed, constants, out success);
            // Only strokes for which the planner sets its out flag add a point to the net
            // projection.
            if (success) {
                elements.Add(target);
            }
        }

        // accumulate net points
        randomNetVisual.UpdateNetProjection(elements);
    }

    /// <summary>
    /// Places the three marker transforms at the end positions of strokes aimed at the deuce,
    /// centre and ad net points. It also centres the net visual on the first bounce of the net-free
    /// trajectory.
    /// </summary>
    void SetRandomNetValues(NewTennisBallTrajectory trajectory, BallTrajectory clearTrajectory) {
        Vector3 deucePoint = courtProperties.GetNetDeucePoint() + new Vector3(0, 0.034f, 0);
        Vector3 adPoint = courtProperties.GetNetAdPoint() + new Vector3(0, 0.034f, 0);
        Vector3 centerPoint = courtProperties.GetNetCenterPoint() + new Vector3(0, 0.034f, 0);
        bool success;
        // Unlike the rest of the class, these constants use the terrain's terminal velocity, so
        // the markers can differ from the lines drawn with the default constants.
        TrajectoryMath.WorldConstants margins = new TrajectoryMath.WorldConstants(1, -9.8f, terrainProperties.TerminalVelocity);

        var deuceStrokeStart = GetTargetPositionForNetStrokeAtPoint(ballInitialTransform.position, deucePoint, initialSpeed, margins, out success);
        var adStrokeStart = GetTargetPositionForNetStrokeAtPoint(ballInitialTransform.position, adPoint, initialSpeed, margins, out success);
        var centerStrokeStart = GetTargetPositionForNetStrokeAtPoint(ballInitialTransform.position, centerPoint, initialSpeed, margins, out success);

        leftTransform.position = deuceStrokeStart;
        centerTransform.position = centerStrokeStart;
        rightTransform.position = adStrokeStart;
        randomNetVisual.Scale = scale;
        randomNetVisual.transform.position = clearTrajectory.PositionAtTime(clearTrajectory.TimeTillNthBounce(1));
    }

    /// <summary>
    /// Samples PositionAtTime at steps of fixedDeltaTime times Power, the step IterativeTrajectory
    /// uses for its clock, so a drawn line matches where a played ball would be after each physics
    /// tick.
    /// </summary>
    void DrawTrajectory(LineRenderer lineRenderer, IBallTrajectory trajectory, int ticks) {
        float time = 0.0f;

        // Simulated trajectory
        Vector3[] positions = new Vector3[ticks];
        for (int i = 0; i < ticks; ++i) {
            positions[i] = trajectory.PositionAtTime(time);
            time += Time.fixedDeltaTime * constants.Power;
        }
        lineRenderer.positionCount = ticks;
        lineRenderer.SetPositions(positions);
    }

    /// <summary>
    /// Draws the net-free path of a stroke aimed at the net point, up to its first bounce, only
    /// when the planner reports a rebound; otherwise the renderer keeps what it last showed.
    /// </summary>
    void DrawNetLine(LineRenderer lineRenderer, Vector3 netPosition) {
        var planner = new TrajectoryPlanner(constants);
        bool willRebound;
        var clearTargetVelocity = planner.CalculateInitialVelocityToReachTarget(
             new TrajectoryPlanner.InitialStateWithTarget(ballInitialTransform.position, netPosition, initialSpeed),
             false,
             out willRebound);
        var clearTargetTrajectory = new BallTrajectory(
            ballInitialTransform.position,
            clearTargetVelocity,
            new Vector3(0.7f, 0.9f, 0.7f),
            constants);

        if (willRebound) {
            DrawTrajectory(lineRenderer, clearTargetTrajectory, GetBounceTrajectoryTicksToShow(clearTargetTrajectory));
        }
    }

    /// <summary>
    /// Converts the time to the second bounce into a sample count; e.g. 1.5 at a 0.02 step with
    /// Power 1 gives 75 ticks.
    /// </summary>
    int GetTrajectoryTicksToShow(IBallTrajectory trajectory) {
        return Mathf.RoundToInt(trajectory.TimeTillNthBounce(2) / Time.fixedDeltaTime / constants.Power);
    }

    int GetBounceTrajectoryTicksToShow(IBallTrajectory trajectory) {
        return Mathf.RoundToInt(trajectory.TimeTillNthBounce(1) / Time.fixedDeltaTime / constants.Power);
    }

    /// <summary>
    /// Solves for a launch velocity of the given speed through the net point, then asks the planner
    /// where a ball launched with that velocity ends up; success is the out flag from the first
    /// step.
    /// </summary>
    Vector3 GetTargetPositionForNetStrokeAtPoint(Vector3 initialPosition, Vector3 netPosition, float strokeSpeed, TrajectoryMath.WorldConstants constants, out bool success) {
        var planner = new TrajectoryPlanner(constants);
        var strokeVelocity = planner.CalculateInitialVelocityToReachTarget(
            new TrajectoryPlanner.InitialStateWithTarget(initialPosition, netPosition, strokeSpeed),
            false,
            out success);
        return planner.CalculateTargetPosition(
            new TrajectoryPlanner.InitialStateWithDirection(initialPosition, strokeVelocity));
    }
}
