/*
 * Input-context tap that carries one Vector3 Position.
 */
using Entitas;

[Input]
public class TapComponent : IComponent
{
    public UnityEngine.Vector3 Position;
}
