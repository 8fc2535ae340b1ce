/*
 * Answers trajectory questions asked by ground position. A world point is projected onto the
 * trajectory's plane to get a principal x, measured from the start point or the first bounce, and
 * TrajectoryMath turns that x into an order, a time, a velocity or a height. Every such query
 * samples the plane at 0.1 past CrossNetTime, so x values from different methods share one axis.
 * Separate helpers give a throw's vertical launch velocity, its contact point and the velocity
 * after a bounce.
 */
using UnityEngine;

public static class BallTrajectoryUtil
{

    /// <summary>
    /// The result points straight up. Its size grows as strokeContactTime shrinks, through the
    /// deltaHeight/strokeContactTime term.
    /// </summary>
    public static Vector3 GetThrowInitialVelocity(float deltaHeight, float strokeContactTime, TrajectoryMath.WorldConstants constants)
    {
        return ((constants.K * deltaHeight + deltaHeight / strokeContactTime - constants.K * constants.TerminalVelocity.y * strokeContactTime) * Vector3.up);
    }



    /// <summary>
    /// Keeps the hands' x and z but sets height to 1.5 × character height; height 2 puts the hands
    /// at 1.5 and the contact point at 3.
    /// </summary>
    public static Vector3 GetThrowStrokeContactPoint(Vector3 characterPos, GameplayAttributesComponent attributes)
    {
        Vector3 throwExtent = BallPositionOnPlayerHands(characterPos, attributes);
        float reach = 1.5f * attributes.Height;
        throwExtent.y = reach;

        return throwExtent;
    }

    public static Vector3 BallPositionOnPlayerHands(Vector3 characterPos, GameplayAttributesComponent attributes)
    {
        var height = CharacterUtil.CharacterReachCenterHeight(attributes);
        // The ball sits 0.5 ahead of the character on z, at the reach-center height.
        return new Vector3(characterPos.x, height, characterPos.z + 0.5f);
    }



    /// <summary>
    /// Horizontal parts are scaled, and the vertical part is scaled and flipped: (2, -5, 4) with
    /// restitution (0.8, 0.6, 0.8) becomes (1.6, 3, 3.2).
    /// </summary>
    public static Vector3 GetBounceVelocity(Vector3 velocityJustBeforeLanding, Vector3 restitution)
    {
        var bounceVelocity = velocityJustBeforeLanding;
        bounceVelocity.x *= restitution.x;
        bounceVelocity.y *= -restitution.y;
        bounceVelocity.z *= restitution.z;
        return bounceVelocity;
    }


    /// <summary>
    /// Measures the query point's x from the chosen origin, which is the first bounce when
    /// after1stBounce is set and the start otherwise. It turns that x into a time using the
    /// origin's principal horizontal velocity, then samples the world velocity at origin time plus
    /// that time.
    /// </summary>
    public static Vector3 BallVelocityAtXZPosition(TrajectoryMath.WorldConstants constants, NewTennisBallTrajectory trajectory, Vector2 xzPlanePosition, bool after1stBounce)
    {
        TrajectoryMath.PlaneBasis trajectoryPlane = trajectory.Plane(trajectory.CrossNetTime() + 0.1f);
        Vector3 xzPlanePosition3d = xzPlanePosition.To3d();
        if (after1stBounce)
        {
            Vector3 bouncePoint = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1));
            float bouncePointX = TrajectoryMath.WorldToPrincipalPosition(xzPlanePosition3d, bouncePoint, trajectoryPlane).x;
            Vector2 velocityAtBounce = TrajectoryMath.WorldToPrincipalVelocity(trajectory.VelocityAtTime(trajectory.TimeTillNthBounce(1)), trajectoryPlane);

            float timeTillX = TrajectoryMath.TimeToReachXInPrincipalSpace(constants, velocityAtBounce.x, bouncePointX);

            return trajectory.VelocityAtTime(trajectory.TimeTillNthBounce(1) + timeTillX);
        }
        else
        {
            Vector3 startingPoint = trajectory.PositionAtTime(0);
            float startingPointX = TrajectoryMath.WorldToPrincipalPosition(xzPlanePosition3d, startingPoint, trajectoryPlane).x;
            Vector2 velocity = TrajectoryMath.WorldToPrincipalVelocity(trajectory.VelocityAtTime(0), trajectoryPlane);

            float timeTillX = TrajectoryMath.TimeToReachXInPrincipalSpace(constants, velocity.x, startingPointX);

            return trajectory.VelocityAtTime(timeTillX);
        }
    }

    /// <summary>
    /// Orders two points by principal x from the start point: 1 when p1 is further along, -1 when
    /// it is behind and 0 when equal. Only their To2d projections count.
    /// </summary>
    public static int ComparePointsIntoPrincipalSpace(Vector3 p1_2, Vector3 p2_w, NewTennisBallTrajectory trajectory)
    {
        TrajectoryMath.PlaneBasis trajectoryPlane = trajectory.Plane(trajectory.CrossNetTime() + 0.1f);
        Vector3 startingPoint = trajectory.PositionAtTime(0);
        float p1x = XZWorldPositionToXPrincipalSpace(trajectoryPlane, startingPoint, p1_2.To2d());
        float p2x = XZWorldPositionToXPrincipalSpace(trajectoryPlane, startingPoint, p2_w.To2d());

        if (p1x > p2x) return 1;
        if (p1x < p2x) return -1;

        return 0;
    }

    /// <summary>
    /// True only when the point is strictly past the first bounce; a point exactly at the bounce
    /// gives false. The next method does the same for the second bounce.
    /// </summary>
    public static bool XZPositionAfter1stBounce(NewTennisBallTrajectory trajectory, Vector2 xzPlanePosition)
    {
        TrajectoryMath.PlaneBasis trajectoryPlane = trajectory.Plane(trajectory.CrossNetTime() + 0.1f);
        Vector3 startingPoint = trajectory.PositionAtTime(0);
        float x = XZWorldPositionToXPrincipalSpace(trajectoryPlane, startingPoint, xzPlanePosition);

        Vector3 bouncePoint = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1));
        float bounceX = TrajectoryMath.WorldToPrincipalPosition(bouncePoint, startingPoint, trajectoryPlane).x;


        return (x > bounceX);
    }

    public static bool XZPositionAfter2ndBounce(NewTennisBallTrajectory trajectory, Vector2 xzPlanePosition)
    {
        TrajectoryMath.PlaneBasis trajectoryPlane = trajectory.Plane(trajectory.CrossNetTime() + 0.1f);
        Vector3 startingPoint = trajectory.PositionAtTime(0);
        float x = XZWorldPositionToXPrincipalSpace(trajectoryPlane, startingPoint, xzPlanePosition);

        Vector3 bouncePoint = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(2));
        float bounceX = TrajectoryMath.WorldToPrincipalPosition(bouncePoint, startingPoint, trajectoryPlane).x;


        return (x > bounceX);
    }



    /// <summary>
    /// Uses the same origin choice as BallVelocityAtXZPosition, but asks for the height at that x
    /// from the origin's principal velocity, then maps x and height back to world space from that
    /// origin.
    /// </summary>
    public static Vector3 GetBallPositionForXZPosition(TrajectoryMath.WorldConstants constants, NewTennisBallTrajectory trajectory, Vector2 xzPlanePosition, bool after1stBounce)
    {
        TrajectoryMath.PlaneBasis trajectoryPlane = trajectory.Plane(trajectory.CrossNetTime() + 0.1f);
        Vector3 xzPlanePosition3d = xzPlanePosition.To3d();

        if (after1stBounce)
        {
            Vector3 bouncePoint = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1));
            float bouncePointX = TrajectoryMath.WorldToPrincipalPosition(xzPlanePosition3d, bouncePoint, trajectoryPlane).x;
            Vector2 velocityAtBounce = TrajectoryMath.WorldToPrincipalVelocity(trajectory.VelocityAtTime(trajectory.TimeTillNthBounce(1)), trajectoryPlane);

            float heightOnTrajectory = TrajectoryMath.YPositionAtXPositionPrincipalSpace(constants, bouncePointX, velocityAtBounce.x, velocityAtBounce.y);

            return TrajectoryMath.PrincipalToWorldPosition(bouncePoint, bouncePointX, heightOnTrajectory, trajectoryPlane);
        }
        else
        {
            Vector3 startingPoint = trajectory.PositionAtTime(0);
            float startingPointX = TrajectoryMath.WorldToPrincipalPosition(xzPlanePosition3d, startingPoint, trajectoryPlane).x;
            Vector2 principalSpaceVelocity = TrajectoryMath.WorldToPrincipalVelocity(trajectory.VelocityAtTime(0), trajectoryPlane);

            float heightOnTrajectory = TrajectoryMath.YPositionAtXPositionPrincipalSpace(constants, startingPointX, principalSpaceVelocity.x, principalSpaceVelocity.y);

            return TrajectoryMath.PrincipalToWorldPosition(startingPoint, startingPointX, heightOnTrajectory, trajectoryPlane);
        }
    }

    /// <summary>
    /// Principal x of a ground point, with planeOrigin as zero.
    /// </summary>
    private static float XZWorldPositionToXPrincipalSpace(TrajectoryMath.PlaneBasis plane, Vector3 planeOrigin, Vector2 xzPlanePosition)
    {
        return TrajectoryMath.WorldToPrincipalPosition(xzPlanePosition.To3d(), planeOrigin, plane).x;
    }

}
