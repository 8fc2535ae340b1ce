/*
 * Carries the networked game-state flags, rally counter, serving data, team scores and timer as a
 * RemoteState component that also travels as a network message. The copy constructor duplicates
 * every field. Serialize and Deserialize write and read the fields in one shared order that must
 * stay identical on both sides. Integers use packed unsigned encoding, while the two Team values
 * are sent as full four-byte ints.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.Networking;

[RemoteState]
public class GameStateRemoteStateComponent : MessageBase, IComponent {
    public int SimulationTick;
    public bool Serve;
    public int ServeServerId;
    public int ServeDuration;
    public bool Point;
    public Team ScoringTeam;
    public bool Fault;
    public bool Let;
    public bool OfficialReview;
    public bool Intermission;
    public bool Cleared;
    public bool GameEnded;
    public Team WinnerTeam;
    public int Rally;
    public bool RetryServe;
    public bool StartRally;
    public int ServerId;
    public int ServingTimesTried;
    public int ScoreTeamA;
    public int ScoreTeamB;
    public bool FixedTimer;
    public int TimerTicks;

    public GameStateRemoteStateComponent() { }

    /// <summary>
    /// Copies each of the 22 fields; one left out here would reach the copy as its default.
    /// </summary>
    public GameStateRemoteStateComponent(GameStateRemoteStateComponent remoteState) {
        SimulationTick = remoteState.SimulationTick;
        Serve = remoteState.Serve;
        ServeServerId = remoteState.ServeServerId;
        ServeDuration = remoteState.ServeDuration;
        Point = remoteState.Point;
        ScoringTeam = remoteState.ScoringTeam;
        Fault = remoteState.Fault;
        Let = remoteState.Let;
        OfficialReview = remoteState.OfficialReview;
        Intermission = remoteState.Intermission;
        Cleared = remoteState.Cleared;
        GameEnded = remoteState.GameEnded;
        WinnerTeam = remoteState.WinnerTeam;
        Rally = remoteState.Rally;
        RetryServe = remoteState.RetryServe;
        StartRally = remoteState.StartRally;
        ServerId = remoteState.ServerId;
        ServingTimesTried = remoteState.ServingTimesTried;
        ScoreTeamA = remoteState.ScoreTeamA;
        ScoreTeamB = remoteState.ScoreTeamB;
        FixedTimer = remoteState.FixedTimer;
        TimerTicks = remoteState.TimerTicks;
        }

    /// <summary>
    /// This order is the wire format. Deserialize reads the same 22 values in the same sequence, so
    /// a field added, removed or moved in one method must be changed in the other.
    /// </summary>
    public override void Serialize(NetworkWriter writer) {
        writer.WritePackedUInt32((uint)this.SimulationTick);
        writer.Write(Serve);
        // With packed encoding, ServeServerId 2 takes one byte. A negative id cast to uint takes
        // the widest form but still round-trips through the int cast on read.
        writer.WritePackedUInt32((uint)this.ServeServerId);
        writer.WritePackedUInt32((uint)this.ServeDuration);
        writer.Write(Point);
        // Enums are written as full ints, so Deserialize must use ReadInt32 here, not the packed
        // reader. Mixing the two shifts every later field.
        writer.Write((int)ScoringTeam);
        writer.Write(Fault);
        writer.Write(Let);
        writer.Write(OfficialReview);
        writer.Write(Intermission);
        writer.Write(Cleared);
        writer.Write(GameEnded);
        writer.Write((int)WinnerTeam);
        writer.WritePackedUInt32((uint)this.Rally);
        writer.Write(RetryServe);
        writer.Write(StartRally);
        writer.WritePackedUInt32((uint)this.ServerId);
        writer.WritePackedUInt32((uint)this.ServingTimesTried);
        // Scores are packed as well: ScoreTeamA 15 is sent as a single byte and read back as 15.
        writer.WritePackedUInt32((uint)this.ScoreTeamA);
        writer.WritePackedUInt32((uint)this.ScoreTeamB);
        writer.Write(FixedTimer);
        writer.WritePackedUInt32((uint)this.TimerTicks);
    }

    public override void Deserialize(NetworkReader reader) {
        SimulationTick = (int)reader.ReadPackedUInt32();
        Serve = reader.ReadBoolean();
        ServeServerId = (int)reader.ReadPackedUInt32();
        ServeDuration = (int)reader.ReadPackedUInt32();
        Point = reader.ReadBoolean();
        ScoringTeam = (Team)reader.ReadInt32();
        Fault = reader.ReadBoolean();
        Let = reader.ReadBoolean();
        OfficialReview = reader.ReadBoolean();
        Intermission = reader.ReadBoolean();
        Cleared = reader.ReadBoolean();
        GameEnded = reader.ReadBoolean();
        WinnerTeam = (Team)reader.ReadInt32();
        Rally = (int)reader.ReadPackedUInt32();
        RetryServe = reader.ReadBoolean();
        StartRally = reader.ReadBoolean();
        ServerId = (int)reader.ReadPackedUInt32();
        ServingTimesTried = (int)reader.ReadPackedUInt32();
        ScoreTeamA = (int)reader.ReadPackedUInt32();
        ScoreTeamB = (int)reader.ReadPackedUInt32();
        FixedTimer = reader.ReadBoolean();
        TimerTicks = (int)reader.ReadPackedUInt32();
    }
}
