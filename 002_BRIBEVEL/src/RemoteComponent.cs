/*
 * Game-context flag component that stores no values.
 */
using Entitas;

[Game]
public class RemoteComponent : IComponent
{
}
