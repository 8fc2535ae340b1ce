/*
 * Decides whether a ball touches the top of the net and computes its velocity after the contact.
 * The constructor sphere-casts against the NetCollider layer, stepping back in time from the
 * crossing time, and stores the hit. WillLet checks that the ball centre at the crossing time is
 * above the net height but within one radius of it. OutgoingVelocity adds a restitution-scaled
 * normal impulse and a tangential friction impulse to the incoming velocity, and both public
 * velocity getters return that same result.
 */
using UnityEngine;

/// <summary>
/// Calculates if a ball trajectory will net in real life, calculates how the ball would be reflected once it hits the net
/// </summary>
public class RealisticLetMath
{
    /// <summary>
    /// Parameters that configure how collisions with the net work
    /// </summary>
    public struct LetCollisionParameters
    {
        public float restitution; //Restitution configures the type of elastic collision, goes from perfectly inelastic (0) or no bounce at all, to perfectly elastic (1)
        public float friction;

        public LetCollisionParameters(float restitution, float friction)
        {
            this.restitution = restitution;
            this.friction = friction;
        }
    }
    /// <summary>
    /// Parameters that configure the tennis ball
    /// </summary>
    public struct BallParameters
    {
        public float radius;

        public BallParameters(float radius)
        {
            this.radius = radius;
        }
    }

    //for use calculating net collision
    private readonly float _netHeight;
    private readonly LetCollisionParameters _collisionParameters;
    private readonly BallParameters _ballParameters;

    private readonly BallTrajectory _trajectory;
    private readonly float _crossNetTime;
    /// <summary>
    /// GetCollision returns this stored hit, while OutgoingVelocity runs the search again instead
    /// of reading it.
    /// </summary>
    private readonly RaycastHit _hit;

    public RealisticLetMath(float netHeight, BallParameters ballParameters, LetCollisionParameters collisionParameters, BallTrajectory trajectory, float crossNetTime)
    {
        _netHeight = netHeight;
        _collisionParameters = collisionParameters;
        _ballParameters = ballParameters;
        _trajectory = trajectory;
        _crossNetTime = crossNetTime;
        _hit = FindCollision();
    }

    public Vector3 GetReflectedBallLaunchVelocity()
    {
        return OutgoingVelocity();
    }

    public Vector3 GetLetLaunchVelocity()
    {
        return OutgoingVelocity();
    }

    public RaycastHit GetCollision()
    {
        return _hit;
    }

    public bool WillLet()
    {
        // With netHeight 0.9 and radius 0.033, a centre at y 0.92 passes (0.887 < 0.9 and 0.92 >
        // 0.9); a centre at y 0.95 fails because the ball's bottom clears the net.
        return _trajectory.PositionAtTime(_crossNetTime).y - _ballParameters.radius < _netHeight && _trajectory.PositionAtTime(_crossNetTime).y > _netHeight;
    }

    private Vector3 OutgoingVelocity()
    {
        Vector3 originalBallVelocity = _trajectory.VelocityAtTime(_crossNetTime);
        RaycastHit hit = FindCollision();

        Vector3 impulse = ReactiveImpulse(originalBallVelocity, hit.normal);
        Vector3 frictionImpulse = ReactiveFrictionImpulse(originalBallVelocity, Tangent(originalBallVelocity, hit.normal));

        Vector3 reactiveVelocity = ReactiveVelocity(impulse) + ReactiveFrictionVelocity(frictionImpulse);
        return originalBallVelocity + reactiveVelocity;
    }

    private RaycastHit FindCollision()
    {
        //we need to start the raycasting just before the contact is made
        float checkTime = _crossNetTime;
        int iterationsLimit = 100;
        RaycastHit hit;
        Vector3 ballPosition = _trajectory.PositionAtTime(checkTime);
        Vector3 ballVelocity = _trajectory.VelocityAtTime(checkTime);
        // Casts 5 units along the velocity direction, and each miss steps back one physics step,
        // up to 100 times, so the cast starts before contact. If every cast misses, the default
        // hit with a zero normal is returned and the normal impulse is zero.
        while (!Physics.SphereCast(ballPosition, _ballParameters.radius, ballVelocity.normalized, out hit, 5.0f, LayerMask.GetMask("NetCollider")) && iterationsLimit > 0)
        {
            iterationsLimit--;
            checkTime -= Time.fixedDeltaTime;
            ballPosition = _trajectory.PositionAtTime(checkTime);
            ballVelocity = _trajectory.VelocityAtTime(checkTime);
        }
        return hit;
    }
    

    /// <summary>
    /// The impulse is used directly as the change in velocity, which amounts to unit mass.
    /// </summary>
    private Vector3 ReactiveVelocity(Vector3 reactiveImpulse)
    {
        return reactiveImpulse;
    }

    private Vector3 ReactiveFrictionVelocity(Vector3 reactiveFrictionImpulse)
    {
        return reactiveFrictionImpulse;
    }

    private Vector3 ReactiveImpulse(Vector3 incomingVelocity, Vector3 collisionNormal)
    {
        // Cancels the normal component and reverses it scaled by restitution e; e.g. v·n = -4 with
        // e = 0.5 adds 6n, leaving +2 along n.
        return -(1f + _collisionParameters.restitution) * Vector3.Dot(incomingVelocity, collisionNormal) * collisionNormal;
    }

    private Vector3 ReactiveFrictionImpulse(Vector3 incomingVelocity, Vector3 collisionTangent)
    {
        // The tangential speed is the projection onto the tangent, and friction opposes it in
        // proportion; e.g. tangential speed 3 with friction 0.2 gives 0.6 against the tangent.
        Vector3 tan = Vector3.Dot(incomingVelocity, collisionTangent) * collisionTangent.normalized;
        return -_collisionParameters.friction * tan.magnitude * collisionTangent;
    }

    private Vector3 Tangent(Vector3 incomingVelocity, Vector3 collisionNormal)
    {
        // n × (v × n) is the part of v perpendicular to n, so after normalizing, the tangent
        // points along the sliding direction; if v is parallel to n the result is zero.
        return Vector3.Cross(collisionNormal, Vector3.Cross(incomingVelocity, collisionNormal)).normalized;
    }
}
