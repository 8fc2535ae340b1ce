/// <summary>
/// The stroke's vectors, serialised with the rest of the input.
/// </summary>
public partial class StrokeInputComponent {
    public UnityEngine.Vector3 InitialVelocity;
    public UnityEngine.Vector3 TargetPosition;
    public UnityEngine.Vector3 SwipeDirection;
}
