/*
 * Move input that is sent as a UNET message and kept in the Input, History and RemoteState
 * contexts, with an entity index on OwnerId. The copy constructor copies the tick, owner, Position
 * and rally. Serialize sends tick, owner, Position and Rally in that order, and Deserialize reads
 * them back in the same order.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[RemoteState][History][Input]
public partial class MoveInputComponent : MessageBase, IComponent
{
    public int SimulationTick;
    [EntityIndex]
    public int OwnerId;
    public int Rally;

    public MoveInputComponent()
    {
    }

    public MoveInputComponent(MoveInputComponent input)
    {
        SimulationTick = input.SimulationTick;
        OwnerId = input.OwnerId;
        Position = input.Position;
        Rally = input.Rally;
    }

    /// <summary>
    /// Tick, owner and Rally are cast to uint for packed encoding, while Position goes out as a
    /// full Vector3.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)SimulationTick);
        writer.WritePackedUInt32((uint)OwnerId);
        writer.Write(Position);
        writer.WritePackedUInt32((uint)Rally);
    }

    public override void Deserialize(NetworkReader reader)
    {
        SimulationTick = (int)reader.ReadPackedUInt32();
        OwnerId = (int)reader.ReadPackedUInt32();
        Position = reader.ReadVector3();
        Rally = (int)reader.ReadPackedUInt32();
    }
}
