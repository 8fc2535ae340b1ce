/*
 * Game-context target miss that carries its Vector3 Position.
 */
using Entitas;

[Game]
public class TargetMissEventComponent : IComponent
{
    public UnityEngine.Vector3 Position;
}
