/*
 * Input-context stroke data: tick, indexed OwnerId, initial velocity, target position, and swipe
 * speed, direction and length.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Input]
public class PreStrokeInputComponent : IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;

    public UnityEngine.Vector3 InitialVelocity;
    public UnityEngine.Vector3 TargetPosition;
    public float SwipeNormalizedSpeed;
    public UnityEngine.Vector3 SwipeDirection;
    public float SwipeLength;
}
