/*
 * Works out where a character would strike the ball, returning null when it can't. The ball must
 * be inside the reach volume, after which MathUtil intersects its planar path with the reach
 * circle. BallTrajectoryUtil then lifts the chosen ground point onto the trajectory, and
 * FindFixedSteppedStrokePoint refines it by ticking a new ball entity in separate contexts. The
 * result carries the stroke point and BallScoreCalculator's inputs, and extraTicks reports the
 * simulated ticks used.
 */
using Entitas;
using UnityEngine;

public class FreezeUtil
{
    /// <summary>
    /// Returns null when the ball is out of reach, no intersection is found, or the lifted point
    /// falls outside the volume. extraTicks is written only once the lifted point is inside.
    /// </summary>
    public static StrokeContactComponent SolveCharacterBallIntersection (float timeScaleFactor, GameEntity ballEntity, Vector3 playerPosition, GameplayAttributesComponent attributes, ref int extraTicks)
    {
        StrokeContactComponent strokeContact = null;

        float strokeReach = BallScoreCalculator.MaxReach(attributes);
        Vector3 reachCenter = CharacterUtil.CharacterReachCenter(playerPosition, attributes);

        NewTennisBallTrajectory trajectory = ballEntity.flightState.Trajectory();
        Vector3 ballPosition = trajectory.PositionAtTime(ballEntity.ball.ParametricTime);

        if (InsideSemiCapsule(strokeReach, ballPosition, reachCenter))
        {

            Vector2 position = (ballPosition - reachCenter).To2d();
            Vector2 velocity = trajectory.VelocityAtTime(ballEntity.ball.ParametricTime).To2d();

            int flipY = velocity.y < 0 ? -1 : 1;

            Vector2 endStrokePosition = strokeReach * Vector2.up;
            Vector2 xzProjectionPosition = Vector2.zero;
            Vector2 translation = Vector2.zero;

            if (MathUtil.GetIntersectionMedianPoint(flipY, position, velocity, strokeReach, ref xzProjectionPosition, ref endStrokePosition, ref translation))
            {
                Vector2 movedStartingPoint = reachCenter.To2d() + translation;
                // If the shifted reach center is already past the second bounce, the end point
                // becomes the midpoint of the projection point and the second bounce, both
                // relative to reach center.
                if (BallTrajectoryUtil.XZPositionAfter2ndBounce(trajectory, movedStartingPoint))
                {
                    endStrokePosition = 0.5f * (xzProjectionPosition + (trajectory.PositionAtTime(trajectory.TimeTillNthBounce(2)).To2d() - reachCenter.To2d()));
                }

                Vector2 xzPosition = reachCenter.To2d() + endStrokePosition;
                var constants = ballEntity.flightState.Constants;
                // True when xzPosition lies past the first bounce, which makes the lookup below
                // measure from the bounce rather than from the start.
                bool secondBounce = BallTrajectoryUtil.XZPositionAfter1stBounce(trajectory, xzPosition);
                Vector3 approximateStrokePoint = BallTrajectoryUtil.GetBallPositionForXZPosition(constants, trajectory, xzPosition, secondBounce);

                if (InsideSemiCapsule(strokeReach, approximateStrokePoint, reachCenter))
                {
                    // approximateStrokePoint : cheated time, IK and solve an intersection at a certain place in the plane of the trajectory.
                    // actual stroke point : we simulate every couple of ticks from last null ticks, using the ball movement system in a separate set of contexts
                    extraTicks = FindFixedSteppedStrokePoint(timeScaleFactor, approximateStrokePoint, ballEntity, ballEntity.flightState, ref approximateStrokePoint);
                    secondBounce = BallTrajectoryUtil.XZPositionAfter1stBounce(trajectory, approximateStrokePoint.To2d());

                    strokeContact = new StrokeContactComponent();
                    strokeContact.ScoreVariables = new BallScoreCalculator.ScoreVariables();
                    // Horizontal speed at the unrefined xzPosition, scaled by the flight's Power.
                    strokeContact.ScoreVariables.BallSpeedAtStrokePosition = ballEntity.flightState.Constants.Power * BallTrajectoryUtil.BallVelocityAtXZPosition(constants, trajectory, xzPosition, secondBounce).To2d().magnitude;
                    strokeContact.ScoreVariables.BallHeight = approximateStrokePoint.y;
                    // 3D distance from the reach center, the value CharacterUtil's distance bands
                    // divide by reach.
                    strokeContact.ScoreVariables.StrokeDistance = (approximateStrokePoint - reachCenter).magnitude;
                    strokeContact.StrokePoint = approximateStrokePoint;
                }
            }
        }

        return strokeContact;
    }

    /// <summary>
    /// Inside means the upper half-sphere of radius maxReach on the reach center, or a cylinder of
    /// that radius from ground up to the center's height. With radius 1.6 and center y 1.5, a ball
    /// at y 1 that is 1.5 away on To2d falls in the cylinder. Its z must share the center's sign,
    /// so z 0 never counts.
    /// </summary>
    private static bool InsideSemiCapsule(float maxReach, Vector3 ballPosition, Vector3 reachCenter)
    {
        Vector3 relativeBallPosition = ballPosition - reachCenter;

        bool insideSphereCapsule = (
            relativeBallPosition.sqrMagnitude <= maxReach * maxReach
        ) && (
            relativeBallPosition.y >= 0
        );

        bool insideCilinderCapsule = (
            0 <= ballPosition.y && ballPosition.y <= reachCenter.y
        ) && (
            relativeBallPosition.To2d().sqrMagnitude <= maxReach * maxReach
        );

        bool onTheRightSideOfTheCourt = ballPosition.z * reachCenter.z > 0;

        return (insideSphereCapsule || insideCilinderCapsule) && onTheRightSideOfTheCourt;
    }

    /// <summary>
    /// Returns 0 at once if the live ball is already at or past the approximate point. Otherwise it
    /// ticks a new entity up to 10 times, and on the first tick whose z span contains the target z
    /// it stores the pre-tick position and returns the count. With no crossing it returns 0 and
    /// leaves strokePosition unchanged.
    /// </summary>
    private static int FindFixedSteppedStrokePoint(float timeScaleFactor, Vector3 approximateStrokePoint, GameEntity ballEntity, FlightStateComponent flightState, ref Vector3 strokePosition)
    {
        int extraTicks = 0;

        if (BallTrajectoryUtil.ComparePointsIntoPrincipalSpace(ballEntity.flightState.Trajectory().PositionAtTime(ballEntity.ball.ParametricTime), approximateStrokePoint, flightState.Trajectory()) >= 0)
        {
            return extraTicks;
        }

        Contexts contexts = new TennisContexts(timeScaleFactor);
        GameEntity entity = contexts.game.CreateEntity();
        ballEntity.CopyTo(entity, false, new int[] { });
        entity.isClockable = true;
        Systems ballSystems = new Systems();
        ballSystems.Add(new BallParametricMovementSystem(contexts.game));

        // Advance time by 1 tick and see if we crossed the plane
        for (int i = 1; i <= 10; i++)
        {
            Vector3 previousPosition = entity.flightState.Trajectory().PositionAtTime(entity.ball.ParametricTime);
            ballSystems.Cleanup();
            ballSystems.Execute();

            Vector3 currentPosition = entity.flightState.Trajectory().PositionAtTime(entity.ball.ParametricTime);
            // A product ≤ 0 means the target z lies between the two positions: z 3, then 2.8,
            // against 2.9 gives 0.1 × -0.1 < 0.
            if ((previousPosition.z - approximateStrokePoint.z) * (currentPosition.z - approximateStrokePoint.z) <= 0)
            {
                strokePosition = previousPosition;
                extraTicks = i;
                break;
            }
        }

        ballSystems.ClearReactiveSystems();
        contexts.Reset();

        return extraTicks;
    }
}
