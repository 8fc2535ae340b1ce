/*
 * Plain Input-context pair of an owner id and a world position.
 */
using Entitas;

[Input]
public class FakeMoveInputComponent : IComponent
{
    public int OwnerId;
    public UnityEngine.Vector3 Position;
}
