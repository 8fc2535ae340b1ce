/*
 * Counter of TimesTried that belongs to the History and Game contexts.
 */
using Entitas;

[History][Game]
public class ServerComponent : Entitas.IComponent
{
    public int TimesTried;
}
