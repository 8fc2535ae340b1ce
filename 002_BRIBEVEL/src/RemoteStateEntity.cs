/// <summary>
/// Gives an Entitas entity typed access to a fixed set of components, each kept in the slot whose
/// index RemoteStateComponentsLookup supplies. Components that carry data get a getter, a has-check
/// and Add, Replace and Remove methods. The two data-free markers, Processed and ResyncGameState,
/// are switched on and off through a bool property instead. Add and Replace fill a component taken
/// from the entity's pool for that index in the same way and differ only in the final base call, so
/// a caller must know whether the slot is already filled or else use Replace. The input components
/// also meet the input interfaces the class lists, so code written against those interfaces can
/// read and write them on this entity.
/// </summary>
public sealed class RemoteStateEntity : Entitas.Entity, IEmojiInputEntity, IForfeitInputEntity, IMoveInputEntity, IReceiveBallInputEntity, IStrokeInputEntity, IThrowInputEntity, ITimeToOpponentStrikeInputEntity {

    /// <summary>
    /// Casts whatever occupies the BallRemoteState slot. Entitas GetComponent throws rather than
    /// returning null when the slot is empty, so check hasBallRemoteState first whenever the
    /// component may be absent.
    /// </summary>
    public BallRemoteStateComponent ballRemoteState { get { return (BallRemoteStateComponent)GetComponent(RemoteStateComponentsLookup.BallRemoteState); } }
    /// <summary>
    /// Only reports whether the slot is filled and never touches the component itself, so it is the
    /// cheap test to run before the getter, Add or Remove.
    /// </summary>
    public bool hasBallRemoteState { get { return HasComponent(RemoteStateComponentsLookup.BallRemoteState); } }

    /// <summary>
    /// Copies all 32 arguments into one component and attaches it with a single AddComponent call,
    /// so anything reacting to the add sees a fully populated ball state. Entitas AddComponent
    /// throws when the slot already holds a component, so call this only while hasBallRemoteState
    /// is false and use ReplaceBallRemoteState otherwise.
    /// </summary>
    public void AddBallRemoteState(short newId, bool newHasOwner, short newOwnerId, int newSimulationTick, bool newIsInGame, bool newHasFlightState, bool newFlying, bool newServeThrowing, bool newServing, bool newValidTrajectory, bool newLandInbounds, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newInitialPosition, float newParametricTime, float newTimeSinceStrokeBegin, float newGravity, float newPower, UnityEngine.Vector3 newRestitution, UnityEngine.Vector3 newTerminalVelocity, bool newStrokeContact, int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables, int newScore, int newScoreSpeed, int newScoreDistance, int newScoreHeight, int newScoreHandicapTime, bool newStrokeCollision, int newCollisionPlayerId, int newCollisionBallId) {
        var index = RemoteStateComponentsLookup.BallRemoteState;
        // CreateComponent may return an instance recycled from this index's pool that still holds
        // values from its last use. That is why every field below is assigned before the component
        // is attached; a field added to the component but left out of this list would carry stale
        // values into the new state.
        var component = CreateComponent<BallRemoteStateComponent>(index);
        component.Id = newId;
        component.HasOwner = newHasOwner;
        component.OwnerId = newOwnerId;
        component.SimulationTick = newSimulationTick;
        component.IsInGame = newIsInGame;
        component.HasFlightState = newHasFlightState;
        component.Flying = newFlying;
        component.ServeThrowing = newServeThrowing;
        component.Serving = newServing;
        component.ValidTrajectory = newValidTrajectory;
        component.LandInbounds = newLandInbounds;
        component.InitialVelocity = newInitialVelocity;
        component.InitialPosition = newInitialPosition;
        component.ParametricTime = newParametricTime;
        component.TimeSinceStrokeBegin = newTimeSinceStrokeBegin;
        component.Gravity = newGravity;
        component.Power = newPower;
        component.Restitution = newRestitution;
        component.TerminalVelocity = newTerminalVelocity;
        component.StrokeContact = newStrokeContact;
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        component.Score = newScore;
        component.ScoreSpeed = newScoreSpeed;
        component.ScoreDistance = newScoreDistance;
        component.ScoreHeight = newScoreHeight;
        component.ScoreHandicapTime = newScoreHandicapTime;
        component.StrokeCollision = newStrokeCollision;
        component.CollisionPlayerId = newCollisionPlayerId;
        component.CollisionBallId = newCollisionBallId;
        // Attaching comes last, after every field is set, so no group or listener that fires on
        // the add can observe a half-filled component.
        AddComponent(index, component);
    }

    /// <summary>
    /// Takes the same 32 arguments as AddBallRemoteState but works whether or not the slot is
    /// filled. Entitas ReplaceComponent adds the component when the slot is empty; otherwise it
    /// swaps the new one in and returns the previous instance to the pool. Each call builds a fresh
    /// component rather than editing the current one, so a reference read from ballRemoteState
    /// before the call goes stale afterward and may later be handed out again by the pool.
    /// </summary>
    public void ReplaceBallRemoteState(short newId, bool newHasOwner, short newOwnerId, int newSimulationTick, bool newIsInGame, bool newHasFlightState, bool newFlying, bool newServeThrowing, bool newServing, bool newValidTrajectory, bool newLandInbounds, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newInitialPosition, float newParametricTime, float newTimeSinceStrokeBegin, float newGravity, float newPower, UnityEngine.Vector3 newRestitution, UnityEngine.Vector3 newTerminalVelocity, bool newStrokeContact, int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables, int newScore, int newScoreSpeed, int newScoreDistance, int newScoreHeight, int newScoreHandicapTime, bool newStrokeCollision, int newCollisionPlayerId, int newCollisionBallId) {
        var index = RemoteStateComponentsLookup.BallRemoteState;
        // The same pooled-instance rule holds as in AddBallRemoteState: every field must be
        // written because the object may be recycled.
        var component = CreateComponent<BallRemoteStateComponent>(index);
        component.Id = newId;
        component.HasOwner = newHasOwner;
        component.OwnerId = newOwnerId;
        component.SimulationTick = newSimulationTick;
        component.IsInGame = newIsInGame;
        component.HasFlightState = newHasFlightState;
        component.Flying = newFlying;
        component.ServeThrowing = newServeThrowing;
        component.Serving = newServing;
        component.ValidTrajectory = newValidTrajectory;
        component.LandInbounds = newLandInbounds;
        component.InitialVelocity = newInitialVelocity;
        component.InitialPosition = newInitialPosition;
        component.ParametricTime = newParametricTime;
        component.TimeSinceStrokeBegin = newTimeSinceStrokeBegin;
        component.Gravity = newGravity;
        component.Power = newPower;
        component.Restitution = newRestitution;
        component.TerminalVelocity = newTerminalVelocity;
        component.StrokeContact = newStrokeContact;
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        component.Score = newScore;
        component.ScoreSpeed = newScoreSpeed;
        component.ScoreDistance = newScoreDistance;
        component.ScoreHeight = newScoreHeight;
        component.ScoreHandicapTime = newScoreHandicapTime;
        component.StrokeCollision = newStrokeCollision;
        component.CollisionPlayerId = newCollisionPlayerId;
        component.CollisionBallId = newCollisionBallId;
        // The new instance is always a different object from the one in the slot. The call
        // therefore registers as a replacement, and the old component goes back to the pool for
        // reuse.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas RemoveComponent throws when the slot is empty, so guard with hasBallRemoteState if
    /// the component may already be gone. The removed instance returns to the pool and must not be
    /// used afterward.
    /// </summary>
    public void RemoveBallRemoteState() {
        RemoveComponent(RemoteStateComponentsLookup.BallRemoteState);
    }

    /// <summary>
    /// Throws when no emoji input is attached; test hasEmojiInput first, as with the ball state
    /// getter.
    /// </summary>
    public EmojiInputComponent emojiInput { get { return (EmojiInputComponent)GetComponent(RemoteStateComponentsLookup.EmojiInput); } }
    public bool hasEmojiInput { get { return HasComponent(RemoteStateComponentsLookup.EmojiInput); } }

    /// <summary>
    /// Sets all three fields on a possibly recycled instance before attaching it. Like every Add
    /// method here, it throws if the entity already carries an emoji input.
    /// </summary>
    public void AddEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
        var index = RemoteStateComponentsLookup.EmojiInput;
        var component = CreateComponent<EmojiInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        // The string is stored exactly as passed; nothing here checks it for null or any
        // particular value.
        component.EmojiId = newEmojiId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this when an emoji input may already be attached: it adds when the slot is empty and
    /// otherwise swaps in a new instance, sending the old one back to the pool.
    /// </summary>
    public void ReplaceEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
        var index = RemoteStateComponentsLookup.EmojiInput;
        var component = CreateComponent<EmojiInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.EmojiId = newEmojiId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails in Entitas when no emoji input is attached, so callers that clear inputs
    /// unconditionally should test hasEmojiInput first.
    /// </summary>
    public void RemoveEmojiInput() {
        RemoveComponent(RemoteStateComponentsLookup.EmojiInput);
    }

    public ForfeitInputComponent forfeitInput { get { return (ForfeitInputComponent)GetComponent(RemoteStateComponentsLookup.ForfeitInput); } }
    public bool hasForfeitInput { get { return HasComponent(RemoteStateComponentsLookup.ForfeitInput); } }

    /// <summary>
    /// Records which owner forfeited and on which simulation tick. It throws if a forfeit input is
    /// already attached, so a second forfeit for the same entity needs ReplaceForfeitInput.
    /// </summary>
    public void AddForfeitInput(int newSimulationTick, int newOwnerId) {
        var index = RemoteStateComponentsLookup.ForfeitInput;
        var component = CreateComponent<ForfeitInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Overwrites both fields on a fresh instance whether or not a forfeit input exists, which
    /// makes repeated forfeit messages for one entity harmless to apply.
    /// </summary>
    public void ReplaceForfeitInput(int newSimulationTick, int newOwnerId) {
        var index = RemoteStateComponentsLookup.ForfeitInput;
        var component = CreateComponent<ForfeitInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    public void RemoveForfeitInput() {
        RemoveComponent(RemoteStateComponentsLookup.ForfeitInput);
    }

    /// <summary>
    /// Throws when the entity has no game state; hasGameStateRemoteState is the guard.
    /// </summary>
    public GameStateRemoteStateComponent gameStateRemoteState { get { return (GameStateRemoteStateComponent)GetComponent(RemoteStateComponentsLookup.GameStateRemoteState); } }
    public bool hasGameStateRemoteState { get { return HasComponent(RemoteStateComponentsLookup.GameStateRemoteState); } }

    /// <summary>
    /// Fills all 22 game-state fields, including both team scores and the timer, and attaches them
    /// in one step so readers never see scores from one state mixed with flags from another. The
    /// Team arguments are stored as given; nothing here checks them against each other, such as the
    /// scoring team against the winner team.
    /// </summary>
    public void AddGameStateRemoteState(int newSimulationTick, bool newServe, int newServeServerId, int newServeDuration, bool newPoint, Team newScoringTeam, bool newFault, bool newLet, bool newOfficialReview, bool newIntermission, bool newCleared, bool newGameEnded, Team newWinnerTeam, int newRally, bool newRetryServe, bool newStartRally, int newServerId, int newServingTimesTried, int newScoreTeamA, int newScoreTeamB, bool newFixedTimer, int newTimerTicks) {
        var index = RemoteStateComponentsLookup.GameStateRemoteState;
        // A pooled instance may come back with old flags and scores, which is why none of the
        // assignments below may be dropped.
        var component = CreateComponent<GameStateRemoteStateComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.Serve = newServe;
        component.ServeServerId = newServeServerId;
        component.ServeDuration = newServeDuration;
        component.Point = newPoint;
        component.ScoringTeam = newScoringTeam;
        component.Fault = newFault;
        component.Let = newLet;
        component.OfficialReview = newOfficialReview;
        component.Intermission = newIntermission;
        component.Cleared = newCleared;
        component.GameEnded = newGameEnded;
        component.WinnerTeam = newWinnerTeam;
        component.Rally = newRally;
        component.RetryServe = newRetryServe;
        component.StartRally = newStartRally;
        component.ServerId = newServerId;
        component.ServingTimesTried = newServingTimesTried;
        component.ScoreTeamA = newScoreTeamA;
        component.ScoreTeamB = newScoreTeamB;
        component.FixedTimer = newFixedTimer;
        component.TimerTicks = newTimerTicks;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the game state in a single call. A caller applying a stream of states does not
    /// need to know whether one was already present, but each call allocates or pops a new
    /// component instead of editing the current one.
    /// </summary>
    public void ReplaceGameStateRemoteState(int newSimulationTick, bool newServe, int newServeServerId, int newServeDuration, bool newPoint, Team newScoringTeam, bool newFault, bool newLet, bool newOfficialReview, bool newIntermission, bool newCleared, bool newGameEnded, Team newWinnerTeam, int newRally, bool newRetryServe, bool newStartRally, int newServerId, int newServingTimesTried, int newScoreTeamA, int newScoreTeamB, bool newFixedTimer, int newTimerTicks) {
        var index = RemoteStateComponentsLookup.GameStateRemoteState;
        var component = CreateComponent<GameStateRemoteStateComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.Serve = newServe;
        component.ServeServerId = newServeServerId;
        component.ServeDuration = newServeDuration;
        component.Point = newPoint;
        component.ScoringTeam = newScoringTeam;
        component.Fault = newFault;
        component.Let = newLet;
        component.OfficialReview = newOfficialReview;
        component.Intermission = newIntermission;
        component.Cleared = newCleared;
        component.GameEnded = newGameEnded;
        component.WinnerTeam = newWinnerTeam;
        component.Rally = newRally;
        component.RetryServe = newRetryServe;
        component.StartRally = newStartRally;
        component.ServerId = newServerId;
        component.ServingTimesTried = newServingTimesTried;
        component.ScoreTeamA = newScoreTeamA;
        component.ScoreTeamB = newScoreTeamB;
        component.FixedTimer = newFixedTimer;
        component.TimerTicks = newTimerTicks;
        // The previous game-state component is returned to the pool here, so any reference to it
        // kept elsewhere no longer describes this entity.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas when there is no game state to remove.
    /// </summary>
    public void RemoveGameStateRemoteState() {
        RemoveComponent(RemoteStateComponentsLookup.GameStateRemoteState);
    }

    /// <summary>
    /// Throws when no move input is attached; check hasMoveInput first.
    /// </summary>
    public MoveInputComponent moveInput { get { return (MoveInputComponent)GetComponent(RemoteStateComponentsLookup.MoveInput); } }
    public bool hasMoveInput { get { return HasComponent(RemoteStateComponentsLookup.MoveInput); } }

    /// <summary>
    /// Stores the owner, tick, target position and rally number together. It throws if a move input
    /// is already present, so a newer move for the same entity must go through ReplaceMoveInput.
    /// </summary>
    public void AddMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = RemoteStateComponentsLookup.MoveInput;
        var component = CreateComponent<MoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the move input or swaps in a new one with all four fields rewritten. This suits move
    /// inputs, which can replace an earlier one for the same entity before it is consumed.
    /// </summary>
    public void ReplaceMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = RemoteStateComponentsLookup.MoveInput;
        var component = CreateComponent<MoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when the slot is empty; guard with hasMoveInput when removal may happen twice.
    /// </summary>
    public void RemoveMoveInput() {
        RemoveComponent(RemoteStateComponentsLookup.MoveInput);
    }

    /// <summary>
    /// Throws when the entity has no player state; hasPlayerRemoteState is the guard.
    /// </summary>
    public PlayerRemoteStateComponent playerRemoteState { get { return (PlayerRemoteStateComponent)GetComponent(RemoteStateComponentsLookup.PlayerRemoteState); } }
    public bool hasPlayerRemoteState { get { return HasComponent(RemoteStateComponentsLookup.PlayerRemoteState); } }

    /// <summary>
    /// Copies all 54 player fields into one component, covering movement, reception, stamina,
    /// stroke, scoring and emoji values, and attaches it atomically. As with the other Add methods,
    /// it throws if a player state is already attached. The emoji string is stored as passed
    /// without any check.
    /// </summary>
    public void AddPlayerRemoteState(short newId, UnityEngine.Vector3 newLastInputPosition, int newSimulationTick, Team newTeam, bool newMoving, UnityEngine.Vector3 newParametricInitialPosition, float newParametricTime, UnityEngine.Vector3 newMovementTargetPosition, float newMovementSpeed, UnityEngine.Vector3 newPosition, float newSpeed, bool newBallReception, UnityEngine.Vector3 newReceivePosition, bool newLetReception, float newLetReceptionTimeLeft, UnityEngine.Vector3 newLetReceptionPosition, float newTimeSurplus, bool newWaitingResponseTime, float newInitialResponseTime, float newResponseTimeLeft, bool newWaitingRecoverTime, float newInitialRecoverTime, float newRecoverTimeLeft, bool newJogging, bool newMovementHandicap, float newMovementHandicapValue, bool newStamina, float newStaminaMaxValue, float newStaminaCurrentValue, float newStaminaRallyValue, bool newLockedMovement, bool newStroker, bool newReceiver, bool newServing, bool newServer, int newServeCount, int newScore, bool newStroking, int newStrokeStartTick, StrokeType newStrokeType, UnityEngine.Vector3 newStrokeInitialVelocity, bool newStroked, bool newTimeToOpponentStrike, float newTimeToOpponentStrikeValue, bool newIsFastAutomaticWalker, bool newHandicappedReach, bool newPowerDump, bool newStrokeContact, int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables, bool newShowEmoji, string newEmojiId) {
        var index = RemoteStateComponentsLookup.PlayerRemoteState;
        // The component may be recycled from the pool, so every one of the 54 fields is assigned.
        // A field added to PlayerRemoteStateComponent but missed here and in
        // ReplacePlayerRemoteState would keep another player's old value.
        var component = CreateComponent<PlayerRemoteStateComponent>(index);
        component.Id = newId;
        component.LastInputPosition = newLastInputPosition;
        component.SimulationTick = newSimulationTick;
        component.Team = newTeam;
        component.Moving = newMoving;
        component.ParametricInitialPosition = newParametricInitialPosition;
        component.ParametricTime = newParametricTime;
        component.MovementTargetPosition = newMovementTargetPosition;
        component.MovementSpeed = newMovementSpeed;
        component.Position = newPosition;
        component.Speed = newSpeed;
        component.BallReception = newBallReception;
        component.ReceivePosition = newReceivePosition;
        component.LetReception = newLetReception;
        component.LetReceptionTimeLeft = newLetReceptionTimeLeft;
        component.LetReceptionPosition = newLetReceptionPosition;
        component.TimeSurplus = newTimeSurplus;
        component.WaitingResponseTime = newWaitingResponseTime;
        component.InitialResponseTime = newInitialResponseTime;
        component.ResponseTimeLeft = newResponseTimeLeft;
        component.WaitingRecoverTime = newWaitingRecoverTime;
        component.InitialRecoverTime = newInitialRecoverTime;
        component.RecoverTimeLeft = newRecoverTimeLeft;
        component.Jogging = newJogging;
        component.MovementHandicap = newMovementHandicap;
        component.MovementHandicapValue = newMovementHandicapValue;
        component.Stamina = newStamina;
        component.StaminaMaxValue = newStaminaMaxValue;
        component.StaminaCurrentValue = newStaminaCurrentValue;
        component.StaminaRallyValue = newStaminaRallyValue;
        component.LockedMovement = newLockedMovement;
        component.Stroker = newStroker;
        component.Receiver = newReceiver;
        component.Serving = newServing;
        component.Server = newServer;
        component.ServeCount = newServeCount;
        component.Score = newScore;
        component.Stroking = newStroking;
        component.StrokeStartTick = newStrokeStartTick;
        component.StrokeType = newStrokeType;
        component.StrokeInitialVelocity = newStrokeInitialVelocity;
        component.Stroked = newStroked;
        component.TimeToOpponentStrike = newTimeToOpponentStrike;
        component.TimeToOpponentStrikeValue = newTimeToOpponentStrikeValue;
        component.IsFastAutomaticWalker = newIsFastAutomaticWalker;
        component.HandicappedReach = newHandicappedReach;
        component.PowerDump = newPowerDump;
        component.StrokeContact = newStrokeContact;
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        component.ShowEmoji = newShowEmoji;
        component.EmojiId = newEmojiId;
        // Attached only after the last field is written, so listeners that fire on the add see a
        // complete player state.
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the player state when missing or swaps in a freshly filled instance. It takes exactly
    /// the same argument list as AddPlayerRemoteState, so the two assignment lists must be kept in
    /// step when the component changes.
    /// </summary>
    public void ReplacePlayerRemoteState(short newId, UnityEngine.Vector3 newLastInputPosition, int newSimulationTick, Team newTeam, bool newMoving, UnityEngine.Vector3 newParametricInitialPosition, float newParametricTime, UnityEngine.Vector3 newMovementTargetPosition, float newMovementSpeed, UnityEngine.Vector3 newPosition, float newSpeed, bool newBallReception, UnityEngine.Vector3 newReceivePosition, bool newLetReception, float newLetReceptionTimeLeft, UnityEngine.Vector3 newLetReceptionPosition, float newTimeSurplus, bool newWaitingResponseTime, float newInitialResponseTime, float newResponseTimeLeft, bool newWaitingRecoverTime, float newInitialRecoverTime, float newRecoverTimeLeft, bool newJogging, bool newMovementHandicap, float newMovementHandicapValue, bool newStamina, float newStaminaMaxValue, float newStaminaCurrentValue, float newStaminaRallyValue, bool newLockedMovement, bool newStroker, bool newReceiver, bool newServing, bool newServer, int newServeCount, int newScore, bool newStroking, int newStrokeStartTick, StrokeType newStrokeType, UnityEngine.Vector3 newStrokeInitialVelocity, bool newStroked, bool newTimeToOpponentStrike, float newTimeToOpponentStrikeValue, bool newIsFastAutomaticWalker, bool newHandicappedReach, bool newPowerDump, bool newStrokeContact, int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables, bool newShowEmoji, string newEmojiId) {
        var index = RemoteStateComponentsLookup.PlayerRemoteState;
        var component = CreateComponent<PlayerRemoteStateComponent>(index);
        component.Id = newId;
        component.LastInputPosition = newLastInputPosition;
        component.SimulationTick = newSimulationTick;
        component.Team = newTeam;
        component.Moving = newMoving;
        component.ParametricInitialPosition = newParametricInitialPosition;
        component.ParametricTime = newParametricTime;
        component.MovementTargetPosition = newMovementTargetPosition;
        component.MovementSpeed = newMovementSpeed;
        component.Position = newPosition;
        component.Speed = newSpeed;
        component.BallReception = newBallReception;
        component.ReceivePosition = newReceivePosition;
        component.LetReception = newLetReception;
        component.LetReceptionTimeLeft = newLetReceptionTimeLeft;
        component.LetReceptionPosition = newLetReceptionPosition;
        component.TimeSurplus = newTimeSurplus;
        component.WaitingResponseTime = newWaitingResponseTime;
        component.InitialResponseTime = newInitialResponseTime;
        component.ResponseTimeLeft = newResponseTimeLeft;
        component.WaitingRecoverTime = newWaitingRecoverTime;
        component.InitialRecoverTime = newInitialRecoverTime;
        component.RecoverTimeLeft = newRecoverTimeLeft;
        component.Jogging = newJogging;
        component.MovementHandicap = newMovementHandicap;
        component.MovementHandicapValue = newMovementHandicapValue;
        component.Stamina = newStamina;
        component.StaminaMaxValue = newStaminaMaxValue;
        component.StaminaCurrentValue = newStaminaCurrentValue;
        component.StaminaRallyValue = newStaminaRallyValue;
        component.LockedMovement = newLockedMovement;
        component.Stroker = newStroker;
        component.Receiver = newReceiver;
        component.Serving = newServing;
        component.Server = newServer;
        component.ServeCount = newServeCount;
        component.Score = newScore;
        component.Stroking = newStroking;
        component.StrokeStartTick = newStrokeStartTick;
        component.StrokeType = newStrokeType;
        component.StrokeInitialVelocity = newStrokeInitialVelocity;
        component.Stroked = newStroked;
        component.TimeToOpponentStrike = newTimeToOpponentStrike;
        component.TimeToOpponentStrikeValue = newTimeToOpponentStrikeValue;
        component.IsFastAutomaticWalker = newIsFastAutomaticWalker;
        component.HandicappedReach = newHandicappedReach;
        component.PowerDump = newPowerDump;
        component.StrokeContact = newStrokeContact;
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        component.ShowEmoji = newShowEmoji;
        component.EmojiId = newEmojiId;
        // The replaced player component returns to the pool here; do not keep using a reference to
        // it.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas when the entity holds no player state.
    /// </summary>
    public void RemovePlayerRemoteState() {
        RemoveComponent(RemoteStateComponentsLookup.PlayerRemoteState);
    }

    /// <summary>
    /// A single shared instance, used whenever the Processed pool is empty. The marker carries no
    /// fields, so many entities can hold the same object at once without affecting each other.
    /// </summary>
    static readonly ProcessedComponent processedComponent = new ProcessedComponent();

    /// <summary>
    /// Presence of the component is the whole value: the getter is just a has-check, and the setter
    /// adds or removes the marker.
    /// </summary>
    public bool isProcessed {
        get { return HasComponent(RemoteStateComponentsLookup.Processed); }
        set {
            // This guard makes assignment idempotent: setting true when the marker is present, or
            // false when it is absent, does nothing. It also keeps AddComponent from throwing on a
            // filled slot and RemoveComponent from throwing on an empty one. For example,
            // isProcessed = true on an entity without the marker adds it; a second isProcessed =
            // true sees value equal to the current state and returns at once.
            if (value != isProcessed) {
                var index = RemoteStateComponentsLookup.Processed;
                if (value) {
                    // A pooled instance is preferred, with the shared static object as fallback.
                    // Either choice is fine because all Processed instances are identical and
                    // empty.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : processedComponent;

                    AddComponent(index, component);
                } else {
                    // Removal returns the instance to the pool, so the shared static object can
                    // itself enter the pool and later be popped for another entity. That is
                    // harmless only because the marker holds no data.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Throws when no receive-ball input is attached; check hasReceiveBallInput first.
    /// </summary>
    public ReceiveBallInputComponent receiveBallInput { get { return (ReceiveBallInputComponent)GetComponent(RemoteStateComponentsLookup.ReceiveBallInput); } }
    public bool hasReceiveBallInput { get { return HasComponent(RemoteStateComponentsLookup.ReceiveBallInput); } }

    /// <summary>
    /// Records the owner and tick of the receive request. It throws if one is already attached, so
    /// a repeated request for the same entity needs ReplaceReceiveBallInput.
    /// </summary>
    public void AddReceiveBallInput(int newSimulationTick, int newOwnerId) {
        var index = RemoteStateComponentsLookup.ReceiveBallInput;
        var component = CreateComponent<ReceiveBallInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the receive-ball input with both fields rewritten, sending any previous
    /// instance back to the pool.
    /// </summary>
    public void ReplaceReceiveBallInput(int newSimulationTick, int newOwnerId) {
        var index = RemoteStateComponentsLookup.ReceiveBallInput;
        var component = CreateComponent<ReceiveBallInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when the slot is empty; guard with hasReceiveBallInput if the input may already have
    /// been consumed.
    /// </summary>
    public void RemoveReceiveBallInput() {
        RemoveComponent(RemoteStateComponentsLookup.ReceiveBallInput);
    }

    /// <summary>
    /// Throws when no ball resync request is attached; hasResyncBall is the guard.
    /// </summary>
    public ResyncBallComponent resyncBall { get { return (ResyncBallComponent)GetComponent(RemoteStateComponentsLookup.ResyncBall); } }
    public bool hasResyncBall { get { return HasComponent(RemoteStateComponentsLookup.ResyncBall); } }

    /// <summary>
    /// Holds only the id to resync, stored as an int even though the ball state keeps its own id as
    /// a short. Throws if a ball resync is already attached.
    /// </summary>
    public void AddResyncBall(int newId) {
        var index = RemoteStateComponentsLookup.ResyncBall;
        var component = CreateComponent<ResyncBallComponent>(index);
        component.Id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the resync request or overwrites it with a new id, so a second request for a different
    /// ball replaces the first rather than failing.
    /// </summary>
    public void ReplaceResyncBall(int newId) {
        var index = RemoteStateComponentsLookup.ResyncBall;
        var component = CreateComponent<ResyncBallComponent>(index);
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas when there is no ball resync to remove.
    /// </summary>
    public void RemoveResyncBall() {
        RemoveComponent(RemoteStateComponentsLookup.ResyncBall);
    }

    /// <summary>
    /// Shared fallback instance for the data-free ResyncGameState marker, used the same way as the
    /// Processed instance above.
    /// </summary>
    static readonly ResyncGameStateComponent resyncGameStateComponent = new ResyncGameStateComponent();

    /// <summary>
    /// Behaves like isProcessed: reading tests for the marker, and writing adds or removes it only
    /// when the value actually changes, so repeated assignments neither throw nor add twice.
    /// </summary>
    public bool isResyncGameState {
        get { return HasComponent(RemoteStateComponentsLookup.ResyncGameState); }
        set {
            if (value != isResyncGameState) {
                var index = RemoteStateComponentsLookup.ResyncGameState;
                if (value) {
                    // A pooled marker is reused when available; otherwise the static instance is
                    // attached, which is safe to share because it carries no fields.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : resyncGameStateComponent;

                    AddComponent(index, component);
                } else {
                    // The removed marker returns to the pool, which may include the shared static
                    // object.
                    RemoveComponent(index);
                }
            }
        }
    }

    /// <summary>
    /// Throws when no player resync request is attached; check hasResyncPlayer first.
    /// </summary>
    public ResyncPlayerComponent resyncPlayer { get { return (ResyncPlayerComponent)GetComponent(RemoteStateComponentsLookup.ResyncPlayer); } }
    public bool hasResyncPlayer { get { return HasComponent(RemoteStateComponentsLookup.ResyncPlayer); } }

    /// <summary>
    /// Stores the player id to resync as an int and throws if a player resync is already present.
    /// </summary>
    public void AddResyncPlayer(int newId) {
        var index = RemoteStateComponentsLookup.ResyncPlayer;
        var component = CreateComponent<ResyncPlayerComponent>(index);
        component.Id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or replaces the player resync id, so the latest request for this entity wins.
    /// </summary>
    public void ReplaceResyncPlayer(int newId) {
        var index = RemoteStateComponentsLookup.ResyncPlayer;
        var component = CreateComponent<ResyncPlayerComponent>(index);
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when there is no player resync to remove.
    /// </summary>
    public void RemoveResyncPlayer() {
        RemoveComponent(RemoteStateComponentsLookup.ResyncPlayer);
    }

    /// <summary>
    /// Throws when no recipient is attached; hasResyncRecipient is the guard.
    /// </summary>
    public ResyncRecipientComponent resyncRecipient { get { return (ResyncRecipientComponent)GetComponent(RemoteStateComponentsLookup.ResyncRecipient); } }
    public bool hasResyncRecipient { get { return HasComponent(RemoteStateComponentsLookup.ResyncRecipient); } }

    /// <summary>
    /// Stores a single recipient id; an entity can carry only one, and a second Add throws.
    /// </summary>
    public void AddResyncRecipient(int newRecipientId) {
        var index = RemoteStateComponentsLookup.ResyncRecipient;
        var component = CreateComponent<ResyncRecipientComponent>(index);
        component.RecipientId = newRecipientId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites the recipient id, so pointing an existing resync at a different recipient
    /// goes through here.
    /// </summary>
    public void ReplaceResyncRecipient(int newRecipientId) {
        var index = RemoteStateComponentsLookup.ResyncRecipient;
        var component = CreateComponent<ResyncRecipientComponent>(index);
        component.RecipientId = newRecipientId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when no recipient is attached.
    /// </summary>
    public void RemoveResyncRecipient() {
        RemoveComponent(RemoteStateComponentsLookup.ResyncRecipient);
    }

    /// <summary>
    /// Throws when no stroke input is attached; check hasStrokeInput first.
    /// </summary>
    public StrokeInputComponent strokeInput { get { return (StrokeInputComponent)GetComponent(RemoteStateComponentsLookup.StrokeInput); } }
    public bool hasStrokeInput { get { return HasComponent(RemoteStateComponentsLookup.StrokeInput); } }

    /// <summary>
    /// Bundles the owner, tick, initial velocity, target and the three swipe measures into one
    /// component. All seven are written because the instance may be recycled, and the method throws
    /// if a stroke input is already attached.
    /// </summary>
    public void AddStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = RemoteStateComponentsLookup.StrokeInput;
        var component = CreateComponent<StrokeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.InitialVelocity = newInitialVelocity;
        component.TargetPosition = newTargetPosition;
        component.SwipeNormalizedSpeed = newSwipeNormalizedSpeed;
        component.SwipeDirection = newSwipeDirection;
        component.SwipeLength = newSwipeLength;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the stroke input or swaps in a new one with all seven fields rewritten. A caller that
    /// may get a second stroke before the first is consumed should use this rather than
    /// AddStrokeInput.
    /// </summary>
    public void ReplaceStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = RemoteStateComponentsLookup.StrokeInput;
        var component = CreateComponent<StrokeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.InitialVelocity = newInitialVelocity;
        component.TargetPosition = newTargetPosition;
        component.SwipeNormalizedSpeed = newSwipeNormalizedSpeed;
        component.SwipeDirection = newSwipeDirection;
        component.SwipeLength = newSwipeLength;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when the slot is empty; guard with hasStrokeInput if removal can happen twice.
    /// </summary>
    public void RemoveStrokeInput() {
        RemoveComponent(RemoteStateComponentsLookup.StrokeInput);
    }

    /// <summary>
    /// Throws when no throw input is attached; hasThrowInput is the guard.
    /// </summary>
    public ThrowInputComponent throwInput { get { return (ThrowInputComponent)GetComponent(RemoteStateComponentsLookup.ThrowInput); } }
    public bool hasThrowInput { get { return HasComponent(RemoteStateComponentsLookup.ThrowInput); } }

    /// <summary>
    /// Records the owner and tick of the throw and throws if a throw input is already present.
    /// </summary>
    public void AddThrowInput(int newSimulationTick, int newOwnerId) {
        var index = RemoteStateComponentsLookup.ThrowInput;
        var component = CreateComponent<ThrowInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps the throw input, returning any previous instance to the pool.
    /// </summary>
    public void ReplaceThrowInput(int newSimulationTick, int newOwnerId) {
        var index = RemoteStateComponentsLookup.ThrowInput;
        var component = CreateComponent<ThrowInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails in Entitas when no throw input is attached.
    /// </summary>
    public void RemoveThrowInput() {
        RemoveComponent(RemoteStateComponentsLookup.ThrowInput);
    }

    /// <summary>
    /// Throws when the input is missing; check hasTimeToOpponentStrikeInput first.
    /// </summary>
    public TimeToOpponentStrikeInputComponent timeToOpponentStrikeInput { get { return (TimeToOpponentStrikeInputComponent)GetComponent(RemoteStateComponentsLookup.TimeToOpponentStrikeInput); } }
    public bool hasTimeToOpponentStrikeInput { get { return HasComponent(RemoteStateComponentsLookup.TimeToOpponentStrikeInput); } }

    /// <summary>
    /// Stores the owner, tick and a single float value with no range check here, and throws if such
    /// an input is already attached.
    /// </summary>
    public void AddTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
        var index = RemoteStateComponentsLookup.TimeToOpponentStrikeInput;
        var component = CreateComponent<TimeToOpponentStrikeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Value = newValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or overwrites the input so the most recent value for this entity is the one kept.
    /// </summary>
    public void ReplaceTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
        var index = RemoteStateComponentsLookup.TimeToOpponentStrikeInput;
        var component = CreateComponent<TimeToOpponentStrikeInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when the slot is empty; guard with hasTimeToOpponentStrikeInput before removing.
    /// </summary>
    public void RemoveTimeToOpponentStrikeInput() {
        RemoveComponent(RemoteStateComponentsLookup.TimeToOpponentStrikeInput);
    }
}
