using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Marker for ball machine entities; it carries no data.
/// </summary>
[Game]
public class BallMachineComponent : IComponent {
}
