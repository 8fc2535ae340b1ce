/*
 * Carries one player's networked state (movement, reception, timing windows, stamina, serve and
 * stroke data, score and emoji) as a RemoteState component that also travels as a network message.
 * The copy constructor duplicates it field by field. Serialize and Deserialize share one wire
 * order that differs from the declaration order: LastInputPosition follows Id directly, and
 * Position and Speed follow MovementSpeed. Only the agreement between those two methods decides
 * decoding, so any added or moved field must be changed in both and in the copy constructor.
 * Integers use packed unsigned encoding and enums use full ints. Booleans, floats, vectors and the
 * emoji string use the writer's plain overloads.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

using UnityEngine.Networking;

[RemoteState]
public partial class PlayerRemoteStateComponent : MessageBase, IComponent {
    /// <summary>
    /// Indexed so a player entity can be looked up by Id. It is sent as a packed uint and truncated
    /// back to short on read, so -1 round-trips via 4294967295.
    /// </summary>
    [EntityIndex] public short Id;
    public int SimulationTick;
    /// <summary>
    /// Written as a four-byte int through the enum cast and read with ReadInt32, never the packed
    /// reader.
    /// </summary>
    public Team Team;

    /// <summary>
    /// ParametricInitialPosition, ParametricTime, MovementTargetPosition and MovementSpeed are
    /// serialized whatever Moving holds.
    /// </summary>
    public bool Moving;
    public float ParametricTime;
    public float MovementSpeed;
    public float Speed;

    public bool BallReception;

    /// <summary>
    /// LetReceptionTimeLeft and LetReceptionPosition are sent whether or not LetReception is set.
    /// </summary>
    public bool LetReception;
    public float LetReceptionTimeLeft;

    public float TimeSurplus;

    /// <summary>
    /// The response group and the recover group each send a flag, a starting duration and the
    /// remaining time, all three regardless of the flag.
    /// </summary>
    public bool WaitingResponseTime;
    public float InitialResponseTime;
    public float ResponseTimeLeft;

    public bool WaitingRecoverTime;
    public float InitialRecoverTime;
    public float RecoverTimeLeft;

    public bool Jogging;
    public bool MovementHandicap;
    public float MovementHandicapValue;
    /// <summary>
    /// The max, current and rally stamina values are sent whether or not Stamina is set.
    /// </summary>
    public bool Stamina;
    public float StaminaMaxValue;
    public float StaminaCurrentValue;
    public float StaminaRallyValue;

    public bool LockedMovement;

    public bool Stroker;
    public bool Receiver;

    public bool Serving;
    public bool Server;
    public int ServeCount;

    public int Score;

    public bool Stroking;
    public int StrokeStartTick;
    /// <summary>
    /// Sent like Team, as a full int, so the read side must use ReadInt32.
    /// </summary>
    public StrokeType StrokeType;

    public bool Stroked;

    /// <summary>
    /// TimeToOpponentStrikeValue is sent whatever this flag holds.
    /// </summary>
    public bool TimeToOpponentStrike;
    public float TimeToOpponentStrikeValue;

    public bool IsFastAutomaticWalker;

    public bool HandicappedReach;

    public bool PowerDump;
    public bool StrokeContact;

    public int TicksFromInitialPosition;
    public int StrokeTick;
    /// <summary>
    /// Serialized through the Unity.GeneratedNetworkCode writer and reader pair, just before the
    /// emoji fields.
    /// </summary>
    public BallScoreCalculator.ScoreVariables ScoreVariables;

    public bool ShowEmoji;
    /// <summary>
    /// The final item in the stream, written as a string and read back with ReadString.
    /// </summary>
    public string EmojiId;


    /// <summary>
    /// The empty constructor lets a message be created blank and then filled by Deserialize.
    /// </summary>
    public PlayerRemoteStateComponent() { }

    /// <summary>
    /// Copies each serialized field one by one; order here does not matter. A field missed here
    /// reaches the copy with its default value, though Serialize would still send it.
    /// </summary>
    public PlayerRemoteStateComponent(PlayerRemoteStateComponent playerRemote) {
        Id = playerRemote.Id;
        SimulationTick = playerRemote.SimulationTick;
        Team = playerRemote.Team;
        Moving = playerRemote.Moving;
        ParametricInitialPosition = playerRemote.ParametricInitialPosition;
        ParametricTime = playerRemote.ParametricTime;
        MovementTargetPosition = playerRemote.MovementTargetPosition;
        MovementSpeed = playerRemote.MovementSpeed;
        LastInputPosition = playerRemote.LastInputPosition;
        BallReception = playerRemote.BallReception;
        ReceivePosition = playerRemote.ReceivePosition;
        LetReception = playerRemote.LetReception;
        LetReceptionTimeLeft = playerRemote.LetReceptionTimeLeft;
        LetReceptionPosition = playerRemote.LetReceptionPosition;
        TimeSurplus = playerRemote.TimeSurplus;
        WaitingResponseTime = playerRemote.WaitingResponseTime;
        InitialResponseTime = playerRemote.InitialResponseTime;
        ResponseTimeLeft = playerRemote.ResponseTimeLeft;
        WaitingRecoverTime = playerRemote.WaitingRecoverTime;
        InitialRecoverTime = playerRemote.InitialRecoverTime;
        RecoverTimeLeft = playerRemote.RecoverTimeLeft;
        RecoverTimeLeft = playerRemote.RecoverTimeLeft;
        Jogging = playerRemote.Jogging;
        MovementHandicap = playerRemote.MovementHandicap;
        MovementHandicapValue = playerRemote.MovementHandicapValue;
        Stamina = playerRemote.Stamina;
        StaminaMaxValue = playerRemote.StaminaMaxValue;
        StaminaCurrentValue = playerRemote.StaminaCurrentValue;
        StaminaRallyValue = playerRemote.StaminaRallyValue;
        LockedMovement = playerRemote.LockedMovement;
        Stroker = playerRemote.Stroker;
        Receiver = playerRemote.Receiver;
        Serving = playerRemote.Serving;
        Server = playerRemote.Server;
        ServeCount = playerRemote.ServeCount;
        Score = playerRemote.Score;
        Position = playerRemote.Position;
        Speed = playerRemote.Speed;
        Stroking = playerRemote.Stroking;
        StrokeStartTick = playerRemote.StrokeStartTick;
        StrokeType = playerRemote.StrokeType;
        StrokeInitialVelocity = playerRemote.StrokeInitialVelocity;
        Stroked = playerRemote.Stroked;
        TimeToOpponentStrike = playerRemote.TimeToOpponentStrike;
        TimeToOpponentStrikeValue = playerRemote.TimeToOpponentStrikeValue;
        IsFastAutomaticWalker = playerRemote.IsFastAutomaticWalker;
        HandicappedReach = playerRemote.HandicappedReach;
        PowerDump = playerRemote.PowerDump;
        StrokeContact = playerRemote.StrokeContact;
        TicksFromInitialPosition = playerRemote.TicksFromInitialPosition;
        StrokeTick = playerRemote.StrokeTick;
        StrokePoint = playerRemote.StrokePoint;
        ScoreVariables = playerRemote.ScoreVariables;
        ShowEmoji = playerRemote.ShowEmoji;
        EmojiId = playerRemote.EmojiId;
    }

    /// <summary>
    /// The wire order starts with Id, LastInputPosition, SimulationTick and Team, and Position and
    /// Speed come right after MovementSpeed. Deserialize must read in exactly this sequence or
    /// every later value is misread.
    /// </summary>
    public override void Serialize(NetworkWriter writer) {
        writer.WritePackedUInt32((uint)this.Id);
        writer.Write(LastInputPosition);
        writer.WritePackedUInt32((uint)this.SimulationTick);
        writer.Write((int)this.Team);
        writer.Write(Moving);
        writer.Write(ParametricInitialPosition);
        writer.Write(ParametricTime);
        writer.Write(MovementTargetPosition);
        writer.Write(MovementSpeed);
        writer.Write(Position);
        writer.Write(Speed);
        writer.Write(BallReception);
        writer.Write(ReceivePosition);
        writer.Write(LetReception);
        writer.Write(LetReceptionTimeLeft);
        writer.Write(LetReceptionPosition);
        writer.Write(TimeSurplus);
        writer.Write(WaitingResponseTime);
        writer.Write(InitialResponseTime);
        writer.Write(ResponseTimeLeft);
        writer.Write(WaitingRecoverTime);
        writer.Write(InitialRecoverTime);
        writer.Write(RecoverTimeLeft);
        writer.Write(Jogging);
        writer.Write(MovementHandicap);
        writer.Write(MovementHandicapValue);
        writer.Write(Stamina);
        writer.Write(StaminaMaxValue);
        writer.Write(StaminaCurrentValue);
        writer.Write(StaminaRallyValue);
        writer.Write(LockedMovement);
        writer.Write(Stroker);
        writer.Write(Receiver);
        writer.Write(Serving);
        writer.Write(Server);
        // ServeCount and Score are packed: a score of 12 takes one byte and returns as 12 through
        // the int cast.
        writer.WritePackedUInt32((uint)this.ServeCount);
        writer.WritePackedUInt32((uint)this.Score);
        writer.Write(Stroking);
        writer.WritePackedUInt32((uint)this.StrokeStartTick);
        writer.Write((int)StrokeType);
        writer.Write(StrokeInitialVelocity);
        writer.Write(Stroked);
        writer.Write(TimeToOpponentStrike);
        writer.Write(TimeToOpponentStrikeValue);
        writer.Write(IsFastAutomaticWalker);
        writer.Write(HandicappedReach);
        writer.Write(PowerDump);
        writer.Write(StrokeContact);
        // Tick counts use the same packed form. A negative value still round-trips through the
        // unchecked casts but is sent at full packed width.
        writer.WritePackedUInt32((uint)TicksFromInitialPosition);
        writer.WritePackedUInt32((uint)StrokeTick);
        writer.Write(StrokePoint);
        Unity.GeneratedNetworkCode._WriteScoreVariables_BallScoreCalculator(writer, ScoreVariables);
        writer.Write(this.ShowEmoji);
        // The string is written last, so Deserialize ends with ReadString to match.
        writer.Write(this.EmojiId);
    }

    /// <summary>
    /// Mirrors Serialize item for item, and each cast undoes the one applied on write.
    /// </summary>
    public override void Deserialize(NetworkReader reader) {
        Id = (short)reader.ReadPackedUInt32();
        LastInputPosition = reader.ReadVector3();
        SimulationTick = (int)reader.ReadPackedUInt32();
        Team = (Team)reader.ReadInt32();
        Moving = reader.ReadBoolean();
        ParametricInitialPosition = reader.ReadVector3();
        ParametricTime = reader.ReadSingle();
        MovementTargetPosition = reader.ReadVector3();
        MovementSpeed = reader.ReadSingle();
        Position = reader.ReadVector3();
        Speed = reader.ReadSingle();
        BallReception = reader.ReadBoolean();
        ReceivePosition = reader.ReadVector3();
        LetReception = reader.ReadBoolean();
        LetReceptionTimeLeft = reader.ReadSingle();
        LetReceptionPosition = reader.ReadVector3();
        TimeSurplus = reader.ReadSingle();
        WaitingResponseTime = reader.ReadBoolean();
        InitialResponseTime = reader.ReadSingle();
        ResponseTimeLeft = reader.ReadSingle();
        WaitingRecoverTime = reader.ReadBoolean();
        InitialRecoverTime = reader.ReadSingle();
        RecoverTimeLeft = reader.ReadSingle();
        Jogging = reader.ReadBoolean();
        MovementHandicap = reader.ReadBoolean();
        MovementHandicapValue = reader.ReadSingle();
        Stamina = reader.ReadBoolean();
        StaminaMaxValue = reader.ReadSingle();
        StaminaCurrentValue = reader.ReadSingle();
        StaminaRallyValue = reader.ReadSingle();
        LockedMovement = reader.ReadBoolean();
        Stroker = reader.ReadBoolean();
        Receiver = reader.ReadBoolean();
        Serving = reader.ReadBoolean();
        Server = reader.ReadBoolean();
        ServeCount = (int)reader.ReadPackedUInt32();
        Score = (int)reader.ReadPackedUInt32();
        Stroking = reader.ReadBoolean();
        StrokeStartTick = (int)reader.ReadPackedUInt32();
        // Read as a plain int because Serialize wrote the enum with Write(int), not with packed
        // encoding.
        StrokeType = (StrokeType)reader.ReadInt32();
        StrokeInitialVelocity = reader.ReadVector3();
        Stroked = reader.ReadBoolean();
        TimeToOpponentStrike = reader.ReadBoolean();
        TimeToOpponentStrikeValue = reader.ReadSingle();
        IsFastAutomaticWalker = reader.ReadBoolean();
        HandicappedReach = reader.ReadBoolean();
        PowerDump = reader.ReadBoolean();
        StrokeContact = reader.ReadBoolean();
        TicksFromInitialPosition = (int)reader.ReadPackedUInt32();
        StrokeTick = (int)reader.ReadPackedUInt32();
        StrokePoint = reader.ReadVector3();
        ScoreVariables = Unity.GeneratedNetworkCode._ReadScoreVariables_BallScoreCalculator(reader);
        ShowEmoji = reader.ReadBoolean();
        EmojiId = reader.ReadString();
    }
}
