/*
 * Empty component in the Game context; only its presence matters.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PhysicsComponent : IComponent {
}
