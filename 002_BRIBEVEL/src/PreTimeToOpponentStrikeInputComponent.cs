/*
 * Input-context float Value tagged with a tick and an indexed OwnerId.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreTimeToOpponentStrikeInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public float Value;
}
