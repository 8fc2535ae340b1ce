/*
 * Game-context reference to a TargetHitVisual instance.
 */
using Entitas;

[Game]
public class TargetHitVisualComponent : IComponent
{
    public TargetHitVisual Visual;
}
