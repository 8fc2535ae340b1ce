/*
 * Game-context stroke record with an entity index on PlayerId. It holds the initial velocity,
 * target position, and swipe speed, direction and length.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class SavedStrokeInputComponent : IComponent
{
    [EntityIndex]
    public int PlayerId;

    public UnityEngine.Vector3 InitialVelocity;
    public UnityEngine.Vector3 TargetPosition;
    public float SwipeNormalizedSpeed;
    public UnityEngine.Vector3 SwipeDirection;
    public float SwipeLength;
}
