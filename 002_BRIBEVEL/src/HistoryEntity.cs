/// <summary>
/// Keeps the game state of one entity in Entitas components, stored in 36 numbered slots from 0 to
/// 35, and gives typed access to each slot. Components that carry data share one pattern. A getter
/// casts the slot to its concrete type and a has-check tests the slot. Add and Replace take an
/// instance from the slot's pool through CreateComponent, write every field, then pass it to
/// AddComponent or ReplaceComponent; Remove empties the slot. Marker components are bool properties
/// that add or remove the marker only when the requested state differs from the current one, using
/// a pooled instance or else one static instance per marker.
/// </summary>
public sealed class HistoryEntity : Entitas.Entity, IBallEntity, IBallReceptionEntity, IClockEntity, IEmojiEntity, IEmojiInputEntity, IExpiredEntity, IFlightStateEntity, IForfeitInputEntity, IHandicappedReachEntity, IInGameEntity, IJoggingEntity, ILandInboundsEntity, ILetReceptionEntity, ILockedMovementEntity, IMoveInputEntity, IMovementEntity, IMovementHandicapEntity, IPlayerEntity, IPowerDumpEntity, IReceiveBallInputEntity, IReceiverEntity, IRecoverTimeEntity, IResponseTimeEntity, IServerEntity, IServingEntity, ISpeedEntity, IStaminaEntity, IStrokeContactEntity, IStrokedEntity, IStrokeInputEntity, IStrokerEntity, IStrokingEntity, IThrowInputEntity, ITimeToOpponentStrikeInputEntity, IValidTrajectoryEntity
    {
        /// <summary>
        /// Casts whatever sits in slot 0 to BallComponent, so check hasBall first; Entitas reports
        /// an error when asked for a component the entity does not have.
        /// </summary>
        public BallComponent ball { get { return (BallComponent)GetComponent(0); } }
        public bool hasBall { get { return HasComponent(0); } }

        /// <summary>
        /// Entitas rejects adding to a slot that is already filled, so this is for the first ball
        /// component only; later updates go through ReplaceBall.
        /// </summary>
        public void AddBall(int newId, float newParametricTime, float newRadiusInFlight) {
            var index = 0;
            // CreateComponent may return a recycled instance from slot 0's pool, so each of the
            // three fields below is assigned; a field left out would keep whatever value the
            // instance held from its earlier use.
            var component = CreateComponent<BallComponent>(index);
            component.Id = newId;
            component.ParametricTime = newParametricTime;
            component.RadiusInFlight = newRadiusInFlight;
            AddComponent(index, component);
        }

        /// <summary>
        /// Unlike AddBall, this works whether or not slot 0 is filled: ReplaceComponent adds when
        /// the slot is empty, and otherwise swaps in the new instance and returns the old one to
        /// the pool.
        /// </summary>
        public void ReplaceBall(int newId, float newParametricTime, float newRadiusInFlight) {
            var index = 0;
            var component = CreateComponent<BallComponent>(index);
            component.Id = newId;
            component.ParametricTime = newParametricTime;
            component.RadiusInFlight = newRadiusInFlight;
            // The whole component is swapped rather than edited in place, so Entitas raises its
            // replacement event and anything watching slot 0 sees the new Id, ParametricTime and
            // RadiusInFlight together.
            ReplaceComponent(index, component);
        }

        /// <summary>
        /// Removing an absent component is an error in Entitas, so guard with hasBall; the removed
        /// instance goes back to slot 0's pool, where a later CreateComponent can reuse it.
        /// </summary>
        public void RemoveBall() {
            RemoveComponent(0);
        }

        public BallReceptionComponent ballReception { get { return (BallReceptionComponent)GetComponent(1); } }
        public bool hasBallReception { get { return HasComponent(1); } }

        /// <summary>
        /// Vector3 is a struct, so the position is copied into the component; changing the caller's
        /// vector afterwards does not move the stored reception point.
        /// </summary>
        public void AddBallReception(UnityEngine.Vector3 newPosition) {
            var index = 1;
            var component = CreateComponent<BallReceptionComponent>(index);
            component.Position = newPosition;
            AddComponent(index, component);
        }

        /// <summary>
        /// There is no equality check, so replacing with the same position still swaps instances
        /// and raises a replacement event.
        /// </summary>
        public void ReplaceBallReception(UnityEngine.Vector3 newPosition) {
            var index = 1;
            var component = CreateComponent<BallReceptionComponent>(index);
            component.Position = newPosition;
            ReplaceComponent(index, component);
        }

        public void RemoveBallReception() {
            RemoveComponent(1);
        }

        public ClockComponent clock { get { return (ClockComponent)GetComponent(2); } }
        public bool hasClock { get { return HasComponent(2); } }

        /// <summary>
        /// Slot 2 holds a single int tick; add it once per entity and move it forward with
        /// ReplaceClock.
        /// </summary>
        public void AddClock(int newTick) {
            var index = 2;
            var component = CreateComponent<ClockComponent>(index);
            component.Tick = newTick;
            AddComponent(index, component);
        }

        /// <summary>
        /// To step the clock, read clock.Tick and pass the next value, for example 41 becomes
        /// ReplaceClock(42); calling AddClock again would fail because slot 2 is already filled.
        /// </summary>
        public void ReplaceClock(int newTick) {
            var index = 2;
            var component = CreateComponent<ClockComponent>(index);
            component.Tick = newTick;
            ReplaceComponent(index, component);
        }

        public void RemoveClock() {
            RemoveComponent(2);
        }

        public EmojiComponent emoji { get { return (EmojiComponent)GetComponent(3); } }
        public bool hasEmoji { get { return HasComponent(3); } }

        /// <summary>
        /// Both values are stored exactly as passed; neither a null nor an empty EmojiId is checked
        /// here.
        /// </summary>
        public void AddEmoji(bool newShowEmoji, string newEmojiId) {
            var index = 3;
            var component = CreateComponent<EmojiComponent>(index);
            component.ShowEmoji = newShowEmoji;
            component.EmojiId = newEmojiId;
            AddComponent(index, component);
        }

        /// <summary>
        /// ShowEmoji and EmojiId are replaced together, so hiding the emoji still needs the current
        /// id passed again or the id is overwritten.
        /// </summary>
        public void ReplaceEmoji(bool newShowEmoji, string newEmojiId) {
            var index = 3;
            var component = CreateComponent<EmojiComponent>(index);
            component.ShowEmoji = newShowEmoji;
            component.EmojiId = newEmojiId;
            ReplaceComponent(index, component);
        }

        public void RemoveEmoji() {
            RemoveComponent(3);
        }

        public EmojiInputComponent emojiInput { get { return (EmojiInputComponent)GetComponent(4); } }
        public bool hasEmojiInput { get { return HasComponent(4); } }

        /// <summary>
        /// Slot 4 bundles the simulation tick, owner id and emoji id of one input; nothing here
        /// checks that the owner or tick exist.
        /// </summary>
        public void AddEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
            var index = 4;
            var component = CreateComponent<EmojiInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            component.EmojiId = newEmojiId;
            AddComponent(index, component);
        }

        public void ReplaceEmojiInput(int newSimulationTick, int newOwnerId, string newEmojiId) {
            var index = 4;
            var component = CreateComponent<EmojiInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            component.EmojiId = newEmojiId;
            ReplaceComponent(index, component);
        }

        public void RemoveEmojiInput() {
            RemoveComponent(4);
        }

        /// <summary>
        /// A single instance shared by every HistoryEntity, used only when slot 5's pool is empty,
        /// so the same object can be attached to several entities at once.
        /// </summary>
        static readonly ExpiredComponent expiredComponent = new ExpiredComponent();

        /// <summary>
        /// Reading the flag is just a presence test on slot 5; there is no stored true or false
        /// value beyond the component being there.
        /// </summary>
        public bool isExpired {
            get { return HasComponent(5); }
            set {
                // Comparing with the current state makes repeated assignments do nothing: setting
                // true twice adds once, and setting false on an entity without the marker skips
                // RemoveComponent, which Entitas would treat as an error.
                if (value != isExpired) {
                    var index = 5;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        // With two released markers in the pool, Count is 2 and one is popped;
                        // with an empty pool Count is 0 and the shared static instance is added
                        // instead.
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : expiredComponent;
                        AddComponent(index, component);
                    } else {
                        // The removed instance goes into slot 5's pool, so a later true can pop it
                        // again instead of using the static instance.
                        RemoveComponent(index);
                    }
                }
            }
        }

        public FlightStateComponent flightState { get { return (FlightStateComponent)GetComponent(6); } }
        public bool hasFlightState { get { return HasComponent(6); } }

        /// <summary>
        /// All nine flight values are written at once; changing just one, such as IsLet, means
        /// passing the other eight again through ReplaceFlightState.
        /// </summary>
        public void AddFlightState(UnityEngine.Vector3 newInitialPosition, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newRestitution, TrajectoryMath.WorldConstants newConstants, float newRadiusInFlight, float newNetHeight, NewTennisBallTrajectory newTrajectory1, bool newIsLet, bool newCrossNet) {
            var index = 6;
            var component = CreateComponent<FlightStateComponent>(index);
            component.InitialPosition = newInitialPosition;
            component.InitialVelocity = newInitialVelocity;
            component.Restitution = newRestitution;
            component.Constants = newConstants;
            component.RadiusInFlight = newRadiusInFlight;
            component.NetHeight = newNetHeight;
            component.Trajectory1 = newTrajectory1;
            component.IsLet = newIsLet;
            component.CrossNet = newCrossNet;
            AddComponent(index, component);
        }

        /// <summary>
        /// Use this once slot 6 is filled. The new component replaces the old one whole, so a
        /// caller that wants to keep InitialPosition or Constants must read them from flightState
        /// and pass them back in.
        /// </summary>
        public void ReplaceFlightState(UnityEngine.Vector3 newInitialPosition, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newRestitution, TrajectoryMath.WorldConstants newConstants, float newRadiusInFlight, float newNetHeight, NewTennisBallTrajectory newTrajectory1, bool newIsLet, bool newCrossNet) {
            var index = 6;
            var component = CreateComponent<FlightStateComponent>(index);
            component.InitialPosition = newInitialPosition;
            component.InitialVelocity = newInitialVelocity;
            component.Restitution = newRestitution;
            component.Constants = newConstants;
            component.RadiusInFlight = newRadiusInFlight;
            component.NetHeight = newNetHeight;
            component.Trajectory1 = newTrajectory1;
            component.IsLet = newIsLet;
            component.CrossNet = newCrossNet;
            ReplaceComponent(index, component);
        }

        public void RemoveFlightState() {
            RemoveComponent(6);
        }

        public ForfeitInputComponent forfeitInput { get { return (ForfeitInputComponent)GetComponent(7); } }
        public bool hasForfeitInput { get { return HasComponent(7); } }

        /// <summary>
        /// Slot 7 records which owner forfeited and on which simulation tick; the two ints are
        /// stored unchecked.
        /// </summary>
        public void AddForfeitInput(int newSimulationTick, int newOwnerId) {
            var index = 7;
            var component = CreateComponent<ForfeitInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            AddComponent(index, component);
        }

        /// <summary>
        /// Both the tick and owner id are overwritten, so a replace with only a new tick must still
        /// repeat the owner.
        /// </summary>
        public void ReplaceForfeitInput(int newSimulationTick, int newOwnerId) {
            var index = 7;
            var component = CreateComponent<ForfeitInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            ReplaceComponent(index, component);
        }

        public void RemoveForfeitInput() {
            RemoveComponent(7);
        }

        static readonly HandicappedReachComponent handicappedReachComponent = new HandicappedReachComponent();

        /// <summary>
        /// Same presence-only flag pattern as isExpired, on slot 8, with its own static fallback
        /// instance.
        /// </summary>
        public bool isHandicappedReach {
            get { return HasComponent(8); }
            set {
                if (value != isHandicappedReach) {
                    var index = 8;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : handicappedReachComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public HistoryComponent history { get { return (HistoryComponent)GetComponent(9); } }
        public bool hasHistory { get { return HasComponent(9); } }

        /// <summary>
        /// Slot 9 holds an Id and a Tick. This class does not list IHistoryEntity among its
        /// interfaces, so the slot is reached through these members on the concrete type.
        /// </summary>
        public void AddHistory(int newId, int newTick) {
            var index = 9;
            var component = CreateComponent<HistoryComponent>(index);
            component.Id = newId;
            component.Tick = newTick;
            AddComponent(index, component);
        }

        /// <summary>
        /// Replacing keeps the slot filled while both values change together; a tick change, such
        /// as 10 to 11, still needs the same Id passed in.
        /// </summary>
        public void ReplaceHistory(int newId, int newTick) {
            var index = 9;
            var component = CreateComponent<HistoryComponent>(index);
            component.Id = newId;
            component.Tick = newTick;
            ReplaceComponent(index, component);
        }

        public void RemoveHistory() {
            RemoveComponent(9);
        }

        static readonly InGameComponent inGameComponent = new InGameComponent();

        /// <summary>
        /// Slot 10 marker; the setter adds or removes it only on a real change of state, like every
        /// marker here.
        /// </summary>
        public bool isInGame {
            get { return HasComponent(10); }
            set {
                if (value != isInGame) {
                    var index = 10;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : inGameComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        static readonly JoggingComponent joggingComponent = new JoggingComponent();

        /// <summary>
        /// Slot 11 marker with the same pooled-or-shared choice as the other markers.
        /// </summary>
        public bool isJogging {
            get { return HasComponent(11); }
            set {
                if (value != isJogging) {
                    var index = 11;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : joggingComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        static readonly LandInboundsComponent landInboundsComponent = new LandInboundsComponent();

        /// <summary>
        /// Slot 12 marker; setting it to false on an entity that never had it does nothing.
        /// </summary>
        public bool isLandInbounds {
            get { return HasComponent(12); }
            set {
                if (value != isLandInbounds) {
                    var index = 12;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : landInboundsComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public LetReceptionComponent letReception { get { return (LetReceptionComponent)GetComponent(13); } }
        public bool hasLetReception { get { return HasComponent(13); } }

        /// <summary>
        /// Slot 13 pairs a float countdown with a Vector3 position; the float has no range check,
        /// so zero or negative values are stored as given.
        /// </summary>
        public void AddLetReception(float newTimeLeft, UnityEngine.Vector3 newPosition) {
            var index = 13;
            var component = CreateComponent<LetReceptionComponent>(index);
            component.TimeLeft = newTimeLeft;
            component.Position = newPosition;
            AddComponent(index, component);
        }

        /// <summary>
        /// To count TimeLeft down, replace with the reduced value, for example 0.5 minus a 0.1 step
        /// gives ReplaceLetReception(0.4, position); the position must be passed again or it is
        /// lost.
        /// </summary>
        public void ReplaceLetReception(float newTimeLeft, UnityEngine.Vector3 newPosition) {
            var index = 13;
            var component = CreateComponent<LetReceptionComponent>(index);
            component.TimeLeft = newTimeLeft;
            component.Position = newPosition;
            ReplaceComponent(index, component);
        }

        public void RemoveLetReception() {
            RemoveComponent(13);
        }

        static readonly LockedMovementComponent lockedMovementComponent = new LockedMovementComponent();

        /// <summary>
        /// Slot 14 marker; the static lockedMovementComponent is used only when no released
        /// instance waits in the pool.
        /// </summary>
        public bool isLockedMovement {
            get { return HasComponent(14); }
            set {
                if (value != isLockedMovement) {
                    var index = 14;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : lockedMovementComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public MoveInputComponent moveInput { get { return (MoveInputComponent)GetComponent(15); } }
        public bool hasMoveInput { get { return HasComponent(15); } }

        /// <summary>
        /// Slot 15 carries four values from one move input; Rally is stored as an int beside the
        /// tick and owner, with no check between them.
        /// </summary>
        public void AddMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
            var index = 15;
            var component = CreateComponent<MoveInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            component.Position = newPosition;
            component.Rally = newRally;
            AddComponent(index, component);
        }

        /// <summary>
        /// All four fields are replaced together, so updating only the target position means
        /// repeating SimulationTick, OwnerId and Rally.
        /// </summary>
        public void ReplaceMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
            var index = 15;
            var component = CreateComponent<MoveInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            component.Position = newPosition;
            component.Rally = newRally;
            ReplaceComponent(index, component);
        }

        public void RemoveMoveInput() {
            RemoveComponent(15);
        }

        public MovementComponent movement { get { return (MovementComponent)GetComponent(16); } }
        public bool hasMovement { get { return HasComponent(16); } }

        /// <summary>
        /// Slot 16 stores a starting position, a parametric time, a target and a speed as given;
        /// nothing here checks that the speed is positive.
        /// </summary>
        public void AddMovement(UnityEngine.Vector3 newParametricInitialPosition, float newParametricTime, UnityEngine.Vector3 newTargetPosition, float newSpeed) {
            var index = 16;
            var component = CreateComponent<MovementComponent>(index);
            component.ParametricInitialPosition = newParametricInitialPosition;
            component.ParametricTime = newParametricTime;
            component.TargetPosition = newTargetPosition;
            component.Speed = newSpeed;
            AddComponent(index, component);
        }

        /// <summary>
        /// A fresh component is filled from the pool and swapped in, so a movement in progress is
        /// fully redefined by these four arguments.
        /// </summary>
        public void ReplaceMovement(UnityEngine.Vector3 newParametricInitialPosition, float newParametricTime, UnityEngine.Vector3 newTargetPosition, float newSpeed) {
            var index = 16;
            var component = CreateComponent<MovementComponent>(index);
            component.ParametricInitialPosition = newParametricInitialPosition;
            component.ParametricTime = newParametricTime;
            component.TargetPosition = newTargetPosition;
            component.Speed = newSpeed;
            ReplaceComponent(index, component);
        }

        public void RemoveMovement() {
            RemoveComponent(16);
        }

        public MovementHandicapComponent movementHandicap { get { return (MovementHandicapComponent)GetComponent(17); } }
        public bool hasMovementHandicap { get { return HasComponent(17); } }

        /// <summary>
        /// Slot 17 holds one float; any value, including zero or negative, is accepted.
        /// </summary>
        public void AddMovementHandicap(float newValue) {
            var index = 17;
            var component = CreateComponent<MovementHandicapComponent>(index);
            component.Value = newValue;
            AddComponent(index, component);
        }

        /// <summary>
        /// Replacing the single float is the only way to change the handicap while keeping the slot
        /// filled.
        /// </summary>
        public void ReplaceMovementHandicap(float newValue) {
            var index = 17;
            var component = CreateComponent<MovementHandicapComponent>(index);
            component.Value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveMovementHandicap() {
            RemoveComponent(17);
        }

        public PlayerComponent player { get { return (PlayerComponent)GetComponent(18); } }
        public bool hasPlayer { get { return HasComponent(18); } }

        /// <summary>
        /// Slot 18 stores a player Id and the last input position; the position is copied by value.
        /// </summary>
        public void AddPlayer(int newId, UnityEngine.Vector3 newLastInputPosition) {
            var index = 18;
            var component = CreateComponent<PlayerComponent>(index);
            component.Id = newId;
            component.LastInputPosition = newLastInputPosition;
            AddComponent(index, component);
        }

        /// <summary>
        /// Passing a new LastInputPosition also rewrites Id, so callers pass the current player.Id
        /// again to keep it.
        /// </summary>
        public void ReplacePlayer(int newId, UnityEngine.Vector3 newLastInputPosition) {
            var index = 18;
            var component = CreateComponent<PlayerComponent>(index);
            component.Id = newId;
            component.LastInputPosition = newLastInputPosition;
            ReplaceComponent(index, component);
        }

        public void RemovePlayer() {
            RemoveComponent(18);
        }

        static readonly PowerDumpComponent powerDumpComponent = new PowerDumpComponent();

        /// <summary>
        /// Slot 19 marker; like the other markers, a repeated true adds nothing and a false with no
        /// marker removes nothing.
        /// </summary>
        public bool isPowerDump {
            get { return HasComponent(19); }
            set {
                if (value != isPowerDump) {
                    var index = 19;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : powerDumpComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public ReceiveBallInputComponent receiveBallInput { get { return (ReceiveBallInputComponent)GetComponent(20); } }
        public bool hasReceiveBallInput { get { return HasComponent(20); } }

        /// <summary>
        /// Slot 20 holds the tick and owner of a receive-ball input, stored unchecked.
        /// </summary>
        public void AddReceiveBallInput(int newSimulationTick, int newOwnerId) {
            var index = 20;
            var component = CreateComponent<ReceiveBallInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            AddComponent(index, component);
        }

        /// <summary>
        /// Replaces both ints at once; a caller changing only the tick must repeat the owner.
        /// </summary>
        public void ReplaceReceiveBallInput(int newSimulationTick, int newOwnerId) {
            var index = 20;
            var component = CreateComponent<ReceiveBallInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            ReplaceComponent(index, component);
        }

        public void RemoveReceiveBallInput() {
            RemoveComponent(20);
        }

        static readonly ReceiverComponent receiverComponent = new ReceiverComponent();

        /// <summary>
        /// Slot 21 marker with its own shared fallback instance.
        /// </summary>
        public bool isReceiver {
            get { return HasComponent(21); }
            set {
                if (value != isReceiver) {
                    var index = 21;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : receiverComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public RecoverTimeComponent recoverTime { get { return (RecoverTimeComponent)GetComponent(22); } }
        public bool hasRecoverTime { get { return HasComponent(22); } }

        /// <summary>
        /// Slot 22 keeps an initial duration beside a time left; nothing enforces TimeLeft not
        /// exceeding InitialDuration.
        /// </summary>
        public void AddRecoverTime(float newInitialDuration, float newTimeLeft) {
            var index = 22;
            var component = CreateComponent<RecoverTimeComponent>(index);
            component.InitialDuration = newInitialDuration;
            component.TimeLeft = newTimeLeft;
            AddComponent(index, component);
        }

        /// <summary>
        /// To count down, keep the first value and lower the second, for example (2, 2) becomes
        /// ReplaceRecoverTime(2, 1.5); passing a new first value would change the stored initial
        /// duration.
        /// </summary>
        public void ReplaceRecoverTime(float newInitialDuration, float newTimeLeft) {
            var index = 22;
            var component = CreateComponent<RecoverTimeComponent>(index);
            component.InitialDuration = newInitialDuration;
            component.TimeLeft = newTimeLeft;
            ReplaceComponent(index, component);
        }

        public void RemoveRecoverTime() {
            RemoveComponent(22);
        }

        public ResponseTimeComponent responseTime { get { return (ResponseTimeComponent)GetComponent(23); } }
        public bool hasResponseTime { get { return HasComponent(23); } }

        /// <summary>
        /// Slot 23 has the same two-float shape as slot 22 but is a separate component and slot.
        /// </summary>
        public void AddResponseTime(float newInitialDuration, float newTimeLeft) {
            var index = 23;
            var component = CreateComponent<ResponseTimeComponent>(index);
            component.InitialDuration = newInitialDuration;
            component.TimeLeft = newTimeLeft;
            AddComponent(index, component);
        }

        /// <summary>
        /// Both floats are rewritten, so the initial duration must be passed again unchanged when
        /// only the time left moves.
        /// </summary>
        public void ReplaceResponseTime(float newInitialDuration, float newTimeLeft) {
            var index = 23;
            var component = CreateComponent<ResponseTimeComponent>(index);
            component.InitialDuration = newInitialDuration;
            component.TimeLeft = newTimeLeft;
            ReplaceComponent(index, component);
        }

        public void RemoveResponseTime() {
            RemoveComponent(23);
        }

        public ServerComponent server { get { return (ServerComponent)GetComponent(24); } }
        public bool hasServer { get { return HasComponent(24); } }

        /// <summary>
        /// Slot 24 holds one int counter, stored as passed.
        /// </summary>
        public void AddServer(int newTimesTried) {
            var index = 24;
            var component = CreateComponent<ServerComponent>(index);
            component.TimesTried = newTimesTried;
            AddComponent(index, component);
        }

        /// <summary>
        /// To count another attempt, read server.TimesTried and pass it plus one, for example 0
        /// becomes ReplaceServer(1).
        /// </summary>
        public void ReplaceServer(int newTimesTried) {
            var index = 24;
            var component = CreateComponent<ServerComponent>(index);
            component.TimesTried = newTimesTried;
            ReplaceComponent(index, component);
        }

        public void RemoveServer() {
            RemoveComponent(24);
        }

        static readonly ServingComponent servingComponent = new ServingComponent();

        /// <summary>
        /// Slot 25 marker, set and cleared through the same guarded setter as the other markers.
        /// </summary>
        public bool isServing {
            get { return HasComponent(25); }
            set {
                if (value != isServing) {
                    var index = 25;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : servingComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public SpeedComponent speed { get { return (SpeedComponent)GetComponent(26); } }
        public bool hasSpeed { get { return HasComponent(26); } }

        /// <summary>
        /// Slot 26 holds a single float; no range is enforced.
        /// </summary>
        public void AddSpeed(float newValue) {
            var index = 26;
            var component = CreateComponent<SpeedComponent>(index);
            component.Value = newValue;
            AddComponent(index, component);
        }

        public void ReplaceSpeed(float newValue) {
            var index = 26;
            var component = CreateComponent<SpeedComponent>(index);
            component.Value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveSpeed() {
            RemoveComponent(26);
        }

        public StaminaComponent stamina { get { return (StaminaComponent)GetComponent(27); } }
        public bool hasStamina { get { return HasComponent(27); } }

        /// <summary>
        /// Slot 27 stores three floats; nothing here keeps CurrentValue or RallyValue within
        /// MaxValue.
        /// </summary>
        public void AddStamina(float newMaxValue, float newRallyValue, float newCurrentValue) {
            var index = 27;
            var component = CreateComponent<StaminaComponent>(index);
            component.MaxValue = newMaxValue;
            component.RallyValue = newRallyValue;
            component.CurrentValue = newCurrentValue;
            AddComponent(index, component);
        }

        /// <summary>
        /// All three values are rewritten, so lowering CurrentValue means passing MaxValue and
        /// RallyValue again, for example (10, 8, 5) to (10, 8, 4).
        /// </summary>
        public void ReplaceStamina(float newMaxValue, float newRallyValue, float newCurrentValue) {
            var index = 27;
            var component = CreateComponent<StaminaComponent>(index);
            component.MaxValue = newMaxValue;
            component.RallyValue = newRallyValue;
            component.CurrentValue = newCurrentValue;
            ReplaceComponent(index, component);
        }

        public void RemoveStamina() {
            RemoveComponent(27);
        }

        public StrokeContactComponent strokeContact { get { return (StrokeContactComponent)GetComponent(28); } }
        public bool hasStrokeContact { get { return HasComponent(28); } }

        /// <summary>
        /// Slot 28 bundles two tick counts, a contact point and a ScoreVariables value, stored as
        /// given.
        /// </summary>
        public void AddStrokeContact(int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables) {
            var index = 28;
            var component = CreateComponent<StrokeContactComponent>(index);
            component.TicksFromInitialPosition = newTicksFromInitialPosition;
            component.StrokeTick = newStrokeTick;
            component.StrokePoint = newStrokePoint;
            component.ScoreVariables = newScoreVariables;
            AddComponent(index, component);
        }

        /// <summary>
        /// The replacement covers all four fields, so the ScoreVariables must be passed again even
        /// when only the tick values change.
        /// </summary>
        public void ReplaceStrokeContact(int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables) {
            var index = 28;
            var component = CreateComponent<StrokeContactComponent>(index);
            component.TicksFromInitialPosition = newTicksFromInitialPosition;
            component.StrokeTick = newStrokeTick;
            component.StrokePoint = newStrokePoint;
            component.ScoreVariables = newScoreVariables;
            ReplaceComponent(index, component);
        }

        public void RemoveStrokeContact() {
            RemoveComponent(28);
        }

        static readonly StrokedComponent strokedComponent = new StrokedComponent();

        /// <summary>
        /// Slot 29 marker; the static strokedComponent is shared by every entity that takes it
        /// while the pool is empty.
        /// </summary>
        public bool isStroked {
            get { return HasComponent(29); }
            set {
                if (value != isStroked) {
                    var index = 29;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : strokedComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public StrokeInputComponent strokeInput { get { return (StrokeInputComponent)GetComponent(30); } }
        public bool hasStrokeInput { get { return HasComponent(30); } }

        /// <summary>
        /// Slot 30 takes seven values from one stroke input at once; none of them is checked
        /// against the others.
        /// </summary>
        public void AddStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
            var index = 30;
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
        /// Every one of the seven fields is overwritten; to change one, read the rest from
        /// strokeInput and pass them back in.
        /// </summary>
        public void ReplaceStrokeInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
            var index = 30;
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

        public void RemoveStrokeInput() {
            RemoveComponent(30);
        }

        static readonly StrokerComponent strokerComponent = new StrokerComponent();

        /// <summary>
        /// Slot 31 marker using the same compare-then-add-or-remove setter.
        /// </summary>
        public bool isStroker {
            get { return HasComponent(31); }
            set {
                if (value != isStroker) {
                    var index = 31;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : strokerComponent;
                        AddComponent(index, component);
                    } else {
                        RemoveComponent(index);
                    }
                }
            }
        }

        public StrokingComponent stroking { get { return (StrokingComponent)GetComponent(32); } }
        public bool hasStroking { get { return HasComponent(32); } }

        /// <summary>
        /// Slot 32 records a start tick, a StrokeType value and an initial velocity, all stored as
        /// passed.
        /// </summary>
        public void AddStroking(int newStartTick, StrokeType newStrokeType, UnityEngine.Vector3 newInitialVelocity) {
            var index = 32;
            var component = CreateComponent<StrokingComponent>(index);
            component.StartTick = newStartTick;
            component.StrokeType = newStrokeType;
            component.InitialVelocity = newInitialVelocity;
            AddComponent(index, component);
        }

        /// <summary>
        /// The three fields are replaced as one unit, so a new velocity also needs StartTick and
        /// StrokeType repeated.
        /// </summary>
        public void ReplaceStroking(int newStartTick, StrokeType newStrokeType, UnityEngine.Vector3 newInitialVelocity) {
            var index = 32;
            var component = CreateComponent<StrokingComponent>(index);
            component.StartTick = newStartTick;
            component.StrokeType = newStrokeType;
            component.InitialVelocity = newInitialVelocity;
            ReplaceComponent(index, component);
        }

        public void RemoveStroking() {
            RemoveComponent(32);
        }

        public ThrowInputComponent throwInput { get { return (ThrowInputComponent)GetComponent(33); } }
        public bool hasThrowInput { get { return HasComponent(33); } }

        /// <summary>
        /// Slot 33 holds the tick and owner of a throw input.
        /// </summary>
        public void AddThrowInput(int newSimulationTick, int newOwnerId) {
            var index = 33;
            var component = CreateComponent<ThrowInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            AddComponent(index, component);
        }

        /// <summary>
        /// Both ints are rewritten together on replace.
        /// </summary>
        public void ReplaceThrowInput(int newSimulationTick, int newOwnerId) {
            var index = 33;
            var component = CreateComponent<ThrowInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            ReplaceComponent(index, component);
        }

        public void RemoveThrowInput() {
            RemoveComponent(33);
        }

        public TimeToOpponentStrikeInputComponent timeToOpponentStrikeInput { get { return (TimeToOpponentStrikeInputComponent)GetComponent(34); } }
        public bool hasTimeToOpponentStrikeInput { get { return HasComponent(34); } }

        /// <summary>
        /// Slot 34 adds a float Value to the usual tick and owner pair.
        /// </summary>
        public void AddTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
            var index = 34;
            var component = CreateComponent<TimeToOpponentStrikeInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            component.Value = newValue;
            AddComponent(index, component);
        }

        /// <summary>
        /// All three fields are replaced at once, so a new Value still needs the same tick and
        /// owner passed in.
        /// </summary>
        public void ReplaceTimeToOpponentStrikeInput(int newSimulationTick, int newOwnerId, float newValue) {
            var index = 34;
            var component = CreateComponent<TimeToOpponentStrikeInputComponent>(index);
            component.SimulationTick = newSimulationTick;
            component.OwnerId = newOwnerId;
            component.Value = newValue;
            ReplaceComponent(index, component);
        }

        public void RemoveTimeToOpponentStrikeInput() {
            RemoveComponent(34);
        }

        static readonly ValidTrajectoryComponent validTrajectoryComponent = new ValidTrajectoryComponent();

        /// <summary>
        /// Slot 35, the highest index, is a marker read as a presence test like the others.
        /// </summary>
        public bool isValidTrajectory {
            get { return HasComponent(35); }
            set {
                // The compare against the current state keeps repeated sets from reaching
                // AddComponent or RemoveComponent.
                if (value != isValidTrajectory) {
                    var index = 35;
                    if (value) {
                        var componentPool = GetComponentPool(index);
                        var component = componentPool.Count > 0
                                            ? componentPool.Pop()
                                            : validTrajectoryComponent;
                        // Adds either a pooled instance or the shared static one; both are the
                        // same marker type, so readers only see that slot 35 is filled.
                        AddComponent(index, component);
                    } else {
                        // Clearing the marker sends the instance to slot 35's pool for later
                        // reuse.
                        RemoveComponent(index);
                    }
                }
            }
        }
    }
