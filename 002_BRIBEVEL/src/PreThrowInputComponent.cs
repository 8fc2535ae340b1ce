/*
 * Input-context tick and OwnerId, with the OwnerId indexed for lookup.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreThrowInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
}
