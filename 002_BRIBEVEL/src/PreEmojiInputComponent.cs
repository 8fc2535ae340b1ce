/*
 * Input-context emoji request that holds a tick, an indexed OwnerId and an emoji id. Serialize
 * writes them in that order and Deserialize reads them back the same way. It has no copy
 * constructor, and its only context attribute is Input.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[Input]
public class PreEmojiInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public string EmojiId;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)SimulationTick);
        writer.WritePackedUInt32((uint)OwnerId);
        writer.Write(EmojiId);
    }

    public override void Deserialize(NetworkReader reader)
    {
        SimulationTick = (int)reader.ReadPackedUInt32();
        OwnerId = (int)reader.ReadPackedUInt32();
        EmojiId = reader.ReadString();
    }
}
