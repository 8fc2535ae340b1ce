/*
 * Game component with an indexed Id plus a start tick and an end tick.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class FakeStrokeAnimationComponent : IComponent {
    [EntityIndex] public int Id;
    public int StartTick;
    public int EndTick;
}
