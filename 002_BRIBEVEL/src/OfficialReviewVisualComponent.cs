/// <summary>
/// Game-context reference to an IOfficialReviewCameraView.
/// </summary>
[Game]
public class OfficialReviewVisualComponent : Entitas.IComponent
{
    public IOfficialReviewCameraView View;
}
