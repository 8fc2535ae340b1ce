/*
 * Finds when a shot crosses the net plane, which the code takes to be z = 0, and whether the ball
 * passes high enough. CrossNetTime walks the bounce chain to the segment whose start and landing
 * lie on opposite sides of that plane. ClearsNet then rebuilds the path as a BallTrajectory and
 * tests the height at that crossing.
 */
using UnityEngine;
using UnityEngine.Rendering;
using static TrajectoryMath;

public partial class CrossNetFinder
{
    private readonly float _netHeight;
    private readonly float _ballRadius;

    public CrossNetFinder(float netHeight, float ballRadius, Vector3 initialPosition, Vector3 initialVelocity, Vector3 restitution, WorldConstants constants)
    {
        _netHeight = netHeight;
        _ballRadius = ballRadius;
        _initialPosition = initialPosition;
        _initialVelocity = initialVelocity;
        _restitution = restitution;
        _constants = constants;
    }

    public bool ClearsNet()
    {
        float crossTime = CrossNetTime();
        if (float.IsInfinity(crossTime)) {
            return false;
        }

        // The ball's centre must pass over the net top by one radius.
        float totalHeight = _netHeight + _ballRadius;
        var positions = new BallTrajectory(_initialPosition, _initialVelocity, _restitution, _constants);
        int bounces = positions.BouncesTillTime(crossTime);

        // Launch time of the crossing segment, so the height test runs from that launch state over
        // the remaining crossTime - dtime.
        var dtime = positions.TimeTillNthBounce(bounces);
        return ShotClearsNetWorldSpace(_constants, positions.PositionAtTime(dtime), crossTime - dtime, totalHeight, positions.VelocityAtTime(dtime).y);
    }

    public float CrossNetTime()
    {
        // There is no crossing when the To2d speed is below about 0.32 (0.1 squared). There is
        // also none when z position and z velocity share a sign, because the ball is then moving
        // away from the plane.
        if (_initialVelocity.To2d().sqrMagnitude < 0.1f || _initialVelocity.z * _initialPosition.z > 0) {
            return Mathf.Infinity;
        }

        return FindCrossNetTime();
    }

    private float FindCrossNetTime()
    {
        float cumTime = 0f;
        Vector3 iPos = _initialPosition;
        Vector3 iVel = _initialVelocity;
        HindawiTrajectory shotData = new HindawiTrajectory(iPos, iVel, _constants);

        Vector3 tPos = shotData.TargetPosition;
        cumTime += shotData.TimeToLand;
        var attempts = 0;
        var maxAttempts = 8;
        // Follows at most eight bounces. A segment that starts or lands exactly at z = 0 makes the
        // product zero, which ends the walk with no crossing found.
        while (attempts < maxAttempts && iPos.z * tPos.z > 0) {
            iPos = shotData.TargetPosition;
            iVel = BallTrajectoryUtil.GetBounceVelocity(shotData.VelocityJustBeforeLanding, _restitution);
            shotData = new HindawiTrajectory(iPos, iVel, _constants);
            tPos = shotData.TargetPosition;
            cumTime += shotData.TimeToLand;
            attempts++;
        }

        //negative test || out of trajectory shot bounds
        if (attempts <= maxAttempts && iPos.z * tPos.z < 0)
        {
            // Steps back to the crossing segment's launch time, then adds the time within that
            // segment to reach the net.
            cumTime -= shotData.TimeToLand;
            return cumTime + NetCrossTime(iPos, iVel, _constants);
        } 

        return Mathf.Infinity; //never crosses net
    }
}
