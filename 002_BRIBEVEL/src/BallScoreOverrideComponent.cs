/*
 * Game-context integer Value that can be looked up through an entity index on Id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class BallScoreOverrideComponent : IComponent
{
    [EntityIndex]
    public int Id;

    public int Value;
}
