/*
 * Input-context component that carries only an owner id.
 */
using Entitas;

[Input]
public class LateStrokeInputComponent : IComponent
{
    public int OwnerId;
}
