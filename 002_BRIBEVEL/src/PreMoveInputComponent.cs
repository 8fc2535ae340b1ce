/*
 * Input-context move data: tick, indexed OwnerId, world Position and Rally.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreMoveInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public UnityEngine.Vector3 Position;
    public int Rally;
}
