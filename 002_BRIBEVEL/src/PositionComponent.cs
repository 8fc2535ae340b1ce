using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// World position of the entity.
/// </summary>
[Game]
public class PositionComponent : IComponent {
    public UnityEngine.Vector3 Position;
}
