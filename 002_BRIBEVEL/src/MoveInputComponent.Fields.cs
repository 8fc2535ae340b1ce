/// <summary>
/// The moved-to position, serialised with the rest of the input.
/// </summary>
public partial class MoveInputComponent {
    public UnityEngine.Vector3 Position;
}
