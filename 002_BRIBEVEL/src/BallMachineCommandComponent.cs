using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Holds an order id and the launch velocity for the ball machine.
/// </summary>
[Game]
public class BallMachineCommandComponent : IComponent {
    public int OrderId;
    public UnityEngine.Vector3 InitialVelocity;
}
