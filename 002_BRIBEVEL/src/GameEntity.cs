/// <summary>
/// Entity type of the game context: players, balls, cameras, visuals and the practice mode. Each
/// component is stored at its GameComponentsLookup index; a flag component has no fields, so its
/// is... property adds or removes it, with one shared instance as the fallback when the pool is
/// empty.
/// </summary>
public sealed partial class GameEntity :
    Entitas.Entity,
    IBallEntity,
    IBallReceptionEntity,
    IClockableEntity,
    IClockEntity,
    IDestroyWhenExpiredEntity,
    IEmojiEntity,
    IExpiredEntity,
    IFixedTimerEntity,
    IFlightStateEntity,
    IHandicappedReachEntity,
    IInGameEntity,
    IJoggingEntity,
    ILandInboundsEntity,
    ILetReceptionEntity,
    ILockedMovementEntity,
    IMovementEntity,
    IMovementHandicapEntity,
    IOwnerEntity,
    IPlayerEntity,
    IPowerDumpEntity,
    IReceiverEntity,
    IRecoverTimeEntity,
    IResponseTimeEntity,
    IScoreIncreaseSkipEntity,
    IServerEntity,
    IServingEntity,
    ISpeedEntity,
    IStaminaEntity,
    IStrokeContactEntity,
    IStrokedEntity,
    IStrokerEntity,
    IStrokingEntity,
    IValidTrajectoryEntity
{
    /// <summary>
    /// Casts the component stored at the Aim index; Entitas's GetComponent throws when the entity
    /// lacks it, so read aim only after hasAim is true.
    /// </summary>
    public AimComponent aim { get { return (AimComponent)GetComponent(GameComponentsLookup.Aim); } }
    public bool hasAim { get { return HasComponent(GameComponentsLookup.Aim); } }

    /// <summary>
    /// Attaches an Aim built from seven values. No ReplaceAim exists, and AddComponent throws when
    /// Aim is already present, so giving the same entity a new aim needs RemoveAim first.
    /// </summary>
    public void AddAim(UnityEngine.Vector3 newTargetPosition, float newSwipeLength, float newNormalizedSpeed, UnityEngine.Vector3 newAimDirection, float newTimeToLand, UnityEngine.Vector3 newStrokeVelocity, UnityEngine.Vector3 newOriginalTargetPosition) {
        var index = GameComponentsLookup.Aim;
        // CreateComponent returns an instance from the Aim pool when one has been returned there,
        // so it may still hold an older aim's numbers; all seven fields are written before the add
        // for that reason.
        var component = CreateComponent<AimComponent>(index);
        component.TargetPosition = newTargetPosition;
        component.SwipeLength = newSwipeLength;
        component.NormalizedSpeed = newNormalizedSpeed;
        component.AimDirection = newAimDirection;
        component.TimeToLand = newTimeToLand;
        component.StrokeVelocity = newStrokeVelocity;
        component.OriginalTargetPosition = newOriginalTargetPosition;
        // AddComponent fires the entity's added event, which the groups and reactive systems that
        // match Aim listen to; it throws if the entity is no longer enabled.
        AddComponent(index, component);
    }

    public void RemoveAim() {
        // Throws when Aim is absent. The removed instance goes back to the context's pool, and the
        // next AddAim on any entity may refill it.
        RemoveComponent(GameComponentsLookup.Aim);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// A marker with no fields, shared by every entity that gets this flag while the pool is empty;
    /// since it holds no data, one instance can sit on many entities at once.
    /// </summary>
    static readonly AimTargetMetadataComponent aimTargetMetadataComponent = new AimTargetMetadataComponent();

    /// <summary>
    /// A flag component is set by assigning true or false rather than by calling Add or Remove; the
    /// getter is only a HasComponent test.
    /// </summary>
    public bool isAimTargetMetadata {
        get { return HasComponent(GameComponentsLookup.AimTargetMetadata); }
        set {
            // Comparing with the current state makes a repeated assignment do nothing. Without
            // this check, assigning true twice would throw from AddComponent, and assigning false
            // to an entity without the flag would throw from RemoveComponent.
            if (value != isAimTargetMetadata) {
                var index = GameComponentsLookup.AimTargetMetadata;
                if (value) {
                    // The pool holds instances returned by earlier removals of this flag, which
                    // can include the shared one. Popping reuses one of them; only an empty pool
                    // falls back to the static instance.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : aimTargetMetadataComponent;

                    AddComponent(index, component);
                } else {
                    // Removal pushes whichever instance was attached into the pool, where the next
                    // true assignment on any entity picks it up.
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly AutomaticWalkerComponent automaticWalkerComponent = new AutomaticWalkerComponent();

    /// <summary>
    /// Trace on an entity without the flag. Assigning true: the getter gives false, the value
    /// differs, the pool is empty, and the static instance is added. Assigning true again: the
    /// values match and nothing happens. Assigning false: the component is removed and pushed to
    /// the pool. Assigning true once more: that pooled instance is popped and added.
    /// </summary>
    public bool isAutomaticWalker {
        get { return HasComponent(GameComponentsLookup.AutomaticWalker); }
        set {
            if (value != isAutomaticWalker) {
                var index = GameComponentsLookup.AutomaticWalker;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : automaticWalkerComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// Test hasBallAdjustedScore before reading, because the cast getter relies on GetComponent,
    /// which throws for an absent component.
    /// </summary>
    public BallAdjustedScoreComponent ballAdjustedScore { get { return (BallAdjustedScoreComponent)GetComponent(GameComponentsLookup.BallAdjustedScore); } }
    public bool hasBallAdjustedScore { get { return HasComponent(GameComponentsLookup.BallAdjustedScore); } }

    /// <summary>
    /// The only writer is a Replace. It adds the component when absent and swaps it when present,
    /// so the first score and every later one go through this call.
    /// </summary>
    public void ReplaceBallAdjustedScore(float newBallAngleScore, float newInputPositionScore) {
        var index = GameComponentsLookup.BallAdjustedScore;
        var component = CreateComponent<BallAdjustedScoreComponent>(index);
        component.BallAngleScore = newBallAngleScore;
        component.InputPositionScore = newInputPositionScore;
        // When a score was already attached, ReplaceComponent fires the replaced event and returns
        // the previous instance to the pool instead of adding a second component.
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallComponent ball { get { return (BallComponent)GetComponent(GameComponentsLookup.Ball); } }
    public bool hasBall { get { return HasComponent(GameComponentsLookup.Ball); } }

    /// <summary>
    /// Use this for an entity that has no Ball yet. AddComponent throws on a second call, so later
    /// changes to Id, ParametricTime or RadiusInFlight go through ReplaceBall.
    /// </summary>
    public void AddBall(int newId, float newParametricTime, float newRadiusInFlight) {
        var index = GameComponentsLookup.Ball;
        var component = CreateComponent<BallComponent>(index);
        component.Id = newId;
        component.ParametricTime = newParametricTime;
        component.RadiusInFlight = newRadiusInFlight;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each replace pushes the previous BallComponent to the pool, and a later CreateComponent may
    /// refill it with another ball's values, so a reference taken from ball before a replace no
    /// longer describes this ball afterwards.
    /// </summary>
    public void ReplaceBall(int newId, float newParametricTime, float newRadiusInFlight) {
        var index = GameComponentsLookup.Ball;
        var component = CreateComponent<BallComponent>(index);
        component.Id = newId;
        component.ParametricTime = newParametricTime;
        component.RadiusInFlight = newRadiusInFlight;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when Ball is absent; test hasBall first if the ball may already have been cleared.
    /// </summary>
    public void RemoveBall() {
        RemoveComponent(GameComponentsLookup.Ball);
    }
}

public sealed partial class GameEntity
{
    public BallGlowVisualComponent ballGlowVisual { get { return (BallGlowVisualComponent)GetComponent(GameComponentsLookup.BallGlowVisual); } }
    public bool hasBallGlowVisual { get { return HasComponent(GameComponentsLookup.BallGlowVisual); } }

    /// <summary>
    /// Stores the given visual in Visual; nothing in this method creates or destroys the visual
    /// object.
    /// </summary>
    public void AddBallGlowVisual(BallGlowVisual newVisual) {
        var index = GameComponentsLookup.BallGlowVisual;
        var component = CreateComponent<BallGlowVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in another glow visual, or adds one when none is attached; it throws in neither case.
    /// </summary>
    public void ReplaceBallGlowVisual(BallGlowVisual newVisual) {
        var index = GameComponentsLookup.BallGlowVisual;
        var component = CreateComponent<BallGlowVisualComponent>(index);
        component.Visual = newVisual;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallHitVisualComponent ballHitVisual { get { return (BallHitVisualComponent)GetComponent(GameComponentsLookup.BallHitVisual); } }
    public bool hasBallHitVisual { get { return HasComponent(GameComponentsLookup.BallHitVisual); } }

    /// <summary>
    /// The component type is BallHitVisualComponent, but the value passed in and stored in Visual
    /// is a BallHitSplashVisual.
    /// </summary>
    public void AddBallHitVisual(BallHitSplashVisual newVisual) {
        var index = GameComponentsLookup.BallHitVisual;
        var component = CreateComponent<BallHitVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }

    /// <summary>
    /// Use this rather than AddBallHitVisual when the entity may already have a hit visual, since
    /// Add throws in that case.
    /// </summary>
    public void ReplaceBallHitVisual(BallHitSplashVisual newVisual) {
        var index = GameComponentsLookup.BallHitVisual;
        var component = CreateComponent<BallHitVisualComponent>(index);
        component.Visual = newVisual;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// Only Add exists for this component, and an entity holds at most one component per index, so
    /// a second command on the same entity throws while the first is attached.
    /// </summary>
    public BallMachineCommandComponent ballMachineCommand { get { return (BallMachineCommandComponent)GetComponent(GameComponentsLookup.BallMachineCommand); } }
    public bool hasBallMachineCommand { get { return HasComponent(GameComponentsLookup.BallMachineCommand); } }

    public void AddBallMachineCommand(int newOrderId, UnityEngine.Vector3 newInitialVelocity) {
        var index = GameComponentsLookup.BallMachineCommand;
        var component = CreateComponent<BallMachineCommandComponent>(index);
        component.OrderId = newOrderId;
        // Vector3 is a struct, so the component keeps its own copy of the velocity; later changes
        // to the caller's vector do not reach it.
        component.InitialVelocity = newInitialVelocity;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallMachineComponent ballMachine { get { return (BallMachineComponent)GetComponent(GameComponentsLookup.BallMachine); } }
    public bool hasBallMachine { get { return HasComponent(GameComponentsLookup.BallMachine); } }

    /// <summary>
    /// Stores the machine's SpawnPoint as a copied Vector3. With no Replace or Remove here, moving
    /// the spawn point means using the entity's generic ReplaceComponent with this index.
    /// </summary>
    public void AddBallMachine(UnityEngine.Vector3 newSpawnPoint) {
        var index = GameComponentsLookup.BallMachine;
        var component = CreateComponent<BallMachineComponent>(index);
        component.SpawnPoint = newSpawnPoint;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallMachineVisualComponent ballMachineVisual { get { return (BallMachineVisualComponent)GetComponent(GameComponentsLookup.BallMachineVisual); } }
    public bool hasBallMachineVisual { get { return HasComponent(GameComponentsLookup.BallMachineVisual); } }

    /// <summary>
    /// The parameter is typed as BallMachine itself rather than as an interface.
    /// </summary>
    public void AddBallMachineVisual(BallMachine newVisual) {
        var index = GameComponentsLookup.BallMachineVisual;
        var component = CreateComponent<BallMachineVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// The cast getter throws through GetComponent when BallReception is absent, so read it only
    /// when hasBallReception is true.
    /// </summary>
    public BallReceptionComponent ballReception { get { return (BallReceptionComponent)GetComponent(GameComponentsLookup.BallReception); } }
    public bool hasBallReception { get { return HasComponent(GameComponentsLookup.BallReception); } }

    public void AddBallReception(UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.BallReception;
        var component = CreateComponent<BallReceptionComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Moves the stored reception Position, or adds the component when the entity has none.
    /// </summary>
    public void ReplaceBallReception(UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.BallReception;
        var component = CreateComponent<BallReceptionComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Clears the reception; throws when none is attached.
    /// </summary>
    public void RemoveBallReception() {
        RemoveComponent(GameComponentsLookup.BallReception);
    }
}

public sealed partial class GameEntity
{
    public BallScoreComponent ballScore { get { return (BallScoreComponent)GetComponent(GameComponentsLookup.BallScore); } }
    public bool hasBallScore { get { return HasComponent(GameComponentsLookup.BallScore); } }

    /// <summary>
    /// Score and the four part scores are stored exactly as passed. Nothing here derives Score from
    /// the parts, so keeping them consistent is up to the caller.
    /// </summary>
    public void AddBallScore(int newScore, int newScoreSpeed, int newScoreHeight, int newScoreDistance, int newScoreHandicapTime) {
        var index = GameComponentsLookup.BallScore;
        var component = CreateComponent<BallScoreComponent>(index);
        component.Score = newScore;
        component.ScoreSpeed = newScoreSpeed;
        component.ScoreHeight = newScoreHeight;
        component.ScoreDistance = newScoreDistance;
        component.ScoreHandicapTime = newScoreHandicapTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// The replace form of the same five values; the earlier BallScore instance goes back to the
    /// pool.
    /// </summary>
    public void ReplaceBallScore(int newScore, int newScoreSpeed, int newScoreHeight, int newScoreDistance, int newScoreHandicapTime) {
        var index = GameComponentsLookup.BallScore;
        var component = CreateComponent<BallScoreComponent>(index);
        component.Score = newScore;
        component.ScoreSpeed = newScoreSpeed;
        component.ScoreHeight = newScoreHeight;
        component.ScoreDistance = newScoreDistance;
        component.ScoreHandicapTime = newScoreHandicapTime;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallScoreOverrideComponent ballScoreOverride { get { return (BallScoreOverrideComponent)GetComponent(GameComponentsLookup.BallScoreOverride); } }
    public bool hasBallScoreOverride { get { return HasComponent(GameComponentsLookup.BallScoreOverride); } }

    /// <summary>
    /// Stores an Id and a Value. With Add only, a second AddBallScoreOverride on the same entity
    /// throws while the first override is attached.
    /// </summary>
    public void AddBallScoreOverride(int newId, int newValue) {
        var index = GameComponentsLookup.BallScoreOverride;
        var component = CreateComponent<BallScoreOverrideComponent>(index);
        component.Id = newId;
        component.Value = newValue;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallShadeComponent ballShade { get { return (BallShadeComponent)GetComponent(GameComponentsLookup.BallShade); } }
    public bool hasBallShade { get { return HasComponent(GameComponentsLookup.BallShade); } }

    /// <summary>
    /// This component's field is the lower-case shade, unlike the capitalised fields of most other
    /// components.
    /// </summary>
    public void AddBallShade(BallShade newShade) {
        var index = GameComponentsLookup.BallShade;
        var component = CreateComponent<BallShadeComponent>(index);
        component.shade = newShade;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public BallSpeedVisualComponent ballSpeedVisual { get { return (BallSpeedVisualComponent)GetComponent(GameComponentsLookup.BallSpeedVisual); } }
    public bool hasBallSpeedVisual { get { return HasComponent(GameComponentsLookup.BallSpeedVisual); } }

    /// <summary>
    /// The single field is also lower-case, ballSpeedVisual, and follows the parameter name rather
    /// than the Visual name used elsewhere.
    /// </summary>
    public void AddBallSpeedVisual(BallSpeedVisual newBallSpeedVisual) {
        var index = GameComponentsLookup.BallSpeedVisual;
        var component = CreateComponent<BallSpeedVisualComponent>(index);
        component.ballSpeedVisual = newBallSpeedVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// The component class is BallTrailVisible, without the Component suffix, yet it is pooled and
    /// shared like the other flags.
    /// </summary>
    static readonly BallTrailVisible ballTrailVisibleComponent = new BallTrailVisible();

    /// <summary>
    /// True means the BallTrailVisible component is present; assigning false removes it, and
    /// assigning the current value does nothing.
    /// </summary>
    public bool isBallTrailVisible {
        get { return HasComponent(GameComponentsLookup.BallTrailVisible); }
        set {
            if (value != isBallTrailVisible) {
                var index = GameComponentsLookup.BallTrailVisible;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : ballTrailVisibleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public BallVisualComponent ballVisual { get { return (BallVisualComponent)GetComponent(GameComponentsLookup.BallVisual); } }
    public bool hasBallVisual { get { return HasComponent(GameComponentsLookup.BallVisual); } }

    /// <summary>
    /// Attaches a visual together with a starting Position and a TrailForce; Position is a Vector3,
    /// so the component keeps its own copy.
    /// </summary>
    public void AddBallVisual(BallVisual newVisual, UnityEngine.Vector3 newPosition, BallTrailForce newTrailForce) {
        var index = GameComponentsLookup.BallVisual;
        var component = CreateComponent<BallVisualComponent>(index);
        component.Visual = newVisual;
        component.Position = newPosition;
        component.TrailForce = newTrailForce;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// The fallback instance for isBlocked; every entity given the flag while the pool is empty
    /// carries this same object.
    /// </summary>
    static readonly BlockedComponent blockedComponent = new BlockedComponent();

    public bool isBlocked {
        get { return HasComponent(GameComponentsLookup.Blocked); }
        set {
            if (value != isBlocked) {
                var index = GameComponentsLookup.Blocked;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : blockedComponent;

                    AddComponent(index, component);
                } else {
                    // RemoveComponent also fires the removed event, so groups built on Blocked
                    // drop the entity at once.
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public BotComponent bot { get { return (BotComponent)GetComponent(GameComponentsLookup.Bot); } }
    public bool hasBot { get { return HasComponent(GameComponentsLookup.Bot); } }

    /// <summary>
    /// Marks the entity with a bot Id. With no Replace here, the Id stays fixed while the component
    /// is attached.
    /// </summary>
    public void AddBot(int newId) {
        var index = GameComponentsLookup.Bot;
        var component = CreateComponent<BotComponent>(index);
        component.Id = newId;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly BotFastAutomaticWalkComponent botFastAutomaticWalkComponent = new BotFastAutomaticWalkComponent();

    /// <summary>
    /// Reading isBotFastAutomaticWalk costs one HasComponent test and no allocation, so it can be
    /// checked as often as needed.
    /// </summary>
    public bool isBotFastAutomaticWalk {
        get { return HasComponent(GameComponentsLookup.BotFastAutomaticWalk); }
        set {
            if (value != isBotFastAutomaticWalk) {
                var index = GameComponentsLookup.BotFastAutomaticWalk;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : botFastAutomaticWalkComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly BotReturnBallComponent botReturnBallComponent = new BotReturnBallComponent();

    /// <summary>
    /// Assigning false to an entity that never had this flag is harmless: the getter already gives
    /// false, the comparison matches, and RemoveComponent is never reached.
    /// </summary>
    public bool isBotReturnBall {
        get { return HasComponent(GameComponentsLookup.BotReturnBall); }
        set {
            if (value != isBotReturnBall) {
                var index = GameComponentsLookup.BotReturnBall;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : botReturnBallComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly BotServeReceiveMoveComponent botServeReceiveMoveComponent = new BotServeReceiveMoveComponent();

    /// <summary>
    /// Assigning true pops from the BotServeReceiveMove pool before falling back to the static
    /// instance, so an instance removed from one entity can turn up on another.
    /// </summary>
    public bool isBotServeReceiveMove {
        get { return HasComponent(GameComponentsLookup.BotServeReceiveMove); }
        set {
            if (value != isBotServeReceiveMove) {
                var index = GameComponentsLookup.BotServeReceiveMove;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : botServeReceiveMoveComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly BotStrokeDecisionComponent botStrokeDecisionComponent = new BotStrokeDecisionComponent();

    /// <summary>
    /// The marker carries no data; its presence alone is what this property reports.
    /// </summary>
    public bool isBotStrokeDecision {
        get { return HasComponent(GameComponentsLookup.BotStrokeDecision); }
        set {
            if (value != isBotStrokeDecision) {
                var index = GameComponentsLookup.BotStrokeDecision;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : botStrokeDecisionComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly CameraAnchorComponent cameraAnchorComponent = new CameraAnchorComponent();

    /// <summary>
    /// One of three camera flags, alongside isCameraPlayer and isCameraOpponent; nothing in these
    /// setters stops an entity from carrying more than one of them.
    /// </summary>
    public bool isCameraAnchor {
        get { return HasComponent(GameComponentsLookup.CameraAnchor); }
        set {
            if (value != isCameraAnchor) {
                var index = GameComponentsLookup.CameraAnchor;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : cameraAnchorComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public CameraImpulseSourceComponent cameraImpulseSource { get { return (CameraImpulseSourceComponent)GetComponent(GameComponentsLookup.CameraImpulseSource); } }
    public bool hasCameraImpulseSource { get { return HasComponent(GameComponentsLookup.CameraImpulseSource); } }

    /// <summary>
    /// Add is the only writer here, so giving an entity a different Source needs the component
    /// removed first; otherwise AddComponent throws.
    /// </summary>
    public void AddCameraImpulseSource(CameraImpulseSource newSource) {
        var index = GameComponentsLookup.CameraImpulseSource;
        var component = CreateComponent<CameraImpulseSourceComponent>(index);
        component.Source = newSource;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly CameraOpponentComponent cameraOpponentComponent = new CameraOpponentComponent();

    /// <summary>
    /// The same pattern as isCameraAnchor, keyed to the CameraOpponent index. Each flag has its own
    /// pool, so instances never pass from one flag to another.
    /// </summary>
    public bool isCameraOpponent {
        get { return HasComponent(GameComponentsLookup.CameraOpponent); }
        set {
            if (value != isCameraOpponent) {
                var index = GameComponentsLookup.CameraOpponent;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : cameraOpponentComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly CameraPlayerComponent cameraPlayerComponent = new CameraPlayerComponent();

    /// <summary>
    /// An assignment that matches the current value is skipped, so isCameraPlayer can be assigned
    /// repeatedly without the caller tracking its state.
    /// </summary>
    public bool isCameraPlayer {
        get { return HasComponent(GameComponentsLookup.CameraPlayer); }
        set {
            if (value != isCameraPlayer) {
                var index = GameComponentsLookup.CameraPlayer;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : cameraPlayerComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public CharacterVisualComponent characterVisual { get { return (CharacterVisualComponent)GetComponent(GameComponentsLookup.CharacterVisual); } }
    public bool hasCharacterVisual { get { return HasComponent(GameComponentsLookup.CharacterVisual); } }

    /// <summary>
    /// Attaches the character visual with an AnimatorSpeed and an Orientation; Orientation is a
    /// Vector2, not a Vector3 like the positions elsewhere.
    /// </summary>
    public void AddCharacterVisual(CharacterVisual newVisual, float newAnimatorSpeed, UnityEngine.Vector2 newOrientation) {
        var index = GameComponentsLookup.CharacterVisual;
        var component = CreateComponent<CharacterVisualComponent>(index);
        component.Visual = newVisual;
        component.AnimatorSpeed = newAnimatorSpeed;
        component.Orientation = newOrientation;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly ClockableComponent clockableComponent = new ClockableComponent();

    /// <summary>
    /// Groups that match Clockable gain the entity when true is assigned and lose it when false is
    /// assigned.
    /// </summary>
    public bool isClockable {
        get { return HasComponent(GameComponentsLookup.Clockable); }
        set {
            if (value != isClockable) {
                var index = GameComponentsLookup.Clockable;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : clockableComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public ClockComponent clock { get { return (ClockComponent)GetComponent(GameComponentsLookup.Clock); } }
    public bool hasClock { get { return HasComponent(GameComponentsLookup.Clock); } }

    /// <summary>
    /// Starts the entity's Clock at the given tick. Later ticks go through ReplaceClock, because
    /// Add throws once a Clock is present.
    /// </summary>
    public void AddClock(int newTick) {
        var index = GameComponentsLookup.Clock;
        var component = CreateComponent<ClockComponent>(index);
        component.Tick = newTick;
        AddComponent(index, component);
    }

    /// <summary>
    /// Trace: after AddClock(0), ReplaceClock(1) creates a new instance with Tick 1 and pushes the
    /// Tick 0 instance to the pool. ReplaceClock(2) then pops that old instance, writes 2 into it
    /// and pushes the Tick 1 instance, so two instances take turns.
    /// </summary>
    public void ReplaceClock(int newTick) {
        var index = GameComponentsLookup.Clock;
        var component = CreateComponent<ClockComponent>(index);
        component.Tick = newTick;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Clock is attached; the removed instance keeps its last Tick in the pool until
    /// CreateComponent refills it.
    /// </summary>
    public void RemoveClock() {
        RemoveComponent(GameComponentsLookup.Clock);
    }
}

public sealed partial class GameEntity
{
    public CountdownTimerComponent countdownTimer { get { return (CountdownTimerComponent)GetComponent(GameComponentsLookup.CountdownTimer); } }
    public bool hasCountdownTimer { get { return HasComponent(GameComponentsLookup.CountdownTimer); } }

    /// <summary>
    /// Stores an ICountdownTimer view, the Countdown value and a Visible switch; any implementation
    /// of the interface can be passed.
    /// </summary>
    public void AddCountdownTimer(ICountdownTimer newVisual, int newCountdown, bool newVisible) {
        var index = GameComponentsLookup.CountdownTimer;
        var component = CreateComponent<CountdownTimerComponent>(index);
        component.Visual = newVisual;
        component.Countdown = newCountdown;
        component.Visible = newVisible;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public CourtLinesVisualComponent courtLinesVisual { get { return (CourtLinesVisualComponent)GetComponent(GameComponentsLookup.CourtLinesVisual); } }
    public bool hasCourtLinesVisual { get { return HasComponent(GameComponentsLookup.CourtLinesVisual); } }

    /// <summary>
    /// Typed as ICourtLinesVisual, so any implementation of that interface can be attached.
    /// </summary>
    public void AddCourtLinesVisual(ICourtLinesVisual newVisual) {
        var index = GameComponentsLookup.CourtLinesVisual;
        var component = CreateComponent<CourtLinesVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// Only a getter and a test are defined for DebugHud; reading debugHud on an entity without it
    /// throws through GetComponent.
    /// </summary>
    public DebugHudComponent debugHud { get { return (DebugHudComponent)GetComponent(GameComponentsLookup.DebugHud); } }
    public bool hasDebugHud { get { return HasComponent(GameComponentsLookup.DebugHud); } }
}

public sealed partial class GameEntity
{
    static readonly DestroyWhenExpiredComponent destroyWhenExpiredComponent = new DestroyWhenExpiredComponent();

    /// <summary>
    /// isDestroyWhenExpired and isExpired are separate flags, and setting one leaves the other
    /// unchanged.
    /// </summary>
    public bool isDestroyWhenExpired {
        get { return HasComponent(GameComponentsLookup.DestroyWhenExpired); }
        set {
            if (value != isDestroyWhenExpired) {
                var index = GameComponentsLookup.DestroyWhenExpired;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : destroyWhenExpiredComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public EmojiComponent emoji { get { return (EmojiComponent)GetComponent(GameComponentsLookup.Emoji); } }
    public bool hasEmoji { get { return HasComponent(GameComponentsLookup.Emoji); } }

    /// <summary>
    /// ShowEmoji and EmojiId are stored together. AddEmoji throws on an entity that already has an
    /// Emoji; use ReplaceEmoji in that case.
    /// </summary>
    public void AddEmoji(bool newShowEmoji, string newEmojiId) {
        var index = GameComponentsLookup.Emoji;
        var component = CreateComponent<EmojiComponent>(index);
        component.ShowEmoji = newShowEmoji;
        component.EmojiId = newEmojiId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both fields are written to a fresh or pooled instance before the swap, so readers never see
    /// an Emoji with one field updated and the other not.
    /// </summary>
    public void ReplaceEmoji(bool newShowEmoji, string newEmojiId) {
        var index = GameComponentsLookup.Emoji;
        var component = CreateComponent<EmojiComponent>(index);
        component.ShowEmoji = newShowEmoji;
        component.EmojiId = newEmojiId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Emoji is attached.
    /// </summary>
    public void RemoveEmoji() {
        RemoveComponent(GameComponentsLookup.Emoji);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// Enabled is a component here, tested and set like any other flag.
    /// </summary>
    static readonly EnabledComponent enabledComponent = new EnabledComponent();

    public bool isEnabled {
        get { return HasComponent(GameComponentsLookup.Enabled); }
        set {
            if (value != isEnabled) {
                var index = GameComponentsLookup.Enabled;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : enabledComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly ExpiredComponent expiredComponent = new ExpiredComponent();

    public bool isExpired {
        get { return HasComponent(GameComponentsLookup.Expired); }
        set {
            if (value != isExpired) {
                var index = GameComponentsLookup.Expired;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : expiredComponent;

                    // Adding Expired fires the added event, so anything that collects Expired
                    // entities sees this one.
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public FakeStrokeAnimationComponent fakeStrokeAnimation { get { return (FakeStrokeAnimationComponent)GetComponent(GameComponentsLookup.FakeStrokeAnimation); } }
    public bool hasFakeStrokeAnimation { get { return HasComponent(GameComponentsLookup.FakeStrokeAnimation); } }

    /// <summary>
    /// Id, StartTick and EndTick are stored as given; nothing here checks their order.
    /// </summary>
    public void AddFakeStrokeAnimation(int newId, int newStartTick, int newEndTick) {
        var index = GameComponentsLookup.FakeStrokeAnimation;
        var component = CreateComponent<FakeStrokeAnimationComponent>(index);
        component.Id = newId;
        component.StartTick = newStartTick;
        component.EndTick = newEndTick;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public FakeVisualInputPositionComponent fakeVisualInputPosition { get { return (FakeVisualInputPositionComponent)GetComponent(GameComponentsLookup.FakeVisualInputPosition); } }
    public bool hasFakeVisualInputPosition { get { return HasComponent(GameComponentsLookup.FakeVisualInputPosition); } }

    /// <summary>
    /// Stores a FakeMovementInputVisual as Visual; only Add is defined.
    /// </summary>
    public void AddFakeVisualInputPosition(FakeMovementInputVisual newVisual) {
        var index = GameComponentsLookup.FakeVisualInputPosition;
        var component = CreateComponent<FakeVisualInputPositionComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public FastForwardComponent fastForward { get { return (FastForwardComponent)GetComponent(GameComponentsLookup.FastForward); } }
    public bool hasFastForward { get { return HasComponent(GameComponentsLookup.FastForward); } }

    /// <summary>
    /// FastForward has Add and Remove but no Replace, so changing Ticks means RemoveFastForward
    /// followed by AddFastForward; calling Add alone throws.
    /// </summary>
    public void AddFastForward(int newTicks) {
        var index = GameComponentsLookup.FastForward;
        var component = CreateComponent<FastForwardComponent>(index);
        component.Ticks = newTicks;
        AddComponent(index, component);
    }

    /// <summary>
    /// Throws when FastForward is absent.
    /// </summary>
    public void RemoveFastForward() {
        RemoveComponent(GameComponentsLookup.FastForward);
    }
}

public sealed partial class GameEntity
{
    public FixedTimerComponent fixedTimer { get { return (FixedTimerComponent)GetComponent(GameComponentsLookup.FixedTimer); } }
    public bool hasFixedTimer { get { return HasComponent(GameComponentsLookup.FixedTimer); } }

    /// <summary>
    /// AddFixedTimer attaches the tick count; a later change, say from 30 to 29, goes through
    /// ReplaceFixedTimer, which avoids the already-present exception.
    /// </summary>
    public void AddFixedTimer(int newTicks) {
        var index = GameComponentsLookup.FixedTimer;
        var component = CreateComponent<FixedTimerComponent>(index);
        component.Ticks = newTicks;
        AddComponent(index, component);
    }

    public void ReplaceFixedTimer(int newTicks) {
        var index = GameComponentsLookup.FixedTimer;
        var component = CreateComponent<FixedTimerComponent>(index);
        component.Ticks = newTicks;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when the timer is already gone; check hasFixedTimer first if that can happen.
    /// </summary>
    public void RemoveFixedTimer() {
        RemoveComponent(GameComponentsLookup.FixedTimer);
    }
}

public sealed partial class GameEntity
{
    public FlightStateComponent flightState { get { return (FlightStateComponent)GetComponent(GameComponentsLookup.FlightState); } }
    public bool hasFlightState { get { return HasComponent(GameComponentsLookup.FlightState); } }

    /// <summary>
    /// Nine values describe a flight: start position and velocity, restitution, world constants,
    /// flight radius, net height, the trajectory object, and the IsLet and CrossNet outcomes. All
    /// are stored as given; none is worked out from the others here.
    /// </summary>
    public void AddFlightState(UnityEngine.Vector3 newInitialPosition, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newRestitution, TrajectoryMath.WorldConstants newConstants, float newRadiusInFlight, float newNetHeight, NewTennisBallTrajectory newTrajectory1, bool newIsLet, bool newCrossNet) {
        var index = GameComponentsLookup.FlightState;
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
    /// Replace swaps the whole FlightState at once, so systems that read it never see a mix of old
    /// and new fields.
    /// </summary>
    public void ReplaceFlightState(UnityEngine.Vector3 newInitialPosition, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newRestitution, TrajectoryMath.WorldConstants newConstants, float newRadiusInFlight, float newNetHeight, NewTennisBallTrajectory newTrajectory1, bool newIsLet, bool newCrossNet) {
        var index = GameComponentsLookup.FlightState;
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

    /// <summary>
    /// Throws when no FlightState is attached.
    /// </summary>
    public void RemoveFlightState() {
        RemoveComponent(GameComponentsLookup.FlightState);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// FollowPlayer is only read and tested here; reading followPlayer on an entity without it
    /// throws.
    /// </summary>
    public FollowPlayerComponent followPlayer { get { return (FollowPlayerComponent)GetComponent(GameComponentsLookup.FollowPlayer); } }
    public bool hasFollowPlayer { get { return HasComponent(GameComponentsLookup.FollowPlayer); } }
}

public sealed partial class GameEntity
{
    public GameplayAttributesComponent gameplayAttributes { get { return (GameplayAttributesComponent)GetComponent(GameComponentsLookup.GameplayAttributes); } }
    public bool hasGameplayAttributes { get { return HasComponent(GameComponentsLookup.GameplayAttributes); } }

    /// <summary>
    /// Stores the given GameplayAttributes in a field called CharacterAttributes.
    /// </summary>
    public void AddGameplayAttributes(GameplayAttributes newCharacterAttributes) {
        var index = GameComponentsLookup.GameplayAttributes;
        var component = CreateComponent<GameplayAttributesComponent>(index);
        component.CharacterAttributes = newCharacterAttributes;
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in new attributes; the previous component instance returns to the pool.
    /// </summary>
    public void ReplaceGameplayAttributes(GameplayAttributes newCharacterAttributes) {
        var index = GameComponentsLookup.GameplayAttributes;
        var component = CreateComponent<GameplayAttributesComponent>(index);
        component.CharacterAttributes = newCharacterAttributes;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayCameraComponent gameplayCamera { get { return (GameplayCameraComponent)GetComponent(GameComponentsLookup.GameplayCamera); } }
    public bool hasGameplayCamera { get { return HasComponent(GameComponentsLookup.GameplayCamera); } }

    /// <summary>
    /// Five camera values: RelaxingTracking, the IGameplayCamera Interface, LookAt and Follow
    /// points, and a CameraMode.
    /// </summary>
    public void AddGameplayCamera(bool newRelaxingTracking, IGameplayCamera newInterface, UnityEngine.Vector3 newLookAt, UnityEngine.Vector3 newFollow, CameraMode newMode) {
        var index = GameComponentsLookup.GameplayCamera;
        var component = CreateComponent<GameplayCameraComponent>(index);
        component.RelaxingTracking = newRelaxingTracking;
        component.Interface = newInterface;
        component.LookAt = newLookAt;
        component.Follow = newFollow;
        component.Mode = newMode;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace writes all five values again; to change one of them, pass the other four as read
    /// from gameplayCamera.
    /// </summary>
    public void ReplaceGameplayCamera(bool newRelaxingTracking, IGameplayCamera newInterface, UnityEngine.Vector3 newLookAt, UnityEngine.Vector3 newFollow, CameraMode newMode) {
        var index = GameComponentsLookup.GameplayCamera;
        var component = CreateComponent<GameplayCameraComponent>(index);
        component.RelaxingTracking = newRelaxingTracking;
        component.Interface = newInterface;
        component.LookAt = newLookAt;
        component.Follow = newFollow;
        component.Mode = newMode;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayMessageVisualComponent gameplayMessageVisual { get { return (GameplayMessageVisualComponent)GetComponent(GameComponentsLookup.GameplayMessageVisual); } }
    public bool hasGameplayMessageVisual { get { return HasComponent(GameComponentsLookup.GameplayMessageVisual); } }

    /// <summary>
    /// Holds the gameplay message view through IGameplayMessageInterface; only Add is defined, so
    /// an entity carries at most one.
    /// </summary>
    public void AddGameplayMessageVisual(IGameplayMessageInterface newInterface) {
        var index = GameComponentsLookup.GameplayMessageVisual;
        var component = CreateComponent<GameplayMessageVisualComponent>(index);
        component.Interface = newInterface;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayOnboardViewControllerComponent gameplayOnboardViewController { get { return (GameplayOnboardViewControllerComponent)GetComponent(GameComponentsLookup.GameplayOnboardViewController); } }
    public bool hasGameplayOnboardViewController { get { return HasComponent(GameComponentsLookup.GameplayOnboardViewController); } }

    /// <summary>
    /// Holds the onboarding view controller as Interface.
    /// </summary>
    public void AddGameplayOnboardViewController(IGameplayOnboardViewController newInterface) {
        var index = GameComponentsLookup.GameplayOnboardViewController;
        var component = CreateComponent<GameplayOnboardViewControllerComponent>(index);
        component.Interface = newInterface;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayScoresVisualComponent gameplayScoresVisual { get { return (GameplayScoresVisualComponent)GetComponent(GameComponentsLookup.GameplayScoresVisual); } }
    public bool hasGameplayScoresVisual { get { return HasComponent(GameComponentsLookup.GameplayScoresVisual); } }

    /// <summary>
    /// Holds the scores view through IGameplayScoresInterface as Interface.
    /// </summary>
    public void AddGameplayScoresVisual(IGameplayScoresInterface newInterface) {
        var index = GameComponentsLookup.GameplayScoresVisual;
        var component = CreateComponent<GameplayScoresVisualComponent>(index);
        component.Interface = newInterface;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayShortLivedMessageFactoryComponent gameplayShortLivedMessageFactory { get { return (GameplayShortLivedMessageFactoryComponent)GetComponent(GameComponentsLookup.GameplayShortLivedMessageFactory); } }
    public bool hasGameplayShortLivedMessageFactory { get { return HasComponent(GameComponentsLookup.GameplayShortLivedMessageFactory); } }

    /// <summary>
    /// Holds the short-lived message factory as Interface.
    /// </summary>
    public void AddGameplayShortLivedMessageFactory(IGameplayShortLivedMessageFactory newInterface) {
        var index = GameComponentsLookup.GameplayShortLivedMessageFactory;
        var component = CreateComponent<GameplayShortLivedMessageFactoryComponent>(index);
        component.Interface = newInterface;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayShortLivedMessageRequestComponent gameplayShortLivedMessageRequest { get { return (GameplayShortLivedMessageRequestComponent)GetComponent(GameComponentsLookup.GameplayShortLivedMessageRequest); } }
    public bool hasGameplayShortLivedMessageRequest { get { return HasComponent(GameComponentsLookup.GameplayShortLivedMessageRequest); } }

    /// <summary>
    /// A request that carries only its Message text. With Add only, a second request on the same
    /// entity throws while the first is still attached.
    /// </summary>
    public void AddGameplayShortLivedMessageRequest(string newMessage) {
        var index = GameComponentsLookup.GameplayShortLivedMessageRequest;
        var component = CreateComponent<GameplayShortLivedMessageRequestComponent>(index);
        component.Message = newMessage;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayShortLivedMessageViewComponent gameplayShortLivedMessageView { get { return (GameplayShortLivedMessageViewComponent)GetComponent(GameComponentsLookup.GameplayShortLivedMessageView); } }
    public bool hasGameplayShortLivedMessageView { get { return HasComponent(GameComponentsLookup.GameplayShortLivedMessageView); } }

    /// <summary>
    /// The view controller goes into a field called ViewController, not Interface as in the
    /// neighbouring components.
    /// </summary>
    public void AddGameplayShortLivedMessageView(IGameplayShortLivedMessageViewController newViewController) {
        var index = GameComponentsLookup.GameplayShortLivedMessageView;
        var component = CreateComponent<GameplayShortLivedMessageViewComponent>(index);
        component.ViewController = newViewController;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayTutorialProgressVisualComponent gameplayTutorialProgressVisual { get { return (GameplayTutorialProgressVisualComponent)GetComponent(GameComponentsLookup.GameplayTutorialProgressVisual); } }
    public bool hasGameplayTutorialProgressVisual { get { return HasComponent(GameComponentsLookup.GameplayTutorialProgressVisual); } }

    /// <summary>
    /// Stores the concrete GameplayTutorialProgressView as Instance rather than through an
    /// interface.
    /// </summary>
    public void AddGameplayTutorialProgressVisual(GameplayTutorialProgressView newInstance) {
        var index = GameComponentsLookup.GameplayTutorialProgressVisual;
        var component = CreateComponent<GameplayTutorialProgressVisualComponent>(index);
        component.Instance = newInstance;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public GameplayViewControllerComponent gameplayViewController { get { return (GameplayViewControllerComponent)GetComponent(GameComponentsLookup.GameplayViewController); } }
    public bool hasGameplayViewController { get { return HasComponent(GameComponentsLookup.GameplayViewController); } }

    /// <summary>
    /// The view controller is stored in a field called View.
    /// </summary>
    public void AddGameplayViewController(IGameplayViewController newView) {
        var index = GameComponentsLookup.GameplayViewController;
        var component = CreateComponent<GameplayViewControllerComponent>(index);
        component.View = newView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly GlobalClockComponent globalClockComponent = new GlobalClockComponent();

    /// <summary>
    /// Any number of entities may carry GlobalClock; nothing in this setter keeps it to one.
    /// </summary>
    public bool isGlobalClock {
        get { return HasComponent(GameComponentsLookup.GlobalClock); }
        set {
            if (value != isGlobalClock) {
                var index = GameComponentsLookup.GlobalClock;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : globalClockComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public GroundTargetVisualComponent groundTargetVisual { get { return (GroundTargetVisualComponent)GetComponent(GameComponentsLookup.GroundTargetVisual); } }
    public bool hasGroundTargetVisual { get { return HasComponent(GameComponentsLookup.GroundTargetVisual); } }

    /// <summary>
    /// Stores the IGroundTarget as Visual.
    /// </summary>
    public void AddGroundTargetVisual(IGroundTarget newVisual) {
        var index = GameComponentsLookup.GroundTargetVisual;
        var component = CreateComponent<GroundTargetVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly HandicappedReachComponent handicappedReachComponent = new HandicappedReachComponent();

    /// <summary>
    /// If another entity has dropped HandicappedReach earlier, its instance is in the pool and
    /// assigning true here reuses it; the static instance is used only when the pool is empty.
    /// </summary>
    public bool isHandicappedReach {
        get { return HasComponent(GameComponentsLookup.HandicappedReach); }
        set {
            if (value != isHandicappedReach) {
                var index = GameComponentsLookup.HandicappedReach;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : handicappedReachComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly InGameComponent inGameComponent = new InGameComponent();

    /// <summary>
    /// Toggling isInGame adds the entity to, or removes it from, every group that matches InGame.
    /// </summary>
    public bool isInGame {
        get { return HasComponent(GameComponentsLookup.InGame); }
        set {
            if (value != isInGame) {
                var index = GameComponentsLookup.InGame;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : inGameComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public InterpolationComponent interpolation { get { return (InterpolationComponent)GetComponent(GameComponentsLookup.Interpolation); } }
    public bool hasInterpolation { get { return HasComponent(GameComponentsLookup.Interpolation); } }

    /// <summary>
    /// Ratio is stored as given; nothing here clamps it, so values outside 0 to 1 pass through
    /// unchanged.
    /// </summary>
    public void AddInterpolation(float newRatio) {
        var index = GameComponentsLookup.Interpolation;
        var component = CreateComponent<InterpolationComponent>(index);
        component.Ratio = newRatio;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly InvisibleComponent invisibleComponent = new InvisibleComponent();

    /// <summary>
    /// isInvisible and isVisible are separate components; neither setter keeps them exclusive, so
    /// an entity can carry both.
    /// </summary>
    public bool isInvisible {
        get { return HasComponent(GameComponentsLookup.Invisible); }
        set {
            if (value != isInvisible) {
                var index = GameComponentsLookup.Invisible;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : invisibleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly JoggingComponent joggingComponent = new JoggingComponent();

    /// <summary>
    /// Assigning true to an entity that is already jogging leaves its component untouched, and no
    /// second added event fires.
    /// </summary>
    public bool isJogging {
        get { return HasComponent(GameComponentsLookup.Jogging); }
        set {
            if (value != isJogging) {
                var index = GameComponentsLookup.Jogging;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : joggingComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly LandInboundsComponent landInboundsComponent = new LandInboundsComponent();

    /// <summary>
    /// Assigning true and then false in one step leaves the entity as it was, but both the added
    /// and the removed events fire in between.
    /// </summary>
    public bool isLandInbounds {
        get { return HasComponent(GameComponentsLookup.LandInbounds); }
        set {
            if (value != isLandInbounds) {
                var index = GameComponentsLookup.LandInbounds;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : landInboundsComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly LateDestroyComponent lateDestroyComponent = new LateDestroyComponent();

    /// <summary>
    /// This setter only marks the entity; nothing in it destroys anything.
    /// </summary>
    public bool isLateDestroy {
        get { return HasComponent(GameComponentsLookup.LateDestroy); }
        set {
            if (value != isLateDestroy) {
                var index = GameComponentsLookup.LateDestroy;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : lateDestroyComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public LetReceptionComponent letReception { get { return (LetReceptionComponent)GetComponent(GameComponentsLookup.LetReception); } }
    public bool hasLetReception { get { return HasComponent(GameComponentsLookup.LetReception); } }

    /// <summary>
    /// Stores TimeLeft as a float and Position as a copied Vector3.
    /// </summary>
    public void AddLetReception(float newTimeLeft, UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.LetReception;
        var component = CreateComponent<LetReceptionComponent>(index);
        component.TimeLeft = newTimeLeft;
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// To lower TimeLeft, say from 0.5 to 0.48, while keeping the same spot, pass the current
    /// letReception.Position back in with the new time.
    /// </summary>
    public void ReplaceLetReception(float newTimeLeft, UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.LetReception;
        var component = CreateComponent<LetReceptionComponent>(index);
        component.TimeLeft = newTimeLeft;
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no LetReception is attached.
    /// </summary>
    public void RemoveLetReception() {
        RemoveComponent(GameComponentsLookup.LetReception);
    }
}

public sealed partial class GameEntity
{
    static readonly LocalComponent localComponent = new LocalComponent();

    /// <summary>
    /// isLocal and isRemote use separate indices, so nothing here stops an entity from being both
    /// or neither.
    /// </summary>
    public bool isLocal {
        get { return HasComponent(GameComponentsLookup.Local); }
        set {
            if (value != isLocal) {
                var index = GameComponentsLookup.Local;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : localComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly LocalPlayerComponent localPlayerComponent = new LocalPlayerComponent();

    /// <summary>
    /// isLocalPlayer reads the LocalPlayer index, not Local; an entity can have either flag, both,
    /// or neither.
    /// </summary>
    public bool isLocalPlayer {
        get { return HasComponent(GameComponentsLookup.LocalPlayer); }
        set {
            if (value != isLocalPlayer) {
                var index = GameComponentsLookup.LocalPlayer;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : localPlayerComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly LockedMovementComponent lockedMovementComponent = new LockedMovementComponent();

    /// <summary>
    /// The flag only marks the entity; setting it does not change Movement or any other component.
    /// </summary>
    public bool isLockedMovement {
        get { return HasComponent(GameComponentsLookup.LockedMovement); }
        set {
            if (value != isLockedMovement) {
                var index = GameComponentsLookup.LockedMovement;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : lockedMovementComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public LoggerComponent logger { get { return (LoggerComponent)GetComponent(GameComponentsLookup.Logger); } }
    public bool hasLogger { get { return HasComponent(GameComponentsLookup.Logger); } }

    /// <summary>
    /// Stores the Prefix string; only Add is defined.
    /// </summary>
    public void AddLogger(string newPrefix) {
        var index = GameComponentsLookup.Logger;
        var component = CreateComponent<LoggerComponent>(index);
        component.Prefix = newPrefix;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public MoveInputFeedbackVisualComponent moveInputFeedbackVisual { get { return (MoveInputFeedbackVisualComponent)GetComponent(GameComponentsLookup.MoveInputFeedbackVisual); } }
    public bool hasMoveInputFeedbackVisual { get { return HasComponent(GameComponentsLookup.MoveInputFeedbackVisual); } }

    /// <summary>
    /// Stores a MovementInputFeedbackVisual as Visual under the MoveInputFeedbackVisual index.
    /// </summary>
    public void AddMoveInputFeedbackVisual(MovementInputFeedbackVisual newVisual) {
        var index = GameComponentsLookup.MoveInputFeedbackVisual;
        var component = CreateComponent<MoveInputFeedbackVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public MovementComponent movement { get { return (MovementComponent)GetComponent(GameComponentsLookup.Movement); } }
    public bool hasMovement { get { return HasComponent(GameComponentsLookup.Movement); } }

    /// <summary>
    /// Movement holds ParametricInitialPosition, ParametricTime, TargetPosition and Speed; use Add
    /// for the first move and ReplaceMovement for any later one.
    /// </summary>
    public void AddMovement(UnityEngine.Vector3 newParametricInitialPosition, float newParametricTime, UnityEngine.Vector3 newTargetPosition, float newSpeed) {
        var index = GameComponentsLookup.Movement;
        var component = CreateComponent<MovementComponent>(index);
        component.ParametricInitialPosition = newParametricInitialPosition;
        component.ParametricTime = newParametricTime;
        component.TargetPosition = newTargetPosition;
        component.Speed = newSpeed;
        AddComponent(index, component);
    }

    /// <summary>
    /// All four values are written together, so ParametricTime is not carried over from the
    /// previous movement unless the caller passes it again.
    /// </summary>
    public void ReplaceMovement(UnityEngine.Vector3 newParametricInitialPosition, float newParametricTime, UnityEngine.Vector3 newTargetPosition, float newSpeed) {
        var index = GameComponentsLookup.Movement;
        var component = CreateComponent<MovementComponent>(index);
        component.ParametricInitialPosition = newParametricInitialPosition;
        component.ParametricTime = newParametricTime;
        component.TargetPosition = newTargetPosition;
        component.Speed = newSpeed;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Movement is attached.
    /// </summary>
    public void RemoveMovement() {
        RemoveComponent(GameComponentsLookup.Movement);
    }
}

public sealed partial class GameEntity
{
    public MovementHandicapComponent movementHandicap { get { return (MovementHandicapComponent)GetComponent(GameComponentsLookup.MovementHandicap); } }
    public bool hasMovementHandicap { get { return HasComponent(GameComponentsLookup.MovementHandicap); } }

    /// <summary>
    /// A single float Value; AddMovementHandicap throws when a handicap is already present, while
    /// ReplaceMovementHandicap does not.
    /// </summary>
    public void AddMovementHandicap(float newValue) {
        var index = GameComponentsLookup.MovementHandicap;
        var component = CreateComponent<MovementHandicapComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceMovementHandicap(float newValue) {
        var index = GameComponentsLookup.MovementHandicap;
        var component = CreateComponent<MovementHandicapComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no handicap is attached.
    /// </summary>
    public void RemoveMovementHandicap() {
        RemoveComponent(GameComponentsLookup.MovementHandicap);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// The property is called name and returns a NameComponent whose own field is Name.
    /// </summary>
    public NameComponent name { get { return (NameComponent)GetComponent(GameComponentsLookup.Name); } }
    public bool hasName { get { return HasComponent(GameComponentsLookup.Name); } }

    /// <summary>
    /// Only Add is defined, so the name stays fixed while the component is attached.
    /// </summary>
    public void AddName(string newName) {
        var index = GameComponentsLookup.Name;
        var component = CreateComponent<NameComponent>(index);
        component.Name = newName;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// NetVisual is only read and tested here.
    /// </summary>
    public NetVisualComponent netVisual { get { return (NetVisualComponent)GetComponent(GameComponentsLookup.NetVisual); } }
    public bool hasNetVisual { get { return HasComponent(GameComponentsLookup.NetVisual); } }
}

public sealed partial class GameEntity
{
    public OfficialReviewVisualComponent officialReviewVisual { get { return (OfficialReviewVisualComponent)GetComponent(GameComponentsLookup.OfficialReviewVisual); } }
    public bool hasOfficialReviewVisual { get { return HasComponent(GameComponentsLookup.OfficialReviewVisual); } }

    /// <summary>
    /// Stores the IOfficialReviewCameraView as View.
    /// </summary>
    public void AddOfficialReviewVisual(IOfficialReviewCameraView newView) {
        var index = GameComponentsLookup.OfficialReviewVisual;
        var component = CreateComponent<OfficialReviewVisualComponent>(index);
        component.View = newView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public OwnerComponent owner { get { return (OwnerComponent)GetComponent(GameComponentsLookup.Owner); } }
    public bool hasOwner { get { return HasComponent(GameComponentsLookup.Owner); } }

    /// <summary>
    /// An owner Id; ReplaceOwner changes it without the already-present exception that AddOwner
    /// would throw.
    /// </summary>
    public void AddOwner(int newId) {
        var index = GameComponentsLookup.Owner;
        var component = CreateComponent<OwnerComponent>(index);
        component.Id = newId;
        AddComponent(index, component);
    }

    public void ReplaceOwner(int newId) {
        var index = GameComponentsLookup.Owner;
        var component = CreateComponent<OwnerComponent>(index);
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Owner is attached.
    /// </summary>
    public void RemoveOwner() {
        RemoveComponent(GameComponentsLookup.Owner);
    }
}

public sealed partial class GameEntity
{
    static readonly PendingAutomaticWalkComponent pendingAutomaticWalkComponent = new PendingAutomaticWalkComponent();

    /// <summary>
    /// isPendingAutomaticWalk and isAutomaticWalker are separate flags, so moving from one to the
    /// other takes two assignments.
    /// </summary>
    public bool isPendingAutomaticWalk {
        get { return HasComponent(GameComponentsLookup.PendingAutomaticWalk); }
        set {
            if (value != isPendingAutomaticWalk) {
                var index = GameComponentsLookup.PendingAutomaticWalk;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : pendingAutomaticWalkComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly PhysicsComponent physicsComponent = new PhysicsComponent();

    /// <summary>
    /// Assigning the negation of the current value, isPhysics = !isPhysics, changes state every
    /// time, adding or removing the component in turn.
    /// </summary>
    public bool isPhysics {
        get { return HasComponent(GameComponentsLookup.Physics); }
        set {
            if (value != isPhysics) {
                var index = GameComponentsLookup.Physics;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : physicsComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public PlayerComponent player { get { return (PlayerComponent)GetComponent(GameComponentsLookup.Player); } }
    public bool hasPlayer { get { return HasComponent(GameComponentsLookup.Player); } }

    /// <summary>
    /// Stores Id and LastInputPosition. With no ReplacePlayer here, writing a new LastInputPosition
    /// straight into the player component changes it in place, and no replaced event fires.
    /// </summary>
    public void AddPlayer(int newId, UnityEngine.Vector3 newLastInputPosition) {
        var index = GameComponentsLookup.Player;
        var component = CreateComponent<PlayerComponent>(index);
        component.Id = newId;
        component.LastInputPosition = newLastInputPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Throws when no Player is attached.
    /// </summary>
    public void RemovePlayer() {
        RemoveComponent(GameComponentsLookup.Player);
    }
}

public sealed partial class GameEntity
{
    public PlayerVisualInputPositionComponent playerVisualInputPosition { get { return (PlayerVisualInputPositionComponent)GetComponent(GameComponentsLookup.PlayerVisualInputPosition); } }
    public bool hasPlayerVisualInputPosition { get { return HasComponent(GameComponentsLookup.PlayerVisualInputPosition); } }

    /// <summary>
    /// Stores a MovementInputVisual as Visual.
    /// </summary>
    public void AddPlayerVisualInputPosition(MovementInputVisual newVisual) {
        var index = GameComponentsLookup.PlayerVisualInputPosition;
        var component = CreateComponent<PlayerVisualInputPositionComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public PositionComponent position { get { return (PositionComponent)GetComponent(GameComponentsLookup.Position); } }
    public bool hasPosition { get { return HasComponent(GameComponentsLookup.Position); } }

    /// <summary>
    /// AddPosition throws once a Position exists, and no RemovePosition is defined, so every update
    /// after the first goes through ReplacePosition.
    /// </summary>
    public void AddPosition(UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Each call fires the replaced event, so groups and reactive systems that watch Position see
    /// every move.
    /// </summary>
    public void ReplacePosition(UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.Position;
        var component = CreateComponent<PositionComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly PowerDumpComponent powerDumpComponent = new PowerDumpComponent();

    /// <summary>
    /// Unlike the cast getters of the data components, the getter uses only HasComponent, so it
    /// never throws.
    /// </summary>
    public bool isPowerDump {
        get { return HasComponent(GameComponentsLookup.PowerDump); }
        set {
            if (value != isPowerDump) {
                var index = GameComponentsLookup.PowerDump;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : powerDumpComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly PracticeBeginningComponent practiceBeginningComponent = new PracticeBeginningComponent();

    /// <summary>
    /// On an entity that is already destroyed, assigning true reaches AddComponent, which Entitas
    /// rejects with an exception; assigning false matches the getter and does nothing.
    /// </summary>
    public bool isPracticeBeginning {
        get { return HasComponent(GameComponentsLookup.PracticeBeginning); }
        set {
            if (value != isPracticeBeginning) {
                var index = GameComponentsLookup.PracticeBeginning;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practiceBeginningComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public PracticeEndEventComponent practiceEndEvent { get { return (PracticeEndEventComponent)GetComponent(GameComponentsLookup.PracticeEndEvent); } }
    public bool hasPracticeEndEvent { get { return HasComponent(GameComponentsLookup.PracticeEndEvent); } }

    /// <summary>
    /// ElapsedTime is a long, unlike the float times of the timer components; the three counts are
    /// ints.
    /// </summary>
    public void AddPracticeEndEvent(long newElapsedTime, int newTotalPoints, int newBallsWithPoints, int newBallsWithoutPoints) {
        var index = GameComponentsLookup.PracticeEndEvent;
        var component = CreateComponent<PracticeEndEventComponent>(index);
        component.ElapsedTime = newElapsedTime;
        component.TotalPoints = newTotalPoints;
        component.BallsWithPoints = newBallsWithPoints;
        component.BallsWithoutPoints = newBallsWithoutPoints;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public PracticeEndViewComponent practiceEndView { get { return (PracticeEndViewComponent)GetComponent(GameComponentsLookup.PracticeEndView); } }
    public bool hasPracticeEndView { get { return HasComponent(GameComponentsLookup.PracticeEndView); } }

    /// <summary>
    /// Stores the concrete PracticeEndView as View.
    /// </summary>
    public void AddPracticeEndView(PracticeEndView newView) {
        var index = GameComponentsLookup.PracticeEndView;
        var component = CreateComponent<PracticeEndViewComponent>(index);
        component.View = newView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly PracticeEnterEventComponent practiceEnterEventComponent = new PracticeEnterEventComponent();

    /// <summary>
    /// This event carries no payload, so it is a flag, while the end and exit events are components
    /// with values.
    /// </summary>
    public bool isPracticeEnterEvent {
        get { return HasComponent(GameComponentsLookup.PracticeEnterEvent); }
        set {
            if (value != isPracticeEnterEvent) {
                var index = GameComponentsLookup.PracticeEnterEvent;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practiceEnterEventComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public PracticeExitEventComponent practiceExitEvent { get { return (PracticeExitEventComponent)GetComponent(GameComponentsLookup.PracticeExitEvent); } }
    public bool hasPracticeExitEvent { get { return HasComponent(GameComponentsLookup.PracticeExitEvent); } }

    /// <summary>
    /// The same four values as PracticeEndEvent, plus a Reason string.
    /// </summary>
    public void AddPracticeExitEvent(long newElapsedTime, int newTotalPoints, int newBallsWithPoints, int newBallsWithoutPoints, string newReason) {
        var index = GameComponentsLookup.PracticeExitEvent;
        var component = CreateComponent<PracticeExitEventComponent>(index);
        component.ElapsedTime = newElapsedTime;
        component.TotalPoints = newTotalPoints;
        component.BallsWithPoints = newBallsWithPoints;
        component.BallsWithoutPoints = newBallsWithoutPoints;
        component.Reason = newReason;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public PracticeHitBallEventComponent practiceHitBallEvent { get { return (PracticeHitBallEventComponent)GetComponent(GameComponentsLookup.PracticeHitBallEvent); } }
    public bool hasPracticeHitBallEvent { get { return HasComponent(GameComponentsLookup.PracticeHitBallEvent); } }

    /// <summary>
    /// Eight values of one hit: BallSpeed, BallSpeedOut, Distance, BallHeight, PlayerPosition,
    /// BallLandingPosition, BallLandedInbounds and BallPoints, all stored as given.
    /// </summary>
    public void AddPracticeHitBallEvent(float newBallSpeed, float newBallSpeedOut, float newDistance, float newBallHeight, UnityEngine.Vector3 newPlayerPosition, UnityEngine.Vector3 newBallLandingPosition, bool newBallLandedInbounds, int newBallPoints) {
        var index = GameComponentsLookup.PracticeHitBallEvent;
        var component = CreateComponent<PracticeHitBallEventComponent>(index);
        component.BallSpeed = newBallSpeed;
        component.BallSpeedOut = newBallSpeedOut;
        component.Distance = newDistance;
        component.BallHeight = newBallHeight;
        component.PlayerPosition = newPlayerPosition;
        component.BallLandingPosition = newBallLandingPosition;
        component.BallLandedInbounds = newBallLandedInbounds;
        component.BallPoints = newBallPoints;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// The class name has no Component suffix, although the static field's name does.
    /// </summary>
    static readonly PracticeNoPointsPerInputMultiplier practiceNoPointsPerInputMultiplierComponent = new PracticeNoPointsPerInputMultiplier();

    public bool isPracticeNoPointsPerInputMultiplier {
        get { return HasComponent(GameComponentsLookup.PracticeNoPointsPerInputMultiplier); }
        set {
            if (value != isPracticeNoPointsPerInputMultiplier) {
                var index = GameComponentsLookup.PracticeNoPointsPerInputMultiplier;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practiceNoPointsPerInputMultiplierComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public PracticeNoStrokeStreakComponent practiceNoStrokeStreak { get { return (PracticeNoStrokeStreakComponent)GetComponent(GameComponentsLookup.PracticeNoStrokeStreak); } }
    public bool hasPracticeNoStrokeStreak { get { return HasComponent(GameComponentsLookup.PracticeNoStrokeStreak); } }

    /// <summary>
    /// Stores Streak as an int; with Add only, a new streak value needs the old component removed
    /// first.
    /// </summary>
    public void AddPracticeNoStrokeStreak(int newStreak) {
        var index = GameComponentsLookup.PracticeNoStrokeStreak;
        var component = CreateComponent<PracticeNoStrokeStreakComponent>(index);
        component.Streak = newStreak;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly PracticePlayerComponent practicePlayerComponent = new PracticePlayerComponent();

    /// <summary>
    /// practicePlayerComponent is created once for the GameEntity type, one per flag, not one per
    /// entity.
    /// </summary>
    public bool isPracticePlayer {
        get { return HasComponent(GameComponentsLookup.PracticePlayer); }
        set {
            if (value != isPracticePlayer) {
                var index = GameComponentsLookup.PracticePlayer;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practicePlayerComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public PracticeScoreComponent practiceScore { get { return (PracticeScoreComponent)GetComponent(GameComponentsLookup.PracticeScore); } }
    public bool hasPracticeScore { get { return HasComponent(GameComponentsLookup.PracticeScore); } }

    /// <summary>
    /// Stores Score, BallsIn and BallsOut as given; nothing here checks Score against the ball
    /// counts.
    /// </summary>
    public void AddPracticeScore(int newScore, int newBallsIn, int newBallsOut) {
        var index = GameComponentsLookup.PracticeScore;
        var component = CreateComponent<PracticeScoreComponent>(index);
        component.Score = newScore;
        component.BallsIn = newBallsIn;
        component.BallsOut = newBallsOut;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly PracticeScoreOnStrongStrokeComponent practiceScoreOnStrongStrokeComponent = new PracticeScoreOnStrongStrokeComponent();

    /// <summary>
    /// isPracticeScoreOnStrongStroke and isPracticeScoreOnTargetHit can both be set at once;
    /// nothing here chooses between them.
    /// </summary>
    public bool isPracticeScoreOnStrongStroke {
        get { return HasComponent(GameComponentsLookup.PracticeScoreOnStrongStroke); }
        set {
            if (value != isPracticeScoreOnStrongStroke) {
                var index = GameComponentsLookup.PracticeScoreOnStrongStroke;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practiceScoreOnStrongStrokeComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly PracticeScoreOnTargetHitComponent practiceScoreOnTargetHitComponent = new PracticeScoreOnTargetHitComponent();

    /// <summary>
    /// The static instance is added directly and enters the pool only when an entity holding it
    /// drops the flag.
    /// </summary>
    public bool isPracticeScoreOnTargetHit {
        get { return HasComponent(GameComponentsLookup.PracticeScoreOnTargetHit); }
        set {
            if (value != isPracticeScoreOnTargetHit) {
                var index = GameComponentsLookup.PracticeScoreOnTargetHit;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practiceScoreOnTargetHitComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public PracticeScoreTargetComponent practiceScoreTarget { get { return (PracticeScoreTargetComponent)GetComponent(GameComponentsLookup.PracticeScoreTarget); } }
    public bool hasPracticeScoreTarget { get { return HasComponent(GameComponentsLookup.PracticeScoreTarget); } }

    /// <summary>
    /// Stores Target as an int; only Add is defined.
    /// </summary>
    public void AddPracticeScoreTarget(int newTarget) {
        var index = GameComponentsLookup.PracticeScoreTarget;
        var component = CreateComponent<PracticeScoreTargetComponent>(index);
        component.Target = newTarget;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public PracticeStrokeComponent practiceStroke { get { return (PracticeStrokeComponent)GetComponent(GameComponentsLookup.PracticeStroke); } }
    public bool hasPracticeStroke { get { return HasComponent(GameComponentsLookup.PracticeStroke); } }

    /// <summary>
    /// Replace only: the first NormalizedSpeed adds the component and each later one swaps it.
    /// </summary>
    public void ReplacePracticeStroke(float newNormalizedSpeed) {
        var index = GameComponentsLookup.PracticeStroke;
        var component = CreateComponent<PracticeStrokeComponent>(index);
        component.NormalizedSpeed = newNormalizedSpeed;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public PracticeTargetMissStreakComponent practiceTargetMissStreak { get { return (PracticeTargetMissStreakComponent)GetComponent(GameComponentsLookup.PracticeTargetMissStreak); } }
    public bool hasPracticeTargetMissStreak { get { return HasComponent(GameComponentsLookup.PracticeTargetMissStreak); } }

    /// <summary>
    /// Stores Streak as an int, like PracticeNoStrokeStreak, but under its own index.
    /// </summary>
    public void AddPracticeTargetMissStreak(int newStreak) {
        var index = GameComponentsLookup.PracticeTargetMissStreak;
        var component = CreateComponent<PracticeTargetMissStreakComponent>(index);
        component.Streak = newStreak;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public PracticeTimeTrialViewComponent practiceTimeTrialView { get { return (PracticeTimeTrialViewComponent)GetComponent(GameComponentsLookup.PracticeTimeTrialView); } }
    public bool hasPracticeTimeTrialView { get { return HasComponent(GameComponentsLookup.PracticeTimeTrialView); } }

    /// <summary>
    /// Stores the concrete PracticeTimeTrialView as View.
    /// </summary>
    public void AddPracticeTimeTrialView(PracticeTimeTrialView newView) {
        var index = GameComponentsLookup.PracticeTimeTrialView;
        var component = CreateComponent<PracticeTimeTrialViewComponent>(index);
        component.View = newView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly PracticeValidEventComponent practiceValidEventComponent = new PracticeValidEventComponent();

    /// <summary>
    /// A flag assigned true on one entity does not affect any other entity's flag; only the shared
    /// fallback instance is common to them.
    /// </summary>
    public bool isPracticeValidEvent {
        get { return HasComponent(GameComponentsLookup.PracticeValidEvent); }
        set {
            if (value != isPracticeValidEvent) {
                var index = GameComponentsLookup.PracticeValidEvent;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : practiceValidEventComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public RandomPolarInputTypeComponent randomPolarInputType { get { return (RandomPolarInputTypeComponent)GetComponent(GameComponentsLookup.RandomPolarInputType); } }
    public bool hasRandomPolarInputType { get { return HasComponent(GameComponentsLookup.RandomPolarInputType); } }

    /// <summary>
    /// Stores five values as given: ShowDebug, Rand, C, RadialError and
    /// SignedAngleFromForwardDirection.
    /// </summary>
    public void AddRandomPolarInputType(bool newShowDebug, float newRand, float newC, float newRadialError, float newSignedAngleFromForwardDirection) {
        var index = GameComponentsLookup.RandomPolarInputType;
        var component = CreateComponent<RandomPolarInputTypeComponent>(index);
        component.ShowDebug = newShowDebug;
        component.Rand = newRand;
        component.C = newC;
        component.RadialError = newRadialError;
        component.SignedAngleFromForwardDirection = newSignedAngleFromForwardDirection;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly RandomPolarIntersectionErrorComponent randomPolarIntersectionErrorComponent = new RandomPolarIntersectionErrorComponent();

    /// <summary>
    /// Shares the flag pattern, with its own pool under the RandomPolarIntersectionError index.
    /// </summary>
    public bool isRandomPolarIntersectionError {
        get { return HasComponent(GameComponentsLookup.RandomPolarIntersectionError); }
        set {
            if (value != isRandomPolarIntersectionError) {
                var index = GameComponentsLookup.RandomPolarIntersectionError;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : randomPolarIntersectionErrorComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public RandomPolarNetVisualComponent randomPolarNetVisual { get { return (RandomPolarNetVisualComponent)GetComponent(GameComponentsLookup.RandomPolarNetVisual); } }
    public bool hasRandomPolarNetVisual { get { return HasComponent(GameComponentsLookup.RandomPolarNetVisual); } }

    /// <summary>
    /// Seven values, including two visibility switches, NetVisible and TargetPositionVisible,
    /// beside the overall Visible; each is stored as given and none is worked out from another.
    /// </summary>
    public void AddRandomPolarNetVisual(int newOwnerId, RandomPolarNetVisual newVisual, bool newVisible, UnityEngine.Vector3 newTargetPosition, UnityEngine.Vector3 newTargetDirection, bool newTargetPositionVisible, bool newNetVisible) {
        var index = GameComponentsLookup.RandomPolarNetVisual;
        var component = CreateComponent<RandomPolarNetVisualComponent>(index);
        component.OwnerId = newOwnerId;
        component.Visual = newVisual;
        component.Visible = newVisible;
        component.TargetPosition = newTargetPosition;
        component.TargetDirection = newTargetDirection;
        component.TargetPositionVisible = newTargetPositionVisible;
        component.NetVisible = newNetVisible;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly RandomPolarShrinkAnimationComponent randomPolarShrinkAnimationComponent = new RandomPolarShrinkAnimationComponent();

    /// <summary>
    /// Assigning true twice fires the added event only once; the second assignment matches the
    /// getter and stops there.
    /// </summary>
    public bool isRandomPolarShrinkAnimation {
        get { return HasComponent(GameComponentsLookup.RandomPolarShrinkAnimation); }
        set {
            if (value != isRandomPolarShrinkAnimation) {
                var index = GameComponentsLookup.RandomPolarShrinkAnimation;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : randomPolarShrinkAnimationComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly RandomPolarSwipeSpeedComponent randomPolarSwipeSpeedComponent = new RandomPolarSwipeSpeedComponent();

    /// <summary>
    /// The flag has no fields, so assigning it records nothing beyond its presence.
    /// </summary>
    public bool isRandomPolarSwipeSpeed {
        get { return HasComponent(GameComponentsLookup.RandomPolarSwipeSpeed); }
        set {
            if (value != isRandomPolarSwipeSpeed) {
                var index = GameComponentsLookup.RandomPolarSwipeSpeed;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : randomPolarSwipeSpeedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public RandomPolarVisualComponent randomPolarVisual { get { return (RandomPolarVisualComponent)GetComponent(GameComponentsLookup.RandomPolarVisual); } }
    public bool hasRandomPolarVisual { get { return HasComponent(GameComponentsLookup.RandomPolarVisual); } }

    /// <summary>
    /// Stores OwnerId, a ToroidPolarErrorVisual and Visible; only Add is defined.
    /// </summary>
    public void AddRandomPolarVisual(int newOwnerId, ToroidPolarErrorVisual newVisual, bool newVisible) {
        var index = GameComponentsLookup.RandomPolarVisual;
        var component = CreateComponent<RandomPolarVisualComponent>(index);
        component.OwnerId = newOwnerId;
        component.Visual = newVisual;
        component.Visible = newVisible;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public ReceivedInputServerTimestampComponent receivedInputServerTimestamp { get { return (ReceivedInputServerTimestampComponent)GetComponent(GameComponentsLookup.ReceivedInputServerTimestamp); } }
    public bool hasReceivedInputServerTimestamp { get { return HasComponent(GameComponentsLookup.ReceivedInputServerTimestamp); } }

    /// <summary>
    /// Stores ServerTick as an int; use Add for the first value and Replace for later ones.
    /// </summary>
    public void AddReceivedInputServerTimestamp(int newServerTick) {
        var index = GameComponentsLookup.ReceivedInputServerTimestamp;
        var component = CreateComponent<ReceivedInputServerTimestampComponent>(index);
        component.ServerTick = newServerTick;
        AddComponent(index, component);
    }

    public void ReplaceReceivedInputServerTimestamp(int newServerTick) {
        var index = GameComponentsLookup.ReceivedInputServerTimestamp;
        var component = CreateComponent<ReceivedInputServerTimestampComponent>(index);
        component.ServerTick = newServerTick;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly ReceiverComponent receiverComponent = new ReceiverComponent();

    /// <summary>
    /// Setting isReceiver changes only the Receiver index; other serving or stroking flags are
    /// untouched.
    /// </summary>
    public bool isReceiver {
        get { return HasComponent(GameComponentsLookup.Receiver); }
        set {
            if (value != isReceiver) {
                var index = GameComponentsLookup.Receiver;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : receiverComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public RecoverTimeComponent recoverTime { get { return (RecoverTimeComponent)GetComponent(GameComponentsLookup.RecoverTime); } }
    public bool hasRecoverTime { get { return HasComponent(GameComponentsLookup.RecoverTime); } }

    /// <summary>
    /// Stores InitialDuration and TimeLeft together as floats.
    /// </summary>
    public void AddRecoverTime(float newInitialDuration, float newTimeLeft) {
        var index = GameComponentsLookup.RecoverTime;
        var component = CreateComponent<RecoverTimeComponent>(index);
        component.InitialDuration = newInitialDuration;
        component.TimeLeft = newTimeLeft;
        AddComponent(index, component);
    }

    /// <summary>
    /// Both values are written, so to cut TimeLeft from 1.0 to 0.75, pass the current
    /// InitialDuration back with it.
    /// </summary>
    public void ReplaceRecoverTime(float newInitialDuration, float newTimeLeft) {
        var index = GameComponentsLookup.RecoverTime;
        var component = CreateComponent<RecoverTimeComponent>(index);
        component.InitialDuration = newInitialDuration;
        component.TimeLeft = newTimeLeft;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no RecoverTime is attached.
    /// </summary>
    public void RemoveRecoverTime() {
        RemoveComponent(GameComponentsLookup.RecoverTime);
    }
}

public sealed partial class GameEntity
{
    public RefereeMessageViewVisualComponent refereeMessageViewVisual { get { return (RefereeMessageViewVisualComponent)GetComponent(GameComponentsLookup.RefereeMessageViewVisual); } }
    public bool hasRefereeMessageViewVisual { get { return HasComponent(GameComponentsLookup.RefereeMessageViewVisual); } }

    /// <summary>
    /// The field is the lower-case refereeMessageView.
    /// </summary>
    public void AddRefereeMessageViewVisual(IRefereeMessageView newRefereeMessageView) {
        var index = GameComponentsLookup.RefereeMessageViewVisual;
        var component = CreateComponent<RefereeMessageViewVisualComponent>(index);
        component.refereeMessageView = newRefereeMessageView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly RemoteComponent remoteComponent = new RemoteComponent();

    /// <summary>
    /// isRemote is read with HasComponent on its own index, separate from isLocal.
    /// </summary>
    public bool isRemote {
        get { return HasComponent(GameComponentsLookup.Remote); }
        set {
            if (value != isRemote) {
                var index = GameComponentsLookup.Remote;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : remoteComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public ResponseTimeComponent responseTime { get { return (ResponseTimeComponent)GetComponent(GameComponentsLookup.ResponseTime); } }
    public bool hasResponseTime { get { return HasComponent(GameComponentsLookup.ResponseTime); } }

    /// <summary>
    /// The same two-float shape as RecoverTime, under its own index.
    /// </summary>
    public void AddResponseTime(float newInitialDuration, float newTimeLeft) {
        var index = GameComponentsLookup.ResponseTime;
        var component = CreateComponent<ResponseTimeComponent>(index);
        component.InitialDuration = newInitialDuration;
        component.TimeLeft = newTimeLeft;
        AddComponent(index, component);
    }

    public void ReplaceResponseTime(float newInitialDuration, float newTimeLeft) {
        var index = GameComponentsLookup.ResponseTime;
        var component = CreateComponent<ResponseTimeComponent>(index);
        component.InitialDuration = newInitialDuration;
        component.TimeLeft = newTimeLeft;
        ReplaceComponent(index, component);
    }

    public void RemoveResponseTime() {
        RemoveComponent(GameComponentsLookup.ResponseTime);
    }
}

public sealed partial class GameEntity
{
    static readonly RetryServeIndefinetelyComponent retryServeIndefinetelyComponent = new RetryServeIndefinetelyComponent();

    /// <summary>
    /// Like every flag, assigning false removes the component, and its instance waits in the pool
    /// for the next true assignment.
    /// </summary>
    public bool isRetryServeIndefinetely {
        get { return HasComponent(GameComponentsLookup.RetryServeIndefinetely); }
        set {
            if (value != isRetryServeIndefinetely) {
                var index = GameComponentsLookup.RetryServeIndefinetely;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : retryServeIndefinetelyComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public RootTransformComponent rootTransform { get { return (RootTransformComponent)GetComponent(GameComponentsLookup.RootTransform); } }
    public bool hasRootTransform { get { return HasComponent(GameComponentsLookup.RootTransform); } }

    /// <summary>
    /// Stores a UnityEngine.Transform; the transform belongs to the scene, and the component only
    /// refers to it.
    /// </summary>
    public void AddRootTransform(UnityEngine.Transform newTransform) {
        var index = GameComponentsLookup.RootTransform;
        var component = CreateComponent<RootTransformComponent>(index);
        component.Transform = newTransform;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public SavedMoveInputComponent savedMoveInput { get { return (SavedMoveInputComponent)GetComponent(GameComponentsLookup.SavedMoveInput); } }
    public bool hasSavedMoveInput { get { return HasComponent(GameComponentsLookup.SavedMoveInput); } }

    /// <summary>
    /// Replace only: SimulationTick, OwnerId, Position and Rally are overwritten together on each
    /// save.
    /// </summary>
    public void ReplaceSavedMoveInput(int newSimulationTick, int newOwnerId, UnityEngine.Vector3 newPosition, int newRally) {
        var index = GameComponentsLookup.SavedMoveInput;
        var component = CreateComponent<SavedMoveInputComponent>(index);
        component.SimulationTick = newSimulationTick;
        component.OwnerId = newOwnerId;
        component.Position = newPosition;
        component.Rally = newRally;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public SavedStrokeInputComponent savedStrokeInput { get { return (SavedStrokeInputComponent)GetComponent(GameComponentsLookup.SavedStrokeInput); } }
    public bool hasSavedStrokeInput { get { return HasComponent(GameComponentsLookup.SavedStrokeInput); } }

    /// <summary>
    /// Six values of one stroke input; with Add only, the entity holds one saved stroke at a time.
    /// </summary>
    public void AddSavedStrokeInput(int newPlayerId, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newTargetPosition, float newSwipeNormalizedSpeed, UnityEngine.Vector3 newSwipeDirection, float newSwipeLength) {
        var index = GameComponentsLookup.SavedStrokeInput;
        var component = CreateComponent<SavedStrokeInputComponent>(index);
        component.PlayerId = newPlayerId;
        component.InitialVelocity = newInitialVelocity;
        component.TargetPosition = newTargetPosition;
        component.SwipeNormalizedSpeed = newSwipeNormalizedSpeed;
        component.SwipeDirection = newSwipeDirection;
        component.SwipeLength = newSwipeLength;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly ScheduledComponent scheduledComponent = new ScheduledComponent();

    /// <summary>
    /// A marker under the Scheduled index, with the same add-or-remove rules as the other flags.
    /// </summary>
    public bool isScheduled {
        get { return HasComponent(GameComponentsLookup.Scheduled); }
        set {
            if (value != isScheduled) {
                var index = GameComponentsLookup.Scheduled;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : scheduledComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly ScoreIncreaseSkipComponent scoreIncreaseSkipComponent = new ScoreIncreaseSkipComponent();

    /// <summary>
    /// A marker under the ScoreIncreaseSkip index; its presence alone is what the getter reports.
    /// </summary>
    public bool isScoreIncreaseSkip {
        get { return HasComponent(GameComponentsLookup.ScoreIncreaseSkip); }
        set {
            if (value != isScoreIncreaseSkip) {
                var index = GameComponentsLookup.ScoreIncreaseSkip;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : scoreIncreaseSkipComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly ServeAreaVisualComponent serveAreaVisualComponent = new ServeAreaVisualComponent();

    /// <summary>
    /// ServeAreaVisual is a flag, not a holder for a visual object like most of the Visual
    /// components.
    /// </summary>
    public bool isServeAreaVisual {
        get { return HasComponent(GameComponentsLookup.ServeAreaVisual); }
        set {
            if (value != isServeAreaVisual) {
                var index = GameComponentsLookup.ServeAreaVisual;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : serveAreaVisualComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public ServeIdleComponent serveIdle { get { return (ServeIdleComponent)GetComponent(GameComponentsLookup.ServeIdle); } }
    public bool hasServeIdle { get { return HasComponent(GameComponentsLookup.ServeIdle); } }

    /// <summary>
    /// InitialTick is a float here, while tick values elsewhere are ints.
    /// </summary>
    public void AddServeIdle(float newInitialTick) {
        var index = GameComponentsLookup.ServeIdle;
        var component = CreateComponent<ServeIdleComponent>(index);
        component.InitialTick = newInitialTick;
        AddComponent(index, component);
    }

    /// <summary>
    /// Throws when no ServeIdle is attached.
    /// </summary>
    public void RemoveServeIdle() {
        RemoveComponent(GameComponentsLookup.ServeIdle);
    }
}

public sealed partial class GameEntity
{
    public ServerComponent server { get { return (ServerComponent)GetComponent(GameComponentsLookup.Server); } }
    public bool hasServer { get { return HasComponent(GameComponentsLookup.Server); } }

    /// <summary>
    /// Stores TimesTried as an int; changing the count goes through ReplaceServer, because
    /// AddServer throws on an entity that already has Server.
    /// </summary>
    public void AddServer(int newTimesTried) {
        var index = GameComponentsLookup.Server;
        var component = CreateComponent<ServerComponent>(index);
        component.TimesTried = newTimesTried;
        AddComponent(index, component);
    }

    public void ReplaceServer(int newTimesTried) {
        var index = GameComponentsLookup.Server;
        var component = CreateComponent<ServerComponent>(index);
        component.TimesTried = newTimesTried;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Server is attached.
    /// </summary>
    public void RemoveServer() {
        RemoveComponent(GameComponentsLookup.Server);
    }
}

public sealed partial class GameEntity
{
    public ServiceIndicatorVisualComponent serviceIndicatorVisual { get { return (ServiceIndicatorVisualComponent)GetComponent(GameComponentsLookup.ServiceIndicatorVisual); } }
    public bool hasServiceIndicatorVisual { get { return HasComponent(GameComponentsLookup.ServiceIndicatorVisual); } }

    /// <summary>
    /// Stores a plain GameObject as Visual.
    /// </summary>
    public void AddServiceIndicatorVisual(UnityEngine.GameObject newVisual) {
        var index = GameComponentsLookup.ServiceIndicatorVisual;
        var component = CreateComponent<ServiceIndicatorVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly ServingComponent servingComponent = new ServingComponent();

    /// <summary>
    /// isServing is a flag under its own index, separate from the Server component and its
    /// TimesTried.
    /// </summary>
    public bool isServing {
        get { return HasComponent(GameComponentsLookup.Serving); }
        set {
            if (value != isServing) {
                var index = GameComponentsLookup.Serving;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : servingComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly ShowingComponent showingComponent = new ShowingComponent();

    /// <summary>
    /// A marker under the Showing index.
    /// </summary>
    public bool isShowing {
        get { return HasComponent(GameComponentsLookup.Showing); }
        set {
            if (value != isShowing) {
                var index = GameComponentsLookup.Showing;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : showingComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly ShowTrajectoryDuringSwipeComponent showTrajectoryDuringSwipeComponent = new ShowTrajectoryDuringSwipeComponent();

    /// <summary>
    /// A marker under the ShowTrajectoryDuringSwipe index.
    /// </summary>
    public bool isShowTrajectoryDuringSwipe {
        get { return HasComponent(GameComponentsLookup.ShowTrajectoryDuringSwipe); }
        set {
            if (value != isShowTrajectoryDuringSwipe) {
                var index = GameComponentsLookup.ShowTrajectoryDuringSwipe;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : showTrajectoryDuringSwipeComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public SpectatorComponent spectator { get { return (SpectatorComponent)GetComponent(GameComponentsLookup.Spectator); } }
    public bool hasSpectator { get { return HasComponent(GameComponentsLookup.Spectator); } }

    /// <summary>
    /// Stores a spectator Id; only Add is defined.
    /// </summary>
    public void AddSpectator(int newId) {
        var index = GameComponentsLookup.Spectator;
        var component = CreateComponent<SpectatorComponent>(index);
        component.Id = newId;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public SpeedComponent speed { get { return (SpeedComponent)GetComponent(GameComponentsLookup.Speed); } }
    public bool hasSpeed { get { return HasComponent(GameComponentsLookup.Speed); } }

    /// <summary>
    /// A single float Value; use Add first and Replace afterwards.
    /// </summary>
    public void AddSpeed(float newValue) {
        var index = GameComponentsLookup.Speed;
        var component = CreateComponent<SpeedComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceSpeed(float newValue) {
        var index = GameComponentsLookup.Speed;
        var component = CreateComponent<SpeedComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Speed is attached.
    /// </summary>
    public void RemoveSpeed() {
        RemoveComponent(GameComponentsLookup.Speed);
    }
}

public sealed partial class GameEntity
{
    public StaminaComponent stamina { get { return (StaminaComponent)GetComponent(GameComponentsLookup.Stamina); } }
    public bool hasStamina { get { return HasComponent(GameComponentsLookup.Stamina); } }

    /// <summary>
    /// MaxValue, RallyValue and CurrentValue are stored as given; nothing here keeps CurrentValue
    /// within MaxValue.
    /// </summary>
    public void AddStamina(float newMaxValue, float newRallyValue, float newCurrentValue) {
        var index = GameComponentsLookup.Stamina;
        var component = CreateComponent<StaminaComponent>(index);
        component.MaxValue = newMaxValue;
        component.RallyValue = newRallyValue;
        component.CurrentValue = newCurrentValue;
        AddComponent(index, component);
    }

    /// <summary>
    /// To spend 10 from a CurrentValue of 80, replace with the same MaxValue and RallyValue and a
    /// CurrentValue of 70.
    /// </summary>
    public void ReplaceStamina(float newMaxValue, float newRallyValue, float newCurrentValue) {
        var index = GameComponentsLookup.Stamina;
        var component = CreateComponent<StaminaComponent>(index);
        component.MaxValue = newMaxValue;
        component.RallyValue = newRallyValue;
        component.CurrentValue = newCurrentValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Stamina is attached.
    /// </summary>
    public void RemoveStamina() {
        RemoveComponent(GameComponentsLookup.Stamina);
    }
}

public sealed partial class GameEntity
{
    public StaminaSpeedComponent staminaSpeed { get { return (StaminaSpeedComponent)GetComponent(GameComponentsLookup.StaminaSpeed); } }
    public bool hasStaminaSpeed { get { return HasComponent(GameComponentsLookup.StaminaSpeed); } }

    /// <summary>
    /// A single float Value, kept apart from Speed under its own index.
    /// </summary>
    public void AddStaminaSpeed(float newValue) {
        var index = GameComponentsLookup.StaminaSpeed;
        var component = CreateComponent<StaminaSpeedComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceStaminaSpeed(float newValue) {
        var index = GameComponentsLookup.StaminaSpeed;
        var component = CreateComponent<StaminaSpeedComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public StaminaVisualComponent staminaVisual { get { return (StaminaVisualComponent)GetComponent(GameComponentsLookup.StaminaVisual); } }
    public bool hasStaminaVisual { get { return HasComponent(GameComponentsLookup.StaminaVisual); } }

    /// <summary>
    /// Stores the IStaminaView as View.
    /// </summary>
    public void AddStaminaVisual(IStaminaView newView) {
        var index = GameComponentsLookup.StaminaVisual;
        var component = CreateComponent<StaminaVisualComponent>(index);
        component.View = newView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public StrokeCollisionComponent strokeCollision { get { return (StrokeCollisionComponent)GetComponent(GameComponentsLookup.StrokeCollision); } }
    public bool hasStrokeCollision { get { return HasComponent(GameComponentsLookup.StrokeCollision); } }

    /// <summary>
    /// Stores the PlayerId and BallId of one collision; use Replace when a new collision comes
    /// while one is still attached.
    /// </summary>
    public void AddStrokeCollision(int newPlayerId, int newBallId) {
        var index = GameComponentsLookup.StrokeCollision;
        var component = CreateComponent<StrokeCollisionComponent>(index);
        component.PlayerId = newPlayerId;
        component.BallId = newBallId;
        AddComponent(index, component);
    }

    public void ReplaceStrokeCollision(int newPlayerId, int newBallId) {
        var index = GameComponentsLookup.StrokeCollision;
        var component = CreateComponent<StrokeCollisionComponent>(index);
        component.PlayerId = newPlayerId;
        component.BallId = newBallId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no StrokeCollision is attached.
    /// </summary>
    public void RemoveStrokeCollision() {
        RemoveComponent(GameComponentsLookup.StrokeCollision);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// The same two ids as StrokeCollision, under a separate index; only Add and Remove are
    /// defined, with no getter.
    /// </summary>
    public void AddStrokeCollisionHolder(int newPlayerId, int newBallId) {
        var index = GameComponentsLookup.StrokeCollisionHolder;
        var component = CreateComponent<StrokeCollisionHolderComponent>(index);
        component.PlayerId = newPlayerId;
        component.BallId = newBallId;
        AddComponent(index, component);
    }

    public void RemoveStrokeCollisionHolder() {
        RemoveComponent(GameComponentsLookup.StrokeCollisionHolder);
    }
}

public sealed partial class GameEntity
{
    public StrokeContactComponent strokeContact { get { return (StrokeContactComponent)GetComponent(GameComponentsLookup.StrokeContact); } }
    public bool hasStrokeContact { get { return HasComponent(GameComponentsLookup.StrokeContact); } }

    /// <summary>
    /// Four values: ticks from the initial position, the stroke tick, the contact point, and
    /// BallScoreCalculator's score variables.
    /// </summary>
    public void AddStrokeContact(int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables) {
        var index = GameComponentsLookup.StrokeContact;
        var component = CreateComponent<StrokeContactComponent>(index);
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        AddComponent(index, component);
    }

    public void ReplaceStrokeContact(int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables) {
        var index = GameComponentsLookup.StrokeContact;
        var component = CreateComponent<StrokeContactComponent>(index);
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no StrokeContact is attached.
    /// </summary>
    public void RemoveStrokeContact() {
        RemoveComponent(GameComponentsLookup.StrokeContact);
    }
}

public sealed partial class GameEntity
{
    static readonly StrokedComponent strokedComponent = new StrokedComponent();

    /// <summary>
    /// isStroked, isStroker and the Stroking component use three separate indices.
    /// </summary>
    public bool isStroked {
        get { return HasComponent(GameComponentsLookup.Stroked); }
        set {
            if (value != isStroked) {
                var index = GameComponentsLookup.Stroked;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : strokedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly StrokeInputTimeoutComponent strokeInputTimeoutComponent = new StrokeInputTimeoutComponent();

    /// <summary>
    /// A marker under the StrokeInputTimeout index.
    /// </summary>
    public bool isStrokeInputTimeout {
        get { return HasComponent(GameComponentsLookup.StrokeInputTimeout); }
        set {
            if (value != isStrokeInputTimeout) {
                var index = GameComponentsLookup.StrokeInputTimeout;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : strokeInputTimeoutComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly StrokerComponent strokerComponent = new StrokerComponent();

    /// <summary>
    /// A marker under the Stroker index, independent of isStroked.
    /// </summary>
    public bool isStroker {
        get { return HasComponent(GameComponentsLookup.Stroker); }
        set {
            if (value != isStroker) {
                var index = GameComponentsLookup.Stroker;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : strokerComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// Only Add is defined, with no getter; the view is stored as View.
    /// </summary>
    public void AddStrokeStrengthRegionView(StrokeStrengthRegionView newView) {
        var index = GameComponentsLookup.StrokeStrengthRegionView;
        var component = CreateComponent<StrokeStrengthRegionViewComponent>(index);
        component.View = newView;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public StrokingComponent stroking { get { return (StrokingComponent)GetComponent(GameComponentsLookup.Stroking); } }
    public bool hasStroking { get { return HasComponent(GameComponentsLookup.Stroking); } }

    /// <summary>
    /// Stores StartTick, StrokeType and InitialVelocity; Add throws if Stroking is present, Replace
    /// does not.
    /// </summary>
    public void AddStroking(int newStartTick, StrokeType newStrokeType, UnityEngine.Vector3 newInitialVelocity) {
        var index = GameComponentsLookup.Stroking;
        var component = CreateComponent<StrokingComponent>(index);
        component.StartTick = newStartTick;
        component.StrokeType = newStrokeType;
        component.InitialVelocity = newInitialVelocity;
        AddComponent(index, component);
    }

    public void ReplaceStroking(int newStartTick, StrokeType newStrokeType, UnityEngine.Vector3 newInitialVelocity) {
        var index = GameComponentsLookup.Stroking;
        var component = CreateComponent<StrokingComponent>(index);
        component.StartTick = newStartTick;
        component.StrokeType = newStrokeType;
        component.InitialVelocity = newInitialVelocity;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no Stroking is attached.
    /// </summary>
    public void RemoveStroking() {
        RemoveComponent(GameComponentsLookup.Stroking);
    }
}

public sealed partial class GameEntity
{
    public SwipeComponent swipe { get { return (SwipeComponent)GetComponent(GameComponentsLookup.Swipe); } }
    public bool hasSwipe { get { return HasComponent(GameComponentsLookup.Swipe); } }

    /// <summary>
    /// Stores the SwipeBuffer as Buffer; only Add is defined.
    /// </summary>
    public void AddSwipe(SwipeBuffer newBuffer) {
        var index = GameComponentsLookup.Swipe;
        var component = CreateComponent<SwipeComponent>(index);
        component.Buffer = newBuffer;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly SwipeRegionsComponent swipeRegionsComponent = new SwipeRegionsComponent();

    /// <summary>
    /// A marker under the SwipeRegions index.
    /// </summary>
    public bool isSwipeRegions {
        get { return HasComponent(GameComponentsLookup.SwipeRegions); }
        set {
            if (value != isSwipeRegions) {
                var index = GameComponentsLookup.SwipeRegions;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : swipeRegionsComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly SwipeTimeComponent swipeTimeComponent = new SwipeTimeComponent();

    /// <summary>
    /// A marker under the SwipeTime index.
    /// </summary>
    public bool isSwipeTime {
        get { return HasComponent(GameComponentsLookup.SwipeTime); }
        set {
            if (value != isSwipeTime) {
                var index = GameComponentsLookup.SwipeTime;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : swipeTimeComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public SwipeToServeVisualComponent swipeToServeVisual { get { return (SwipeToServeVisualComponent)GetComponent(GameComponentsLookup.SwipeToServeVisual); } }
    public bool hasSwipeToServeVisual { get { return HasComponent(GameComponentsLookup.SwipeToServeVisual); } }

    /// <summary>
    /// Stores a SwipeHelper visual with TicksRemaining and TicksCooldown; only Add is defined.
    /// </summary>
    public void AddSwipeToServeVisual(SwipeHelper newVisual, int newTicksRemaining, int newTicksCooldown) {
        var index = GameComponentsLookup.SwipeToServeVisual;
        var component = CreateComponent<SwipeToServeVisualComponent>(index);
        component.Visual = newVisual;
        component.TicksRemaining = newTicksRemaining;
        component.TicksCooldown = newTicksCooldown;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public SwipeVisualComponent swipeVisual { get { return (SwipeVisualComponent)GetComponent(GameComponentsLookup.SwipeVisual); } }
    public bool hasSwipeVisual { get { return HasComponent(GameComponentsLookup.SwipeVisual); } }

    /// <summary>
    /// Two interface-typed values, an ISwipeTrail and an ISwipeTrailColor.
    /// </summary>
    public void AddSwipeVisual(ISwipeTrail newTrail, ISwipeTrailColor newColorTrail) {
        var index = GameComponentsLookup.SwipeVisual;
        var component = CreateComponent<SwipeVisualComponent>(index);
        component.Trail = newTrail;
        component.ColorTrail = newColorTrail;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TapToMoveVisualComponent tapToMoveVisual { get { return (TapToMoveVisualComponent)GetComponent(GameComponentsLookup.TapToMoveVisual); } }
    public bool hasTapToMoveVisual { get { return HasComponent(GameComponentsLookup.TapToMoveVisual); } }

    /// <summary>
    /// The same tick pair as SwipeToServeVisual, but with a plain GameObject as Visual.
    /// </summary>
    public void AddTapToMoveVisual(UnityEngine.GameObject newVisual, int newTicksRemaining, int newTicksCooldown) {
        var index = GameComponentsLookup.TapToMoveVisual;
        var component = CreateComponent<TapToMoveVisualComponent>(index);
        component.Visual = newVisual;
        component.TicksRemaining = newTicksRemaining;
        component.TicksCooldown = newTicksCooldown;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TargetComponent target { get { return (TargetComponent)GetComponent(GameComponentsLookup.Target); } }
    public bool hasTarget { get { return HasComponent(GameComponentsLookup.Target); } }

    /// <summary>
    /// Stores OwnerId; only Add is defined.
    /// </summary>
    public void AddTarget(int newOwnerId) {
        var index = GameComponentsLookup.Target;
        var component = CreateComponent<TargetComponent>(index);
        component.OwnerId = newOwnerId;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TargetHitEventComponent targetHitEvent { get { return (TargetHitEventComponent)GetComponent(GameComponentsLookup.TargetHitEvent); } }
    public bool hasTargetHitEvent { get { return HasComponent(GameComponentsLookup.TargetHitEvent); } }

    /// <summary>
    /// HitPosition is stored with BasePoints and Multiplier kept separate; nothing here multiplies
    /// them.
    /// </summary>
    public void AddTargetHitEvent(UnityEngine.Vector3 newHitPosition, int newBasePoints, int newMultiplier) {
        var index = GameComponentsLookup.TargetHitEvent;
        var component = CreateComponent<TargetHitEventComponent>(index);
        component.HitPosition = newHitPosition;
        component.BasePoints = newBasePoints;
        component.Multiplier = newMultiplier;
        AddComponent(index, component);
    }

    /// <summary>
    /// Throws when no TargetHitEvent is attached.
    /// </summary>
    public void RemoveTargetHitEvent() {
        RemoveComponent(GameComponentsLookup.TargetHitEvent);
    }
}

public sealed partial class GameEntity
{
    public TargetHitVisualComponent targetHitVisual { get { return (TargetHitVisualComponent)GetComponent(GameComponentsLookup.TargetHitVisual); } }
    public bool hasTargetHitVisual { get { return HasComponent(GameComponentsLookup.TargetHitVisual); } }

    /// <summary>
    /// Stores the TargetHitVisual as Visual.
    /// </summary>
    public void AddTargetHitVisual(TargetHitVisual newVisual) {
        var index = GameComponentsLookup.TargetHitVisual;
        var component = CreateComponent<TargetHitVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    /// <summary>
    /// Only Add is defined, with no getter; the miss Position is stored in the component.
    /// </summary>
    public void AddTargetMissEvent(UnityEngine.Vector3 newPosition) {
        var index = GameComponentsLookup.TargetMissEvent;
        var component = CreateComponent<TargetMissEventComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TeamComponent team { get { return (TeamComponent)GetComponent(GameComponentsLookup.Team); } }
    public bool hasTeam { get { return HasComponent(GameComponentsLookup.Team); } }

    /// <summary>
    /// Stores the Team value; only Add is defined.
    /// </summary>
    public void AddTeam(Team newTeam) {
        var index = GameComponentsLookup.Team;
        var component = CreateComponent<TeamComponent>(index);
        component.Team = newTeam;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TeleportCameraComponent teleportCamera { get { return (TeleportCameraComponent)GetComponent(GameComponentsLookup.TeleportCamera); } }
    public bool hasTeleportCamera { get { return HasComponent(GameComponentsLookup.TeleportCamera); } }

    /// <summary>
    /// Follow, LookAt and Mode are the same kinds of value as in GameplayCamera, without
    /// RelaxingTracking and the interface.
    /// </summary>
    public void AddTeleportCamera(UnityEngine.Vector3 newFollow, UnityEngine.Vector3 newLookAt, CameraMode newMode) {
        var index = GameComponentsLookup.TeleportCamera;
        var component = CreateComponent<TeleportCameraComponent>(index);
        component.Follow = newFollow;
        component.LookAt = newLookAt;
        component.Mode = newMode;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TeleportVisualComponent teleportVisual { get { return (TeleportVisualComponent)GetComponent(GameComponentsLookup.TeleportVisual); } }
    public bool hasTeleportVisual { get { return HasComponent(GameComponentsLookup.TeleportVisual); } }

    /// <summary>
    /// TeleportVisual has a getter, a test and this Remove, which throws if the component is
    /// absent.
    /// </summary>
    public void RemoveTeleportVisual() {
        RemoveComponent(GameComponentsLookup.TeleportVisual);
    }
}

public sealed partial class GameEntity
{
    public TimerComponent timer { get { return (TimerComponent)GetComponent(GameComponentsLookup.Timer); } }
    public bool hasTimer { get { return HasComponent(GameComponentsLookup.Timer); } }

    /// <summary>
    /// Stores Time as a float; use Add first and Replace afterwards.
    /// </summary>
    public void AddTimer(float newTime) {
        var index = GameComponentsLookup.Timer;
        var component = CreateComponent<TimerComponent>(index);
        component.Time = newTime;
        AddComponent(index, component);
    }

    /// <summary>
    /// The earlier TimerComponent returns to the pool when replaced.
    /// </summary>
    public void ReplaceTimer(float newTime) {
        var index = GameComponentsLookup.Timer;
        var component = CreateComponent<TimerComponent>(index);
        component.Time = newTime;
        ReplaceComponent(index, component);
    }

    public void RemoveTimer() {
        RemoveComponent(GameComponentsLookup.Timer);
    }
}

public sealed partial class GameEntity
{
    public TimerDurationComponent timerDuration { get { return (TimerDurationComponent)GetComponent(GameComponentsLookup.TimerDuration); } }
    public bool hasTimerDuration { get { return HasComponent(GameComponentsLookup.TimerDuration); } }

    /// <summary>
    /// Ticks and Time are stored side by side, as an int and a float.
    /// </summary>
    public void AddTimerDuration(int newTicks, float newTime) {
        var index = GameComponentsLookup.TimerDuration;
        var component = CreateComponent<TimerDurationComponent>(index);
        component.Ticks = newTicks;
        component.Time = newTime;
        AddComponent(index, component);
    }

    public void ReplaceTimerDuration(int newTicks, float newTime) {
        var index = GameComponentsLookup.TimerDuration;
        var component = CreateComponent<TimerDurationComponent>(index);
        component.Ticks = newTicks;
        component.Time = newTime;
        ReplaceComponent(index, component);
    }

    public void RemoveTimerDuration() {
        RemoveComponent(GameComponentsLookup.TimerDuration);
    }
}

public sealed partial class GameEntity
{
    public TimeScaleComponent timeScale { get { return (TimeScaleComponent)GetComponent(GameComponentsLookup.TimeScale); } }
    public bool hasTimeScale { get { return HasComponent(GameComponentsLookup.TimeScale); } }

    /// <summary>
    /// Stores Factor as a float.
    /// </summary>
    public void AddTimeScale(float newFactor) {
        var index = GameComponentsLookup.TimeScale;
        var component = CreateComponent<TimeScaleComponent>(index);
        component.Factor = newFactor;
        AddComponent(index, component);
    }

    /// <summary>
    /// Changing Factor, say from 1 to 0.5, goes through Replace; Add throws once a TimeScale
    /// exists, and no Remove is defined.
    /// </summary>
    public void ReplaceTimeScale(float newFactor) {
        var index = GameComponentsLookup.TimeScale;
        var component = CreateComponent<TimeScaleComponent>(index);
        component.Factor = newFactor;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    public TimeSurplusComponent timeSurplus { get { return (TimeSurplusComponent)GetComponent(GameComponentsLookup.TimeSurplus); } }
    public bool hasTimeSurplus { get { return HasComponent(GameComponentsLookup.TimeSurplus); } }

    /// <summary>
    /// Stores a single float in a field also called TimeSurplus.
    /// </summary>
    public void AddTimeSurplus(float newTimeSurplus) {
        var index = GameComponentsLookup.TimeSurplus;
        var component = CreateComponent<TimeSurplusComponent>(index);
        component.TimeSurplus = newTimeSurplus;
        AddComponent(index, component);
    }

    public void ReplaceTimeSurplus(float newTimeSurplus) {
        var index = GameComponentsLookup.TimeSurplus;
        var component = CreateComponent<TimeSurplusComponent>(index);
        component.TimeSurplus = newTimeSurplus;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no TimeSurplus is attached.
    /// </summary>
    public void RemoveTimeSurplus() {
        RemoveComponent(GameComponentsLookup.TimeSurplus);
    }
}

public sealed partial class GameEntity
{
    public TimeToOpponentStrikeComponent timeToOpponentStrike { get { return (TimeToOpponentStrikeComponent)GetComponent(GameComponentsLookup.TimeToOpponentStrike); } }
    public bool hasTimeToOpponentStrike { get { return HasComponent(GameComponentsLookup.TimeToOpponentStrike); } }

    /// <summary>
    /// A single float Value; use Add first and Replace afterwards.
    /// </summary>
    public void AddTimeToOpponentStrike(float newValue) {
        var index = GameComponentsLookup.TimeToOpponentStrike;
        var component = CreateComponent<TimeToOpponentStrikeComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }

    public void ReplaceTimeToOpponentStrike(float newValue) {
        var index = GameComponentsLookup.TimeToOpponentStrike;
        var component = CreateComponent<TimeToOpponentStrikeComponent>(index);
        component.Value = newValue;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws when no TimeToOpponentStrike is attached.
    /// </summary>
    public void RemoveTimeToOpponentStrike() {
        RemoveComponent(GameComponentsLookup.TimeToOpponentStrike);
    }
}

public sealed partial class GameEntity
{
    static readonly TouchFeedbackComponent touchFeedbackComponent = new TouchFeedbackComponent();

    /// <summary>
    /// A marker under the TouchFeedback index.
    /// </summary>
    public bool isTouchFeedback {
        get { return HasComponent(GameComponentsLookup.TouchFeedback); }
        set {
            if (value != isTouchFeedback) {
                var index = GameComponentsLookup.TouchFeedback;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : touchFeedbackComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public TrajectoryVisualComponent trajectoryVisual { get { return (TrajectoryVisualComponent)GetComponent(GameComponentsLookup.TrajectoryVisual); } }
    public bool hasTrajectoryVisual { get { return HasComponent(GameComponentsLookup.TrajectoryVisual); } }

    /// <summary>
    /// Stores the ITrajectoryVisual as Visual.
    /// </summary>
    public void AddTrajectoryVisual(ITrajectoryVisual newVisual) {
        var index = GameComponentsLookup.TrajectoryVisual;
        var component = CreateComponent<TrajectoryVisualComponent>(index);
        component.Visual = newVisual;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly ValidMoveVisualComponent validMoveVisualComponent = new ValidMoveVisualComponent();

    /// <summary>
    /// ValidMoveVisual is a flag, not a holder for a visual object.
    /// </summary>
    public bool isValidMoveVisual {
        get { return HasComponent(GameComponentsLookup.ValidMoveVisual); }
        set {
            if (value != isValidMoveVisual) {
                var index = GameComponentsLookup.ValidMoveVisual;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : validMoveVisualComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    static readonly ValidTrajectoryComponent validTrajectoryComponent = new ValidTrajectoryComponent();

    /// <summary>
    /// A marker under the ValidTrajectory index.
    /// </summary>
    public bool isValidTrajectory {
        get { return HasComponent(GameComponentsLookup.ValidTrajectory); }
        set {
            if (value != isValidTrajectory) {
                var index = GameComponentsLookup.ValidTrajectory;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : validTrajectoryComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public VisibilityComponent visibility { get { return (VisibilityComponent)GetComponent(GameComponentsLookup.Visibility); } }
    public bool hasVisibility { get { return HasComponent(GameComponentsLookup.Visibility); } }

    /// <summary>
    /// Visibility holds a GameObject and a Visible bool; it is a separate component from the
    /// isVisible and isInvisible flags.
    /// </summary>
    public void AddVisibility(UnityEngine.GameObject newGameObject, bool newVisible) {
        var index = GameComponentsLookup.Visibility;
        var component = CreateComponent<VisibilityComponent>(index);
        component.GameObject = newGameObject;
        component.Visible = newVisible;
        AddComponent(index, component);
    }
}

public sealed partial class GameEntity
{
    static readonly VisibleComponent visibleComponent = new VisibleComponent();

    /// <summary>
    /// Assigning true adds the Visible marker; this does not touch Visibility.Visible or
    /// isInvisible.
    /// </summary>
    public bool isVisible {
        get { return HasComponent(GameComponentsLookup.Visible); }
        set {
            if (value != isVisible) {
                var index = GameComponentsLookup.Visible;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : visibleComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameEntity
{
    public WarpedParametricTimeComponent warpedParametricTime { get { return (WarpedParametricTimeComponent)GetComponent(GameComponentsLookup.WarpedParametricTime); } }
    public bool hasWarpedParametricTime { get { return HasComponent(GameComponentsLookup.WarpedParametricTime); } }

    /// <summary>
    /// Stores a float ParametricTime, separate from BallComponent.ParametricTime; only Add is
    /// defined.
    /// </summary>
    public void AddWarpedParametricTime(float newParametricTime) {
        var index = GameComponentsLookup.WarpedParametricTime;
        var component = CreateComponent<WarpedParametricTimeComponent>(index);
        component.ParametricTime = newParametricTime;
        AddComponent(index, component);
    }
}
