/*
 * Joins two BallTrajectory paths at the moment the ball reaches the net. The first is the path as
 * launched; the second starts at the point reached at crossNetTime, with a let or reflected
 * velocity from RealisticLetMath. Times up to and including crossNetTime use the first path. Later
 * times are shifted so the second path starts at its own time 0.
 */
using UnityEngine;
using static TrajectoryMath;
public partial class NetHitBallTrajectory : IBallTrajectory {
    private readonly float _crossNetTime;

    private BallTrajectory _initialTrajectory;
    private BallTrajectory _afterHitTrajectory; 

    /// <summary>
    /// Chains to the private constructor first, because the after-hit start point is read from
    /// _initialTrajectory; only this constructor sets _afterHitTrajectory.
    /// </summary>
    public NetHitBallTrajectory(float crossNetTime, Vector3 initialPosition, Vector3 initialVelocity, Vector3 restitution, WorldConstants constants, RealisticLetMath letMath) : this(crossNetTime, initialPosition, initialVelocity, restitution, constants) {
        Vector3 afterHitVelocity;
        if (letMath.WillLet()) {
            afterHitVelocity = letMath.GetLetLaunchVelocity();
        } else {
            afterHitVelocity = letMath.GetReflectedBallLaunchVelocity();
        }

        _afterHitTrajectory = new BallTrajectory(_initialTrajectory.PositionAtTime(_crossNetTime), afterHitVelocity, _restitution, _constants);
    }

    private NetHitBallTrajectory(float crossNetTime, Vector3 initialPosition, Vector3 initialVelocity, Vector3 restitution, WorldConstants constants) {
        _crossNetTime = crossNetTime;
        _initialPosition = initialPosition;
        _initialVelocity = initialVelocity;
        _restitution = restitution;
        _constants = constants;
        _initialTrajectory = new BallTrajectory(_initialPosition, _initialVelocity, _restitution, _constants);
    }

    public Vector3 TerminalVelocity => _constants.TerminalVelocity;

    public Vector3 PositionAtTime(float time) {
        if (time > _crossNetTime) {
            return _afterHitTrajectory.PositionAtTime(time - _crossNetTime);
        }
        return _initialTrajectory.PositionAtTime(time);
    }

    public Vector3 VelocityAtTime(float time) {
        if (time > _crossNetTime) {
            return _afterHitTrajectory.VelocityAtTime(time - _crossNetTime);
        }
        return _initialTrajectory.VelocityAtTime(time);
    }

    public float TimeTillNthBounce(int n) {
        if (_initialTrajectory.TimeTillNthBounce(n) > _crossNetTime) {
            // Subtracts the landings made before the net. For example, with n = 2 and one landing
            // before a crossNetTime of 0.8, the result is 0.8 plus the time to the first landing
            // after the hit.
            var bounces = n - _initialTrajectory.BouncesTillTime(_crossNetTime);
            return _crossNetTime + _afterHitTrajectory.TimeTillNthBounce(bounces);

        } else {
            return _initialTrajectory.TimeTillNthBounce(n);
        }
    }

    public float TimeTillBallOutOfGame() {
        int bounces = 2;
        if (_initialVelocity.To2d().sqrMagnitude == 0) {
            bounces = 1;
        }

        return TimeTillNthBounce(bounces);
    }
}
