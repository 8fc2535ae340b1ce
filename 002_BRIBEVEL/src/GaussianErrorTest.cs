/*
 * Sandbox for shot error around a target. Each frame it solves a launch velocity from
 * initialPosition to targetPosition within timeToLand and builds a trajectory with a fixed spin.
 * It draws that trajectory up to the second bounce and sizes a net visual to the score-based error
 * radius. It also records the first-bounce ball ellipse into a ring of BallShade instances. The
 * ring grows to bufferSize and then recycles its oldest entry, so the last bufferSize landings
 * stay visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public partial class GaussianErrorTest : MonoBehaviour
{
    [SerializeField] float timeToLand;
    [SerializeField] float ballScore;
    [SerializeField] GameplayParameters configParameters;

    [SerializeField] TennisCourtDraw fieldDraw;
    /// <summary>
    /// Maximum number of BallShade instances; also used as the queue's initial capacity in Awake,
    /// where a negative value makes the Queue constructor throw.
    /// </summary>
    [SerializeField] int bufferSize;
    [SerializeField] RandomPolarNetVisual randomNetVisual;
    [SerializeField] LineRenderer lineRenderer;
    [SerializeField] BallShade shadePrefab;
    /// <summary>
    /// Holds shades oldest first; the front one is the next to be reused once the ring is full.
    /// </summary>
    Queue<BallShade> shades;
    PolarStrokeRandomIntersectionStrategy _randomStrategy;

    void Awake()
    {
        shades = new Queue<BallShade>(bufferSize);
        _randomStrategy = new PolarStrokeRandomIntersectionStrategy(configParameters);
    }

    void Update()
    {
        var ballFriction = 0.7f;
        // Spin uses the friction value on x and z with 0.8 on y.
        var ballSpin = new Vector3(ballFriction, 0.8f, ballFriction);

        var constants = new TrajectoryMath.WorldConstants(1f, -9.8f, new Vector3(0, -22f, 0));
        var letCollisionParameters = new RealisticLetMath.LetCollisionParameters(0.01f, 0.30f);
        var ballParameters = new RealisticLetMath.BallParameters(0.034f);

        _randomStrategy.RandomInitialVelocityUniform(constants, ballScore, initialPosition, targetPosition, timeToLand, fieldDraw.Field.GetRallyInboundsRect(HalfCourtSide.Negative));
        // Net height is taken along the line from the start to the target.
        var netHeight = fieldDraw.Field.GetNetHeight(targetPosition - initialPosition, initialPosition);
        // Velocity solved so the ball goes from initialPosition to targetPosition in timeToLand
        // under these constants.
        var randomInitialVelocity = TrajectoryMath.GetWorldSpaceInitialVelocity(constants, initialPosition, targetPosition, timeToLand);

        var trajectory = new NewTennisBallTrajectory(
            netHeight,
            initialPosition, randomInitialVelocity, ballSpin, ballParameters, letCollisionParameters, constants);

        DrawTrajectory(lineRenderer, trajectory, GetTrajectoryTicksToShow(trajectory, constants), constants);

        // Radius comes from the score; Scale takes a diameter, so a radius of 0.5 gives Scale 1.
        var radius = configParameters.RadialErrorWithScoreTerm(ballScore);
        randomNetVisual.Scale = radius * 2;
        randomNetVisual.transform.position = targetPosition;
        randomNetVisual.Visible = true;
        randomNetVisual.TargetPositionVisible = false;

        BallShade shade;
        // With bufferSize 3, the first three frames each create a shade, and the fourth frame
        // reuses the first one. Count therefore never passes bufferSize. bufferSize must be at
        // least 1: at 0 the else branch calls Dequeue on an empty queue, which throws
        // InvalidOperationException.
        if (shades.Count < bufferSize)
        {
            shade = Instantiate(shadePrefab);
            shades.Enqueue(shade);
            shade.Show(GetBallEllipse(trajectory));
        }
        else
        {
            var last = shades.Dequeue();
            last.Show(GetBallEllipse(trajectory));
            shades.Enqueue(last);
        }
    }
    
    /// <summary>
    /// Asks a TrajectoryPlanner for the target implied by a start position and velocity.
    /// </summary>
    Vector3 GetTargetPositionForStroke(Vector3 initialPosition, Vector3 initialVelocity, TrajectoryMath.WorldConstants constants) {
        var planner = new TrajectoryPlanner(constants);
        return planner.CalculateTargetPosition(new TrajectoryPlanner.InitialStateWithDirection(initialPosition, initialVelocity));
    }

    /// <summary>
    /// Builds the landing footprint at the first bounce from the bounce point and the normalized
    /// direction of travel there, both reduced with To2d. Radius and line thickness are fixed at
    /// 0.08 and 0.12.
    /// </summary>
    OfficialReview.BallEllipse GetBallEllipse(NewTennisBallTrajectory trajectory) {
        var firstBounceTime = trajectory.TimeTillNthBounce(1);
        var position = trajectory.PositionAtTime(firstBounceTime).To2d();
        var direction = trajectory.VelocityAtTime(firstBounceTime).To2d().normalized;
        const float ballRadius = 0.080f;
        const float courtMarkingsThickness = 0.120f;

        return new OfficialReview.BallEllipse(direction, position, ballRadius, courtMarkingsThickness);
    }

    void DrawTrajectory(LineRenderer lineRenderer, IBallTrajectory trajectory, int ticks, TrajectoryMath.WorldConstants constants)
    {
        // Two points per fixed tick, each step fixedDeltaTime / 2 * Power; with fixedDeltaTime
        // 0.02 and Power 1 the step is 0.01.
        const int SAMPLES_PER_TICK = 2;
        var t = 0f;
        var points = new Vector3[ticks * SAMPLES_PER_TICK];
        for (var i = 0; i < ticks * SAMPLES_PER_TICK; i++)
        {
            points[i] = trajectory.PositionAtTime(t);
            t += Time.fixedDeltaTime / SAMPLES_PER_TICK * constants.Power;
        }

        lineRenderer.positionCount = ticks * SAMPLES_PER_TICK;
        lineRenderer.SetPositions(points);
    }

    /// <summary>
    /// Ticks until the second bounce, rounded: a 1.5 s bounce time with fixedDeltaTime 0.02 and
    /// Power 1 gives 75 ticks, so DrawTrajectory draws 150 points.
    /// </summary>
    int GetTrajectoryTicksToShow(IBallTrajectory trajectory, TrajectoryMath.WorldConstants constants) {
        return Mathf.RoundToInt(trajectory.TimeTillNthBounce(2) / Time.fixedDeltaTime / constants.Power);
    }
}
