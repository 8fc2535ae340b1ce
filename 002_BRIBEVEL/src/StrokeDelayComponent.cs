/*
 * Timeout component pairing a player id with a stroke input tick and a tick duration.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Timeout]
public class StrokeDelayComponent : IComponent {
    public int PlayerId;
    public int StrokeInputTick;
    public int TicksDuration;
}
