/*
 * Controls a ball's physics body and its trail visuals. Awake calls DisablePhysics, so the
 * Rigidbody starts kinematic with collisions off, and EnablePhysics hands the ball to the physics
 * engine with a launch velocity. Four trail objects stand for the force levels. SetTrailForce
 * shows exactly the chosen trail and hides the others, and GetTrailForce reads the level back from
 * which trails are active.
 */
using UnityEngine;

public class BallVisual : MonoBehaviour
{
    [SerializeField] private float _visualRadius;
    [SerializeField] private Rigidbody _rigidbody;
    [SerializeField] private SphereCollider _collider;

    [SerializeField] private TrailVisual _weakTrail;
    [SerializeField] private TrailVisual _mediumTrail;
    [SerializeField] private TrailVisual _strongTrail;
    [SerializeField] private TrailVisual _specialTrail;

    private float _lastMoveDirectionY;
    private int _lastPositionEqualCount;
    private bool _wasOverMinHeight;
    private BallTrailForce _currentTrailForce;

    public float VisualRadius
    {
        get { return _visualRadius; }
    }
    public SphereCollider Collider
    {
        get { return _collider; }
    }
    private void Awake()
    {
        DisablePhysics();
    }

    public BallTrailForce GetTrailForce()
    {
        // Returns Weak when no stronger trail is active; the checks run from weakest to strongest,
        // so if several trails are on, the strongest active one wins.
        var currenTrailForce = BallTrailForce.Weak;
        if (_mediumTrail.gameObject.activeSelf)
        {
            currenTrailForce = BallTrailForce.Medium;

        }
        if (_strongTrail.gameObject.activeSelf)
        {
            currenTrailForce = BallTrailForce.Strong;

        }
        if (_specialTrail.gameObject.activeSelf)
        {
            currenTrailForce = BallTrailForce.Special;
        }
        return currenTrailForce;
    }

    public void SetTrailForce(BallTrailForce newType)
    {
        if (BallTrailForce.Weak == newType)
            _weakTrail.ShowTrail();
        else
            _weakTrail.HideTrail();

        if (BallTrailForce.Medium == newType)
            _mediumTrail.ShowTrail();
        else
            _mediumTrail.HideTrail();

        if (BallTrailForce.Strong == newType)
            _strongTrail.ShowTrail();
        else
            _strongTrail.HideTrail();

        if (BallTrailForce.Special == newType)
            _specialTrail.ShowTrail();
        else
            _specialTrail.HideTrail();
    }

    public void ClearTrails()
    {
        _weakTrail.ClearTrail();
        _mediumTrail.ClearTrail();
        _strongTrail.ClearTrail();
        _specialTrail.ClearTrail();
    }

    public void EnablePhysics(Vector3 velocity)
    {
        _rigidbody.velocity = velocity;
        // The velocity is assigned before the body stops being kinematic, so the ball moves off
        // with it as soon as it is simulated.
        _rigidbody.isKinematic = false;
        _rigidbody.detectCollisions = true;
    }

    public void DisablePhysics()
    {
        // Zeroes the velocity and freezes the body so that it no longer moves or collides under
        // the physics engine.
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
        _rigidbody.detectCollisions = false;
    }

    private void OnDrawGizmos()
    {
        // Draws a unit-length line along the velocity direction in the Scene view.
        Gizmos.DrawLine(transform.position, transform.position + _rigidbody.velocity.normalized);
    }
}
