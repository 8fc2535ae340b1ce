/*
 * Receive-ball input as a UNET message in the Input, History and RemoteState contexts, with an
 * entity index on OwnerId. Only the tick and owner travel, as packed unsigned integers in that
 * order, and Deserialize reads them back in the same order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[Input][History][RemoteState]
public class ReceiveBallInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;

    public ReceiveBallInputComponent()
    {
    }

    /// <summary>
    /// Builds the message directly from a tick and an owner. The other two constructors give either
    /// an empty instance or a copy of both fields.
    /// </summary>
    public ReceiveBallInputComponent(int simulationTick, int ownerId)
    {
        this.SimulationTick = simulationTick;
        this.OwnerId = ownerId;
    }

    public ReceiveBallInputComponent(ReceiveBallInputComponent input)
    {
        this.SimulationTick = input.SimulationTick;
        this.OwnerId = input.OwnerId;
    }

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)SimulationTick);
        writer.WritePackedUInt32((uint)OwnerId);
    }

    public override void Deserialize(NetworkReader reader)
    {
        SimulationTick = (int)reader.ReadPackedUInt32();
        OwnerId = (int)reader.ReadPackedUInt32();
    }
}
