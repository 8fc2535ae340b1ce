/*
 * Emoji input that travels as a UNET message and is stored in the Input, History and RemoteState
 * contexts, with an entity index on OwnerId. The copy constructor duplicates all three fields.
 * Serialize writes tick, owner and emoji id in that order, and Deserialize must read them back in
 * the same order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[Input][History][RemoteState]
public class EmojiInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public string EmojiId;

    public EmojiInputComponent()
    {
    }

    public EmojiInputComponent(EmojiInputComponent input)
    {
        this.SimulationTick = input.SimulationTick;
        this.OwnerId = input.OwnerId;
        this.EmojiId = input.EmojiId;
    }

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
