/*
 * Empty component in the Timeout context; only its presence on an entity matters.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Timeout]
public class BallMachineStrokeFailComponent : IComponent {
}
