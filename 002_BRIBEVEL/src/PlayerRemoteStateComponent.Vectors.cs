using UnityEngine;

/// <summary>
/// The player's positions and stroke vectors as the server sends them.
/// </summary>
public partial class PlayerRemoteStateComponent
{
    public Vector3 LastInputPosition;
    public Vector3 ParametricInitialPosition;
    public Vector3 MovementTargetPosition;
    public Vector3 Position;
    public Vector3 ReceivePosition;
    public Vector3 LetReceptionPosition;
    public Vector3 StrokeInitialVelocity;
    public Vector3 StrokePoint;
}
