/*
 * Input-context forfeit request that holds a tick and an indexed OwnerId. Both are written as
 * packed unsigned integers, tick first, and Deserialize must read them in that same order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[Input]
public class PreForfeitInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;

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
