using UnityEngine;

/// <summary>
/// The ball's flight as the server sends it: initial velocity and position, restitution and
/// terminal velocity, and where the stroke met the ball.
/// </summary>
public partial class BallRemoteStateComponent
{
    public Vector3 InitialVelocity;
    public Vector3 InitialPosition;
    public Vector3 Restitution;
    public Vector3 TerminalVelocity;
    public Vector3 StrokePoint;
}
