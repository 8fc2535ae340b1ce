/*
 * ClockableComponent is a data-less marker. ClockComponent holds an integer Tick.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, GameState]
public class ClockableComponent : IComponent { }

[Game, GameState, History, Input]
public class ClockComponent : IComponent {
    public int Tick;
}
