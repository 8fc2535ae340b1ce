/*
 * Carries one ball's networked state both as a RemoteState-context component and as a network
 * message. The copy constructor duplicates it field by field. Serialize writes the fields to a
 * NetworkWriter and Deserialize reads them back in exactly the same sequence, so the stream
 * decodes only while both methods agree. Integer fields use packed unsigned encoding; booleans,
 * floats and vectors use the writer's plain overloads; ScoreVariables uses its own writer and
 * reader pair. Adding, removing or reordering a field means changing the copy constructor,
 * Serialize and Deserialize together.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;
using UnityEngine.Networking;

[RemoteState]
public partial class BallRemoteStateComponent : MessageBase, IComponent {
    /// <summary>
    /// Entitas builds an index on this field so a ball entity can be found by Id. On the wire it is
    /// a packed uint, so Id 7 costs one byte while a negative id, cast to uint, takes the widest
    /// packed form.
    /// </summary>
    [EntityIndex] public short Id;
    /// <summary>
    /// OwnerId is written and read whatever value this flag holds.
    /// </summary>
    public bool HasOwner;
    public short OwnerId;
    public int SimulationTick;
    public bool IsInGame;
    public bool HasFlightState;
    public bool Flying;
    public bool ServeThrowing;
    public bool Serving;
    public bool ValidTrajectory;
    public bool LandInbounds;
    public float ParametricTime;
    public float TimeSinceStrokeBegin;
    public float Gravity;
    public float Power;
    public bool StrokeContact;
    public int TicksFromInitialPosition;
    public int StrokeTick;
    public BallScoreCalculator.ScoreVariables ScoreVariables;
    public int Score;
    public int ScoreSpeed;
    public int ScoreDistance;
    public int ScoreHeight;
    public int ScoreHandicapTime;
    public bool StrokeCollision;
    public int CollisionPlayerId;
    public int CollisionBallId;

    /// <summary>
    /// The empty constructor lets a message be created blank and then filled by Deserialize.
    /// </summary>
    public BallRemoteStateComponent() { }

    /// <summary>
    /// Copies each field that Serialize writes, in the same order. A field left out here would
    /// reach the copy as its default even though it still goes over the wire.
    /// </summary>
    public BallRemoteStateComponent(BallRemoteStateComponent ballRemote) {
        Id = ballRemote.Id;
        HasOwner = ballRemote.HasOwner;
        OwnerId = ballRemote.OwnerId;
        SimulationTick = ballRemote.SimulationTick;
        IsInGame = ballRemote.IsInGame;
        HasFlightState = ballRemote.HasFlightState;
        Flying = ballRemote.Flying;
        ServeThrowing = ballRemote.ServeThrowing;
        Serving = ballRemote.Serving;
        ValidTrajectory = ballRemote.ValidTrajectory;
        LandInbounds = ballRemote.LandInbounds;
        InitialVelocity = ballRemote.InitialVelocity;
        InitialPosition = ballRemote.InitialPosition;
        ParametricTime = ballRemote.ParametricTime;
        TimeSinceStrokeBegin = ballRemote.TimeSinceStrokeBegin;
        Gravity = ballRemote.Gravity;
        Power = ballRemote.Power;
        Restitution = ballRemote.Restitution;
        TerminalVelocity = ballRemote.TerminalVelocity;
        StrokeContact = ballRemote.StrokeContact;
        TicksFromInitialPosition = ballRemote.TicksFromInitialPosition;
        StrokeTick = ballRemote.StrokeTick;
        StrokePoint = ballRemote.StrokePoint;
        ScoreVariables = ballRemote.ScoreVariables;
        Score = ballRemote.Score;
        ScoreSpeed = ballRemote.ScoreSpeed;
        ScoreDistance = ballRemote.ScoreDistance;
        ScoreHeight = ballRemote.ScoreHeight;
        ScoreHandicapTime = ballRemote.ScoreHandicapTime;
        StrokeCollision = ballRemote.StrokeCollision;
        CollisionPlayerId = ballRemote.CollisionPlayerId;
        CollisionBallId = ballRemote.CollisionBallId;
    }

    /// <summary>
    /// The fixed order is identity and ownership, tick, the seven state flags, flight parameters,
    /// stroke data, scores, then collision ids. Deserialize consumes the same sequence, so any
    /// change here must be mirrored there.
    /// </summary>
    public override void Serialize(NetworkWriter writer) {
        writer.WritePackedUInt32((uint)this.Id);
        writer.Write(HasOwner);
        writer.WritePackedUInt32((uint)this.OwnerId);
        // In the default unchecked context the int-to-uint cast here and the uint-to-int cast in
        // Deserialize are bit reinterpretations, so any tick value round-trips unchanged.
        writer.WritePackedUInt32((uint)this.SimulationTick);
        writer.Write(IsInGame);
        writer.Write(HasFlightState);
        writer.Write(Flying);
        writer.Write(ServeThrowing);
        writer.Write(Serving);
        writer.Write(ValidTrajectory);
        writer.Write(LandInbounds);
        // Vectors and floats are fixed-size writes, unlike the packed integers around them.
        writer.Write(InitialVelocity);
        writer.Write(InitialPosition);
        writer.Write(ParametricTime);
        writer.Write(TimeSinceStrokeBegin);
        writer.Write(Gravity);
        writer.Write(Power);
        writer.Write(Restitution);
        writer.Write(TerminalVelocity);
        writer.Write(StrokeContact);
        writer.WritePackedUInt32((uint)this.TicksFromInitialPosition);
        writer.WritePackedUInt32((uint)this.StrokeTick);
        writer.Write(StrokePoint);
        // ScoreVariables goes through the Unity.GeneratedNetworkCode writer, which Deserialize
        // pairs with the matching reader at the same point in the stream.
        Unity.GeneratedNetworkCode._WriteScoreVariables_BallScoreCalculator(writer, this.ScoreVariables);
        writer.WritePackedUInt32((uint)this.Score);
        writer.WritePackedUInt32((uint)this.ScoreSpeed);
        writer.WritePackedUInt32((uint)this.ScoreDistance);
        writer.WritePackedUInt32((uint)this.ScoreHeight);
        writer.WritePackedUInt32((uint)this.ScoreHandicapTime);
        writer.Write(StrokeCollision);
        writer.WritePackedUInt32((uint)this.CollisionPlayerId);
        writer.WritePackedUInt32((uint)this.CollisionBallId);
    }

    public override void Deserialize(NetworkReader reader) {
        // The packed uint is truncated back to short: a sent Id of -1 arrives as 4294967295 and
        // the cast restores -1.
        Id = (short)reader.ReadPackedUInt32();
        HasOwner = reader.ReadBoolean();
        OwnerId = (short)reader.ReadPackedUInt32();
        SimulationTick = (int)reader.ReadPackedUInt32();
        IsInGame = reader.ReadBoolean();
        HasFlightState = reader.ReadBoolean();
        Flying = reader.ReadBoolean();
        ServeThrowing = reader.ReadBoolean();
        Serving = reader.ReadBoolean();
        ValidTrajectory = reader.ReadBoolean();
        LandInbounds = reader.ReadBoolean();
        InitialVelocity = reader.ReadVector3();
        InitialPosition = reader.ReadVector3();
        ParametricTime = reader.ReadSingle();
        TimeSinceStrokeBegin = reader.ReadSingle();
        Gravity = reader.ReadSingle();
        Power = reader.ReadSingle();
        Restitution = reader.ReadVector3();
        TerminalVelocity = reader.ReadVector3();
        StrokeContact = reader.ReadBoolean();
        TicksFromInitialPosition = (int)reader.ReadPackedUInt32();
        StrokeTick = (int)reader.ReadPackedUInt32();
        StrokePoint = reader.ReadVector3();
        ScoreVariables = Unity.GeneratedNetworkCode._ReadScoreVariables_BallScoreCalculator(reader);
        Score = (int)reader.ReadPackedUInt32();
        ScoreSpeed = (int)reader.ReadPackedUInt32();
        ScoreDistance = (int)reader.ReadPackedUInt32();
        ScoreHeight = (int)reader.ReadPackedUInt32();
        ScoreHandicapTime = (int)reader.ReadPackedUInt32();
        StrokeCollision = reader.ReadBoolean();
        CollisionPlayerId = (int)reader.ReadPackedUInt32();
        CollisionBallId = (int)reader.ReadPackedUInt32();
    }
}
