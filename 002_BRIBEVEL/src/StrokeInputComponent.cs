/*
 * Stroke input that is sent as a UNET message and stored in the Input, History and RemoteState
 * contexts, with an entity index on OwnerId. The copy constructor copies all seven fields.
 * Serialize and Deserialize move the same seven fields in one fixed order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;
using UnityEngine.Networking;

[Input][History] [RemoteState]
public partial class StrokeInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public float SwipeNormalizedSpeed;
    public float SwipeLength;

    public StrokeInputComponent()
    {
    }

    /// <summary>
    /// Copies every field one by one, so a field added to the class must also be added here or the
    /// copy drops it.
    /// </summary>
    public StrokeInputComponent(StrokeInputComponent input)
    {
        this.SimulationTick = input.SimulationTick;
        this.OwnerId = input.OwnerId;

        this.InitialVelocity = input.InitialVelocity;
        this.TargetPosition = input.TargetPosition;
        this.SwipeNormalizedSpeed = input.SwipeNormalizedSpeed;
        this.SwipeDirection = input.SwipeDirection;
        this.SwipeLength = input.SwipeLength;
    }

    /// <summary>
    /// The wire order is tick, owner, velocity, target, speed, direction, length. The floats sit
    /// between vectors, so any reordering here must be mirrored in Deserialize or every later read
    /// shifts.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)SimulationTick);
        writer.WritePackedUInt32((uint)OwnerId);

        writer.Write(InitialVelocity);
        writer.Write(TargetPosition);
        writer.Write(SwipeNormalizedSpeed);
        writer.Write(SwipeDirection);
        writer.Write(SwipeLength);
    }

    public override void Deserialize(NetworkReader reader)
    {
        SimulationTick = (int)reader.ReadPackedUInt32();
        OwnerId = (int)reader.ReadPackedUInt32();

        InitialVelocity = reader.ReadVector3();
        TargetPosition = reader.ReadVector3();
        SwipeNormalizedSpeed = reader.ReadSingle();
        SwipeDirection = reader.ReadVector3();
        SwipeLength = reader.ReadSingle();
    }
}
