using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Position the entity's visual is teleported to.
/// </summary>
[Game]
public class TeleportVisualComponent : IComponent {
    public UnityEngine.Vector3 Position;
}
