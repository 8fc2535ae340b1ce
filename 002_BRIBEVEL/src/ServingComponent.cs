/*
 * Data-less flag component in the History and Game contexts.
 */
using Entitas;

[History][Game]
public class ServingComponent : Entitas.IComponent
{
}
