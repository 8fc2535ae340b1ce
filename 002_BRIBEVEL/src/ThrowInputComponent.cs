/*
 * Throw input as a UNET message in the Input, History and RemoteState contexts, with an entity
 * index on OwnerId. The tick and owner are written as packed unsigned integers in that order, and
 * Deserialize must read them back the same way.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[Input][History][RemoteState]
public class ThrowInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;

    public ThrowInputComponent()
    {
    }

    public ThrowInputComponent(ThrowInputComponent input)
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
