using UnityEngine;

/// <summary>
/// The stroke's vectors: the ball's initial velocity, where it is aimed, and the swipe's
/// direction.
/// </summary>
public partial class StrokeInputComponent
{
    public Vector3 InitialVelocity;
    public Vector3 TargetPosition;
    public Vector3 SwipeDirection;
}
