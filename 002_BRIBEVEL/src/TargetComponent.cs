/*
 * Game-context component whose OwnerId is an Entitas entity index, so entities can be looked up by
 * owner.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class TargetComponent : IComponent
{
    [EntityIndex]
    public int OwnerId;
}
