using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SavedStrokeInputComponent : IComponent
{
    [EntityIndex]
    public int PlayerId;

    public float SwipeNormalizedSpeed;
    public float SwipeLength;
}
