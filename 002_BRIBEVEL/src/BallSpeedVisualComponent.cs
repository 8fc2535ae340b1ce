/*
 * Game component linking an entity to its BallSpeedVisual.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class BallSpeedVisualComponent : IComponent {
    public BallSpeedVisual ballSpeedVisual;
}
