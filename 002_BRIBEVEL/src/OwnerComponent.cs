/*
 * Owner id shared by the Input, Timeout and Game contexts, with an entity index on Id.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input] [Timeout] [Game]
public class OwnerComponent : IComponent
{
    [EntityIndex]
    public int Id;
}
