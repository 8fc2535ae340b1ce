using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreStrokeInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;

    public float SwipeNormalizedSpeed;
    public float SwipeLength;
}
