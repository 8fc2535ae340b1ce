/*
 * Holds an owner's time-to-opponent-strike value stamped with a simulation tick. It belongs to the
 * RemoteState, Input and History contexts and is sent as a network message. Serialize and
 * Deserialize use the order tick, owner, value, and the copy constructor duplicates all three
 * fields.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[RemoteState, Input, History]
public class TimeToOpponentStrikeInputComponent : MessageBase, IComponent {
    public int SimulationTick;
    /// <summary>
    /// Indexed so inputs can be looked up by owner.
    /// </summary>
    [EntityIndex] public int OwnerId;
    public float Value;

    public TimeToOpponentStrikeInputComponent() { }

    public TimeToOpponentStrikeInputComponent(TimeToOpponentStrikeInputComponent input) {
        SimulationTick = input.SimulationTick;
        OwnerId = input.OwnerId;
        Value = input.Value;
    }

    public override void Serialize(NetworkWriter writer) {
        writer.WritePackedUInt32((uint)this.SimulationTick);
        writer.WritePackedUInt32((uint)this.OwnerId);
        writer.Write(Value);
    }

    public override void Deserialize(NetworkReader reader) {
        SimulationTick = (int)reader.ReadPackedUInt32();
        OwnerId = (int)reader.ReadPackedUInt32();
        Value = reader.ReadSingle();
    }
}
