using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Holds an order id for the ball machine.
/// </summary>
[Game]
public class BallMachineCommandComponent : IComponent {
    public int OrderId;
}
