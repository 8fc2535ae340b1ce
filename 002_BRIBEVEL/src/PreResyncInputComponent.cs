/*
 * Input-context component that holds only an OwnerId with an entity index.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreResyncInputComponent : IComponent
{
    [EntityIndex]
    public int OwnerId;
}
