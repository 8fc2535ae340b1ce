/*
 * Game-context flag component that carries no fields.
 */
using Entitas;

[Game]
public class StrokeInputTimeoutComponent : IComponent
{
}
