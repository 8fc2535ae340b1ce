/// <summary>
/// The player's positions and stroke vectors in the remote state.
/// </summary>
public partial class PlayerRemoteStateComponent {
    public UnityEngine.Vector3 LastInputPosition;
    public UnityEngine.Vector3 ParametricInitialPosition;
    public UnityEngine.Vector3 MovementTargetPosition;
    public UnityEngine.Vector3 Position;
    public UnityEngine.Vector3 ReceivePosition;
    public UnityEngine.Vector3 LetReceptionPosition;
    public UnityEngine.Vector3 StrokeInitialVelocity;
    public UnityEngine.Vector3 StrokePoint;
}
