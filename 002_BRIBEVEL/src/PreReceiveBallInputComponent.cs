/*
 * Input-context tick plus an OwnerId that has an entity index.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreReceiveBallInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
}
