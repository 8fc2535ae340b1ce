/*
 * Wraps a ball trajectory and decides at construction whether the ball clears the net. A
 * CrossNetFinder supplies the clear flag and the net-crossing time. Shots that clear the net, and
 * shots whose crossing time is infinite, use the plain BallTrajectory. Other shots consult
 * RealisticLetMath for a let flag and use a NetHitBallTrajectory built from the crossing time and
 * that math. Queries are delegated to the chosen trajectory, and TimeAtPosition bisects over time
 * to find when the ball reaches a target z.
 */
using UnityEngine;

/// <summary>
///  Models the trajectory of a powerful tennis ball
///  Gravity and drag from air are the primary forces acting on this ball
/// </summary>
public class NewTennisBallTrajectory : IBallTrajectory
{
    //values calculated at the start of the simulation since force applied can only happen once in the beginning
    protected readonly bool _isLet;
    //relative information
    protected readonly bool _clearsNet;
    protected readonly float _crossNetTime; //absolute time
    private readonly IBallTrajectory _ballTrajectory;

    public NewTennisBallTrajectory(float netHeight, Vector3 initialPosition, Vector3 initialVelocity, Vector3 restitution, RealisticLetMath.BallParameters ballParameters,
                                    RealisticLetMath.LetCollisionParameters collisionParameters, TrajectoryMath.WorldConstants constants)
    {
        CrossNetFinder crossNetFinder = new CrossNetFinder(netHeight, ballParameters.radius, initialPosition, initialVelocity, restitution, constants);
        _clearsNet = crossNetFinder.ClearsNet();
        _crossNetTime = crossNetFinder.CrossNetTime();
        BallTrajectory normalTrajectory = new BallTrajectory(initialPosition, initialVelocity, restitution, constants);
        if (_clearsNet)
        {
            _ballTrajectory = normalTrajectory;
            return;
        }
        // An infinite crossing time means the ball never reaches the net, so no net contact is
        // modelled.
        if (float.IsInfinity(_crossNetTime))
        {
            _ballTrajectory = normalTrajectory;
            return;
        }
        var letMath = new RealisticLetMath(netHeight, ballParameters, collisionParameters, normalTrajectory, _crossNetTime);
        // _isLet is only assigned here, so it stays false in both early-return branches above.
        _isLet = letMath.WillLet();

        //if there will be a let, once the ball hits the net, using the outgoing velocity, the ball begans following a new trajectory
        _ballTrajectory = new NetHitBallTrajectory(_crossNetTime, initialPosition, initialVelocity, restitution, constants, letMath);
    }

    public Vector3 TerminalVelocity
    {
        get { return _ballTrajectory.TerminalVelocity; }
    }

    public TrajectoryMath.PlaneBasis Plane(float time = 0.0f)
    {
        // The basis takes terminal velocity as the vertical reference and the velocity at the
        // given time as its in-plane direction; the default time 0 uses the launch velocity.
        return TrajectoryMath.SetBitangentOrthonormalAxis(_ballTrajectory.TerminalVelocity, _ballTrajectory.VelocityAtTime(time));
    }

    public bool ClearsNet()
    {
        return _clearsNet;
    }

    public float CrossNetTime()
    {
        return _crossNetTime;
    }

    public bool CrossedNetAtTime(float time)
    {
        // The comparison is strict, so exactly at _crossNetTime this returns false.
        return time > _crossNetTime;
    }

    public bool CrossNet()
    {
        // A let counts as crossing only when the first bounce has a z with the opposite sign to
        // the start z, i.e. it lands past z=0; a product of exactly 0 does not count.
        return _clearsNet || (_isLet && _ballTrajectory.PositionAtTime(_ballTrajectory.TimeTillNthBounce(1)).z * _ballTrajectory.PositionAtTime(0.0f).z < 0);
    }

    public bool IsLet()
    {
        return _isLet;
    }

    public float TimeTillNthBounce(int n)
    {
        return _ballTrajectory.TimeTillNthBounce(n);
    }

    public float TimeTillBallOutOfGame()
    {
        return _ballTrajectory.TimeTillBallOutOfGame();
    }

    public Vector3 PositionAtTime(float time)
    {
        return _ballTrajectory.PositionAtTime(time);
    }

    public Vector3 VelocityAtTime(float time)
    {
        return _ballTrajectory.VelocityAtTime(time);
    }

    /// <summary>
    /// Bisects between two times until z is within maxDiff of position.z, assuming z changes
    /// monotonically over that interval; after maxIterations it returns the last midpoint even if
    /// it has not converged.
    /// </summary>
    public float TimeAtPosition(Vector3 position, float initialX0, float initialX1, float maxDiff = 0.01f, int maxIterations = 100)
    {
        float middle, middleValue, initialValue;
        int iterations = 0;
        do
        {
            middle = (initialX0 + initialX1) / 2.0f;
            middleValue = PositionAtTime(middle).z;
            initialValue = PositionAtTime(initialX0).z;
            if (Mathf.Abs(middleValue - position.z) < maxDiff)
                return middle;

            iterations++;
            // If z fell from the start to the middle while still above the target, or rose while
            // still below it, the target comes later, so the lower bound moves up; e.g. start
            // z=-10, middle z=-2, target 0 is rising and below, so initialX0 becomes middle.
            if ((middleValue > position.z && middleValue - initialValue < 0) ||
                (middleValue < position.z && middleValue - initialValue > 0))
                initialX0 = middle;
            else
                initialX1 = middle;
        }
        while (iterations < maxIterations);
        return middle;
    }
}
