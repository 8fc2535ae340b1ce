/*
 * Game component holding a string name.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;


[Game]
public class NameComponent : IComponent
{
    public string Name;
}
