/*
 * Timeout component pairing a ball id with a duration counted in ticks.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Timeout]
public class FlightTimeoutComponent : IComponent {
    public int BallId;
    public int TicksDuration;
}
