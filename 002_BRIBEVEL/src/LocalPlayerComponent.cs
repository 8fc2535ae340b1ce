/*
 * Data-less flag component declared without a context attribute.
 */
using Entitas;

public class LocalPlayerComponent : IComponent
{
}
