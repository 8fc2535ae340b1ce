/*
 * GameState-context serve data: a ServerId and a TicksDuration count.
 */
using Entitas;

[GameState]
public class ServeComponent : IComponent
{
    public int ServerId;
    public int TicksDuration;
}
