/*
 * FixedTimerComponent stores a tick count in Game and GameState. TimerDurationComponent pairs
 * ticks with a float time.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game, GameState, Timeout]
public class FixedTimerComponent : IComponent {
    public int Ticks;
}

[Game] public class TimerDurationComponent : IComponent {
    public int Ticks;
    public float Time;
}
