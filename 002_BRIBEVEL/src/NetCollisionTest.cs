/*
 * Sandbox for ball-against-net contact. Awake builds the net mesh from the court once. Each frame
 * builds a trajectory from the start transform's forward times speed and logs whether it clears,
 * lets or crosses the net. It then feeds a BallTrajectory with the same start state and the
 * crossing time into RealisticLetMath to get the contact hit. The hit point, its normal and the
 * ball's heading at the crossing are kept in fields for OnDrawGizmos, and the path is drawn up to
 * the second bounce.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class NetCollisionTest : MonoBehaviour
{
    [SerializeField] NetMesh netMesh;
    [SerializeField] TennisCourtDraw fieldDraw;
    [SerializeField] Transform ballInitialTransform;
    [SerializeField] float speed;
    /// <summary>
    /// Restitution and friction go straight into LetCollisionParameters; the other tests use 0.01
    /// and 0.30 here.
    /// </summary>
    [SerializeField] float _restitution = 1f;
    [SerializeField] float _friction = 1f;
    [SerializeField] float _ballMass = 300f;
    [SerializeField] float radius;
    [SerializeField] LineRenderer lineRenderer;

    /// <summary>
    /// Written by Update and read by OnDrawGizmos.
    /// </summary>
    RaycastHit info;
    bool success;
    Quaternion collisionRotation;

    void Awake()
    {
        // Runs once, so the mesh reflects the court at Awake.
        netMesh.SetNetMesh(netMesh.GenerateNetMesh(fieldDraw.Field));
    }

    void Update()
    {
        // Net height along the direction the start transform faces.
        var netHeight = fieldDraw.Field.GetNetHeight(ballInitialTransform.forward, ballInitialTransform.position);

        var constants = new TrajectoryMath.WorldConstants(1f, -9.8f, new Vector3(0, -22f, 0));
        var letCollisionParameters = new RealisticLetMath.LetCollisionParameters(_restitution, _friction);
        var ballParameters = new RealisticLetMath.BallParameters(radius);

        var trajectory = new NewTennisBallTrajectory(netHeight,
            ballInitialTransform.position, ballInitialTransform.forward * speed, new Vector3(0.7f, 0.8f, 0.7f), ballParameters, letCollisionParameters, constants);


        Logger.Log("Clears: " + trajectory.ClearsNet() + ", let: " + trajectory.IsLet() + ", cross: " + trajectory.CrossNet());

        // Built from the same position, velocity, spin and constants but without net or let
        // parameters. RealisticLetMath takes it together with the crossing time from the other
        // trajectory.
        var legacy = new BallTrajectory(ballInitialTransform.position, ballInitialTransform.forward * speed,
            new Vector3(0.7f, 0.8f, 0.7f),
            constants);

        var letMath = new RealisticLetMath(netHeight, ballParameters, letCollisionParameters, legacy, trajectory.CrossNetTime());

        info = letMath.GetCollision();
        // Once set, success stays true, so the gizmo lines draw after the first Update.
        success = true;
        collisionPosition = info.point;
        // Faces the ball's velocity at the net-crossing time, with world up as the up reference.
        collisionRotation = Quaternion.LookRotation(trajectory.VelocityAtTime(trajectory.CrossNetTime()), Vector3.up);

        DrawTrajectory(lineRenderer, trajectory, GetTrajectoryTicksToShow(trajectory, constants), constants);
    }

    void DrawTrajectory(LineRenderer lineRenderer, IBallTrajectory trajectory, int ticks,
        TrajectoryMath.WorldConstants constants)
    {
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

    int GetTrajectoryTicksToShow(IBallTrajectory trajectory, TrajectoryMath.WorldConstants constants)
    {
        return Mathf.RoundToInt(trajectory.TimeTillNthBounce(2) / Time.fixedDeltaTime / constants.Power);
    }

    void OnDrawGizmos()
    {
        // The sphere is drawn even before any hit, at collisionPosition's current value, sized by
        // the ball radius field.
        Gizmos.DrawWireSphere(collisionPosition, radius);
        if (success)
        {
            Gizmos.color = Color.green;
            // Green runs one unit back along the incoming direction; red runs from the hit point
            // along the hit normal.
            Gizmos.DrawLine(info.point, info.point - collisionRotation * Vector3.forward);
            Gizmos.color = Color.red;
            Gizmos.DrawLine(info.point, info.point + info.normal);
        }
    }
}
