/*
 * Timeout-context flag component that holds no data.
 */
using Entitas;

[Timeout]
public class StrokableComponent : IComponent
{
}
