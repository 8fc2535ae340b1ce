using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Carries the follow and look-at points and the CameraMode used for the camera teleport.
/// </summary>
[Game]
public class TeleportCameraComponent : IComponent {
    public UnityEngine.Vector3 Follow;
    public UnityEngine.Vector3 LookAt;
    public CameraMode Mode;
}
