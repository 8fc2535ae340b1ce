/*
 * Game-context reference to an IGroundTarget visual.
 */
using Entitas;

[Game]
public class GroundTargetVisualComponent : IComponent
{
    public IGroundTarget Visual;
}
