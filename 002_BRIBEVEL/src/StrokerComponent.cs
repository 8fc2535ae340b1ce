/*
 * Data-less flag component in the Game and History contexts.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game][History]
public class StrokerComponent : Entitas.IComponent
{
}
