/*
 * Input-context pair of a simulation tick and an indexed OwnerId.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreIdentityInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
}
