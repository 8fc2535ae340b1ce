public sealed partial class TimeoutEntity :
    Entitas.Entity,
    IDestroyWhenExpiredEntity,
    IExpiredEntity,
    IFixedTimerEntity,
    IFlightStateEntity,
    ILandInboundsEntity,
    IOwnerEntity,
    IStrokeContactEntity,
    IValidTrajectoryEntity
{
    /// <summary>
    /// Returns the attached BallMachineRequest component. Entitas GetComponent throws when the
    /// component is absent, so check hasBallMachineRequest first.
    /// </summary>
    public BallMachineRequestComponent ballMachineRequest { get { return (BallMachineRequestComponent)GetComponent(TimeoutComponentsLookup.BallMachineRequest); } }
    public bool hasBallMachineRequest { get { return HasComponent(TimeoutComponentsLookup.BallMachineRequest); } }

    /// <summary>
    /// Attaches a new request that carries the ball id. Entitas AddComponent throws if the entity
    /// already has this component, so use Replace when one may already be present.
    /// </summary>
    public void AddBallMachineRequest(int newBallId) {
        var index = TimeoutComponentsLookup.BallMachineRequest;
        // CreateComponent reuses an instance from this index's pool when one is available and
        // otherwise constructs a new one. The field is overwritten next, so a stale value from a
        // pooled instance does not survive.
        var component = (BallMachineRequestComponent)CreateComponent(index, typeof(BallMachineRequestComponent));
        component.BallId = newBallId;
        // This call fires the component-added event and updates every group whose matcher includes
        // this index. The field is set before it, so observers already see the new ball id.
        AddComponent(index, component);
    }

    /// <summary>
    /// Swaps in a freshly created component instead of editing the current one. Entitas adds it if
    /// the slot is empty; otherwise it replaces the old instance, returns that instance to the pool
    /// and fires a replaced event.
    /// </summary>
    public void ReplaceBallMachineRequest(int newBallId) {
        var index = TimeoutComponentsLookup.BallMachineRequest;
        var component = (BallMachineRequestComponent)CreateComponent(index, typeof(BallMachineRequestComponent));
        component.BallId = newBallId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Detaches the component. Entitas throws when it is absent, and it pushes the removed instance
    /// onto the pool for later CreateComponent calls.
    /// </summary>
    public void RemoveBallMachineRequest() {
        RemoveComponent(TimeoutComponentsLookup.BallMachineRequest);
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Fallback instance for this flag. While the pool is empty, every entity that raises the flag
    /// attaches this same object.
    /// </summary>
    static readonly BallMachineStrokeFailComponent ballMachineStrokeFailComponent = new BallMachineStrokeFailComponent();

    /// <summary>
    /// Exposes a flag component as a bool: reading tests the slot, and writing adds or removes the
    /// component.
    /// </summary>
    public bool isBallMachineStrokeFail
    {
        get { return HasComponent(TimeoutComponentsLookup.BallMachineStrokeFail); }
        set {
            // Assigning the current value again does nothing. This keeps repeated true or false
            // assignments away from AddComponent and RemoveComponent, which throw on a duplicate
            // or a missing component.
            if (value != isBallMachineStrokeFail) {
                var index = TimeoutComponentsLookup.BallMachineStrokeFail;
                if (value) {
                    // Prefers a pooled instance, such as one returned by an earlier removal, and
                    // falls back to the shared static one only when the pool is empty.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : ballMachineStrokeFailComponent;

                    AddComponent(index, component);
                } else {
                    // Clearing the flag removes the component and fires the removed event.
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Shared fallback instance for DestroyWhenExpired, used the same way as the stroke-fail flag
    /// above.
    /// </summary>
    static readonly DestroyWhenExpiredComponent destroyWhenExpiredComponent = new DestroyWhenExpiredComponent();

    public bool isDestroyWhenExpired
    {
        get { return HasComponent(TimeoutComponentsLookup.DestroyWhenExpired); }
        set {
            // Same guard as the other flags: only a change of value touches the component slot.
            if (value != isDestroyWhenExpired) {
                var index = TimeoutComponentsLookup.DestroyWhenExpired;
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

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Shared fallback instance for the Expired flag.
    /// </summary>
    static readonly ExpiredComponent expiredComponent = new ExpiredComponent();

    public bool isExpired
    {
        get { return HasComponent(TimeoutComponentsLookup.Expired); }
        set {
            // Setting true on an entity that is already marked Expired is ignored instead of
            // throwing.
            if (value != isExpired) {
                var index = TimeoutComponentsLookup.Expired;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : expiredComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Tick counter component; read it only after checking hasFixedTimer.
    /// </summary>
    public FixedTimerComponent fixedTimer { get { return (FixedTimerComponent)GetComponent(TimeoutComponentsLookup.FixedTimer); } }
    public bool hasFixedTimer { get { return HasComponent(TimeoutComponentsLookup.FixedTimer); } }

    /// <summary>
    /// Stores the tick count as given; zero or negative values are not rejected here.
    /// </summary>
    public void AddFixedTimer(int newTicks) {
        var index = TimeoutComponentsLookup.FixedTimer;
        var component = (FixedTimerComponent)CreateComponent(index, typeof(FixedTimerComponent));
        component.Ticks = newTicks;
        AddComponent(index, component);
    }

    /// <summary>
    /// Builds a separate component for the new count, so a reference taken from fixedTimer before
    /// the call does not see the new value.
    /// </summary>
    public void ReplaceFixedTimer(int newTicks) {
        var index = TimeoutComponentsLookup.FixedTimer;
        var component = (FixedTimerComponent)CreateComponent(index, typeof(FixedTimerComponent));
        component.Ticks = newTicks;
        ReplaceComponent(index, component);
    }

    public void RemoveFixedTimer() {
        RemoveComponent(TimeoutComponentsLookup.FixedTimer);
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Bundle of flight data; it is absent until AddFlightState runs.
    /// </summary>
    public FlightStateComponent flightState { get { return (FlightStateComponent)GetComponent(TimeoutComponentsLookup.FlightState); } }
    public bool hasFlightState { get { return HasComponent(TimeoutComponentsLookup.FlightState); } }

    /// <summary>
    /// Copies all nine arguments into the component in parameter order before attaching it. The
    /// Vector3 values are Unity structs stored by value; the constants and trajectory arguments are
    /// stored as passed.
    /// </summary>
    public void AddFlightState(UnityEngine.Vector3 newInitialPosition, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newRestitution, TrajectoryMath.WorldConstants newConstants, float newRadiusInFlight, float newNetHeight, NewTennisBallTrajectory newTrajectory1, bool newIsLet, bool newCrossNet) {
        var index = TimeoutComponentsLookup.FlightState;
        var component = (FlightStateComponent)CreateComponent(index, typeof(FlightStateComponent));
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
    /// Rewrites every field, so a caller that changes only IsLet must still pass the current values
    /// of the other eight.
    /// </summary>
    public void ReplaceFlightState(UnityEngine.Vector3 newInitialPosition, UnityEngine.Vector3 newInitialVelocity, UnityEngine.Vector3 newRestitution, TrajectoryMath.WorldConstants newConstants, float newRadiusInFlight, float newNetHeight, NewTennisBallTrajectory newTrajectory1, bool newIsLet, bool newCrossNet) {
        var index = TimeoutComponentsLookup.FlightState;
        var component = (FlightStateComponent)CreateComponent(index, typeof(FlightStateComponent));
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
    /// Removes the whole flight bundle; individual fields cannot be cleared on their own.
    /// </summary>
    public void RemoveFlightState() {
        RemoveComponent(TimeoutComponentsLookup.FlightState);
    }
}

public sealed partial class TimeoutEntity
{
    public FlightTimeoutComponent flightTimeout { get { return (FlightTimeoutComponent)GetComponent(TimeoutComponentsLookup.FlightTimeout); } }
    public bool hasFlightTimeout { get { return HasComponent(TimeoutComponentsLookup.FlightTimeout); } }

    /// <summary>
    /// Stores the ball id and tick duration unchecked. A second Add on the same entity throws, so
    /// use ReplaceFlightTimeout to change them.
    /// </summary>
    public void AddFlightTimeout(int newBallId, int newTicksDuration) {
        var index = TimeoutComponentsLookup.FlightTimeout;
        var component = (FlightTimeoutComponent)CreateComponent(index, typeof(FlightTimeoutComponent));
        component.BallId = newBallId;
        component.TicksDuration = newTicksDuration;
        AddComponent(index, component);
    }

    public void ReplaceFlightTimeout(int newBallId, int newTicksDuration) {
        var index = TimeoutComponentsLookup.FlightTimeout;
        var component = (FlightTimeoutComponent)CreateComponent(index, typeof(FlightTimeoutComponent));
        component.BallId = newBallId;
        component.TicksDuration = newTicksDuration;
        ReplaceComponent(index, component);
    }

    public void RemoveFlightTimeout() {
        RemoveComponent(TimeoutComponentsLookup.FlightTimeout);
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Shared fallback instance for the LandInbounds flag.
    /// </summary>
    static readonly LandInboundsComponent landInboundsComponent = new LandInboundsComponent();

    public bool isLandInbounds
    {
        get { return HasComponent(TimeoutComponentsLookup.LandInbounds); }
        set {
            // Only a change of value adds or removes the component.
            if (value != isLandInbounds) {
                var index = TimeoutComponentsLookup.LandInbounds;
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

public sealed partial class TimeoutEntity
{
    public OwnerComponent owner { get { return (OwnerComponent)GetComponent(TimeoutComponentsLookup.Owner); } }
    public bool hasOwner { get { return HasComponent(TimeoutComponentsLookup.Owner); } }

    /// <summary>
    /// Attaches the integer id; nothing here checks that it refers to an existing entity.
    /// </summary>
    public void AddOwner(int newId) {
        var index = TimeoutComponentsLookup.Owner;
        var component = (OwnerComponent)CreateComponent(index, typeof(OwnerComponent));
        component.Id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Replace also works when no owner is attached yet, so it suits code that cannot tell whether
    /// an owner is present.
    /// </summary>
    public void ReplaceOwner(int newId) {
        var index = TimeoutComponentsLookup.Owner;
        var component = (OwnerComponent)CreateComponent(index, typeof(OwnerComponent));
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    public void RemoveOwner() {
        RemoveComponent(TimeoutComponentsLookup.Owner);
    }
}

public sealed partial class TimeoutEntity
{
    public ResumeLockedMovementComponent resumeLockedMovement { get { return (ResumeLockedMovementComponent)GetComponent(TimeoutComponentsLookup.ResumeLockedMovement); } }
    public bool hasResumeLockedMovement { get { return HasComponent(TimeoutComponentsLookup.ResumeLockedMovement); } }

    /// <summary>
    /// Adds the component with the given player id; Entitas throws if one is already attached.
    /// </summary>
    public void AddResumeLockedMovement(int newPlayerId) {
        var index = TimeoutComponentsLookup.ResumeLockedMovement;
        var component = (ResumeLockedMovementComponent)CreateComponent(index, typeof(ResumeLockedMovementComponent));
        component.PlayerId = newPlayerId;
        AddComponent(index, component);
    }

    public void ReplaceResumeLockedMovement(int newPlayerId) {
        var index = TimeoutComponentsLookup.ResumeLockedMovement;
        var component = (ResumeLockedMovementComponent)CreateComponent(index, typeof(ResumeLockedMovementComponent));
        component.PlayerId = newPlayerId;
        ReplaceComponent(index, component);
    }

    public void RemoveResumeLockedMovement() {
        RemoveComponent(TimeoutComponentsLookup.ResumeLockedMovement);
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Shared fallback instance for the Strokable flag.
    /// </summary>
    static readonly StrokableComponent strokableComponent = new StrokableComponent();

    public bool isStrokable
    {
        get { return HasComponent(TimeoutComponentsLookup.Strokable); }
        set {
            // The guard makes repeated assignments of the same value no-ops.
            if (value != isStrokable) {
                var index = TimeoutComponentsLookup.Strokable;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : strokableComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class TimeoutEntity
{
    public StrokeContactComponent strokeContact { get { return (StrokeContactComponent)GetComponent(TimeoutComponentsLookup.StrokeContact); } }
    public bool hasStrokeContact { get { return HasComponent(TimeoutComponentsLookup.StrokeContact); } }

    /// <summary>
    /// Sets all four fields in parameter order and then attaches the component, so observers of the
    /// added event see every field filled in.
    /// </summary>
    public void AddStrokeContact(int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables) {
        var index = TimeoutComponentsLookup.StrokeContact;
        var component = (StrokeContactComponent)CreateComponent(index, typeof(StrokeContactComponent));
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        AddComponent(index, component);
    }

    /// <summary>
    /// Writes all four fields on a new instance and leaves the current one untouched.
    /// </summary>
    public void ReplaceStrokeContact(int newTicksFromInitialPosition, int newStrokeTick, UnityEngine.Vector3 newStrokePoint, BallScoreCalculator.ScoreVariables newScoreVariables) {
        var index = TimeoutComponentsLookup.StrokeContact;
        var component = (StrokeContactComponent)CreateComponent(index, typeof(StrokeContactComponent));
        component.TicksFromInitialPosition = newTicksFromInitialPosition;
        component.StrokeTick = newStrokeTick;
        component.StrokePoint = newStrokePoint;
        component.ScoreVariables = newScoreVariables;
        ReplaceComponent(index, component);
    }

    public void RemoveStrokeContact() {
        RemoveComponent(TimeoutComponentsLookup.StrokeContact);
    }
}

public sealed partial class TimeoutEntity
{
    public StrokeDelayComponent strokeDelay { get { return (StrokeDelayComponent)GetComponent(TimeoutComponentsLookup.StrokeDelay); } }
    public bool hasStrokeDelay { get { return HasComponent(TimeoutComponentsLookup.StrokeDelay); } }

    /// <summary>
    /// Stores the three integers as given; this code enforces no relation between StrokeInputTick
    /// and TicksDuration.
    /// </summary>
    public void AddStrokeDelay(int newPlayerId, int newStrokeInputTick, int newTicksDuration) {
        var index = TimeoutComponentsLookup.StrokeDelay;
        var component = (StrokeDelayComponent)CreateComponent(index, typeof(StrokeDelayComponent));
        component.PlayerId = newPlayerId;
        component.StrokeInputTick = newStrokeInputTick;
        component.TicksDuration = newTicksDuration;
        AddComponent(index, component);
    }

    public void ReplaceStrokeDelay(int newPlayerId, int newStrokeInputTick, int newTicksDuration) {
        var index = TimeoutComponentsLookup.StrokeDelay;
        var component = (StrokeDelayComponent)CreateComponent(index, typeof(StrokeDelayComponent));
        component.PlayerId = newPlayerId;
        component.StrokeInputTick = newStrokeInputTick;
        component.TicksDuration = newTicksDuration;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Entitas throws when no delay component is attached.
    /// </summary>
    public void RemoveStrokeDelay() {
        RemoveComponent(TimeoutComponentsLookup.StrokeDelay);
    }
}

public sealed partial class TimeoutEntity
{
    /// <summary>
    /// Shared fallback instance for the ValidTrajectory flag.
    /// </summary>
    static readonly ValidTrajectoryComponent validTrajectoryComponent = new ValidTrajectoryComponent();

    public bool isValidTrajectory
    {
        get { return HasComponent(TimeoutComponentsLookup.ValidTrajectory); }
        set {
            // As with the other flags, only a change of value reaches AddComponent or
            // RemoveComponent.
            if (value != isValidTrajectory) {
                var index = TimeoutComponentsLookup.ValidTrajectory;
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
