using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Carries the CameraMode value used for the camera teleport.
/// </summary>
[Game]
public class TeleportCameraComponent : IComponent {
    public CameraMode Mode;
}
