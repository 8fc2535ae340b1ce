/*
 * Game component holding a reference to a FakeMovementInputVisual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class FakeVisualInputPositionComponent : IComponent {
    public FakeMovementInputVisual Visual;
}
