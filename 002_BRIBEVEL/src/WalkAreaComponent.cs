/*
 * GameState-context component with an entity index on PlayerId, for lookup per player.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[GameState]
public class WalkAreaComponent : IComponent
{
    [EntityIndex]
    public int PlayerId;
}
