/*
 * GameState-context marker with an entity index on PlayerId, for lookup per player.
 */
using Entitas.CodeGeneration.Attributes;

[GameState]
public class InboundsAreaComponent : Entitas.IComponent
{
    [EntityIndex]
    public int PlayerId;
}
