/// <summary>
/// The ball's flight vectors in the remote state.
/// </summary>
public partial class BallRemoteStateComponent {
    public UnityEngine.Vector3 InitialVelocity;
    public UnityEngine.Vector3 InitialPosition;
    public UnityEngine.Vector3 Restitution;
    public UnityEngine.Vector3 TerminalVelocity;
    public UnityEngine.Vector3 StrokePoint;
}
