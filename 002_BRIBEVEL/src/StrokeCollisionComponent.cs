/*
 * Game component pairing a player id with a ball id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class StrokeCollisionComponent : IComponent {
    public int PlayerId;
    public int BallId;
}
