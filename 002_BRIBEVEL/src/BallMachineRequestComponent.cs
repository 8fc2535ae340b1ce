/*
 * Timeout-context component that carries only a requested ball id.
 */
using Entitas;

[Timeout]
public class BallMachineRequestComponent : IComponent
{
    public int BallId;
}
