/*
 * Forfeit input in the RemoteState, History and Input contexts, with an entity index on OwnerId.
 * As a UNET message it writes the tick and then the owner as packed unsigned integers, and
 * Deserialize must read them in that same order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[RemoteState][History][Input]
public class ForfeitInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;

    public ForfeitInputComponent()
    {
    }

    public ForfeitInputComponent(ForfeitInputComponent input)
    {
        SimulationTick = input.SimulationTick;
        OwnerId = input.OwnerId;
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
