/// <summary>
/// Entity type of the game state context: score, rules, court, serve, point and the match phases.
/// Each component is stored at its GameStateComponentsLookup index; flag components are set and
/// cleared through their is... property.
/// </summary>
public sealed partial class GameStateEntity :
    Entitas.Entity,
    IClockableEntity,
    IClockEntity,
    IDestroyWhenExpiredEntity,
    IExpiredEntity,
    IFixedTimerEntity,
    IScoreIncreaseSkipEntity
{
    /// <summary>
    /// Fallback instance for the Cleared flag, used only when that index's pool is empty. Because
    /// it is static, one object can be attached to several GameStateEntity instances at the same
    /// time, so anything stored on it is seen by all of them.
    /// </summary>
    static readonly ClearedComponent clearedComponent = new ClearedComponent();

    /// <summary>
    /// The getter only tests presence at the Cleared index. It returns true whichever instance is
    /// attached, pooled or the static one.
    /// </summary>
    public bool isCleared {
        get { return HasComponent(GameStateComponentsLookup.Cleared); }
        set {
            // This guard makes repeated assignments do nothing. Setting true when the flag is
            // already present would call AddComponent on an occupied index, which Entitas rejects
            // with an exception. Setting false when the flag is absent would make RemoveComponent
            // throw.
            if (value != isCleared) {
                var index = GameStateComponentsLookup.Cleared;
                if (value) {
                    // A pooled instance is preferred. If an earlier removal pushed one instance
                    // into the pool, Count is 1 and Pop returns it. If Count is 0, the static
                    // fallback above is attached instead.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : clearedComponent;

                    // AddComponent raises the entity's component-added event, so any group or
                    // reactive system matching Cleared updates at this point.
                    AddComponent(index, component);
                } else {
                    // RemoveComponent detaches the flag and returns the instance to this index's
                    // pool. That is how a later set to true can find Count greater than 0 above.
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the Clockable flag when its pool is empty. Being static, it may be
    /// attached to many entities at once.
    /// </summary>
    static readonly ClockableComponent clockableComponent = new ClockableComponent();

    public bool isClockable {
        get { return HasComponent(GameStateComponentsLookup.Clockable); }
        set {
            // The same guard as the other flags applies. Assigning the current value skips both
            // AddComponent and RemoveComponent, so neither can throw on a duplicate add or a
            // missing remove.
            if (value != isClockable) {
                var index = GameStateComponentsLookup.Clockable;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : clockableComponent;

                    // The instance attached here is either popped from the pool or the shared
                    // static one.
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// GetComponent on an absent index throws in Entitas. Read clock only after hasClock is true.
    /// </summary>
    public ClockComponent clock { get { return (ClockComponent)GetComponent(GameStateComponentsLookup.Clock); } }
    public bool hasClock { get { return HasComponent(GameStateComponentsLookup.Clock); } }

    /// <summary>
    /// Precondition: the entity has no Clock yet. Otherwise AddComponent throws. Use ReplaceClock
    /// when the clock may already exist.
    /// </summary>
    public void AddClock(int newTick) {
        var index = GameStateComponentsLookup.Clock;
        // CreateComponent may return a recycled instance from the pool that still holds an old
        // Tick. Tick is therefore assigned before the component is attached, so listeners never
        // see the stale value.
        var component = CreateComponent<ClockComponent>(index);
        component.Tick = newTick;
        AddComponent(index, component);
    }

    /// <summary>
    /// This works whether or not a Clock is present. Example: with Tick 10 attached,
    /// ReplaceClock(11) builds a fresh instance holding 11 and swaps it in. The old instance goes
    /// back to the pool, and a component-replaced event is raised.
    /// </summary>
    public void ReplaceClock(int newTick) {
        var index = GameStateComponentsLookup.Clock;
        var component = CreateComponent<ClockComponent>(index);
        component.Tick = newTick;
        // ReplaceComponent adds the component when the index is empty, so this call never hits the
        // duplicate-add exception.
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws in Entitas if no Clock is attached. Check hasClock first when unsure.
    /// </summary>
    public void RemoveClock() {
        RemoveComponent(GameStateComponentsLookup.Clock);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when CourtProperties is absent. Test hasCourtProperties first.
    /// </summary>
    public CourtPropertiesComponent courtProperties { get { return (CourtPropertiesComponent)GetComponent(GameStateComponentsLookup.CourtProperties); } }
    public bool hasCourtProperties { get { return HasComponent(GameStateComponentsLookup.CourtProperties); } }

    /// <summary>
    /// This class has only an Add for this component, so a second call on the same entity throws.
    /// UnityEngine.Rect is a struct, so the component keeps its own copy of the limits.
    /// </summary>
    public void AddCourtProperties(UnityEngine.Rect newCourtLimit) {
        var index = GameStateComponentsLookup.CourtProperties;
        var component = CreateComponent<CourtPropertiesComponent>(index);
        component.CourtLimit = newCourtLimit;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when CourtTerrain is absent. Test hasCourtTerrain first.
    /// </summary>
    public CourtTerrainComponent courtTerrain { get { return (CourtTerrainComponent)GetComponent(GameStateComponentsLookup.CourtTerrain); } }
    public bool hasCourtTerrain { get { return HasComponent(GameStateComponentsLookup.CourtTerrain); } }

    /// <summary>
    /// Add only, with no Replace or Remove here. All three fields are filled before AddComponent,
    /// so listeners notified on add see a complete component.
    /// </summary>
    public void AddCourtTerrain(CourtTerrainProperties newProperties, UnityEngine.Vector3 newTerminalVelocity, float newRecoverTimeMultiplier) {
        var index = GameStateComponentsLookup.CourtTerrain;
        var component = CreateComponent<CourtTerrainComponent>(index);
        component.Properties = newProperties;
        // Vector3 is a struct, so the terminal velocity is copied into the component, and later
        // changes to the caller's variable do not reach it.
        component.TerminalVelocity = newTerminalVelocity;
        component.RecoverTimeMultiplier = newRecoverTimeMultiplier;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the DestroyWhenExpired flag when the pool at its index is empty.
    /// </summary>
    static readonly DestroyWhenExpiredComponent destroyWhenExpiredComponent = new DestroyWhenExpiredComponent();

    public bool isDestroyWhenExpired {
        get { return HasComponent(GameStateComponentsLookup.DestroyWhenExpired); }
        set {
            // This guard keeps redundant assignments from reaching AddComponent or
            // RemoveComponent, either of which would throw on a duplicate or missing flag.
            if (value != isDestroyWhenExpired) {
                var index = GameStateComponentsLookup.DestroyWhenExpired;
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

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when EndGame is absent. Test hasEndGame first.
    /// </summary>
    public EndGameComponent endGame { get { return (EndGameComponent)GetComponent(GameStateComponentsLookup.EndGame); } }
    public bool hasEndGame { get { return HasComponent(GameStateComponentsLookup.EndGame); } }

    /// <summary>
    /// Add only. Calling it on an entity that already has EndGame throws, so the winner can be
    /// recorded once per entity through this class.
    /// </summary>
    public void AddEndGame(Team newWinner) {
        var index = GameStateComponentsLookup.EndGame;
        var component = CreateComponent<EndGameComponent>(index);
        component.Winner = newWinner;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the Expired flag, shared by every entity that gets it while the pool
    /// is empty.
    /// </summary>
    static readonly ExpiredComponent expiredComponent = new ExpiredComponent();

    public bool isExpired {
        get { return HasComponent(GameStateComponentsLookup.Expired); }
        set {
            // Setting isExpired to its current value is a no-op. Only a real change adds or
            // removes the flag and raises the matching event.
            if (value != isExpired) {
                var index = GameStateComponentsLookup.Expired;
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

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the Fault flag when no pooled instance is available.
    /// </summary>
    static readonly FaultComponent faultComponent = new FaultComponent();

    public bool isFault {
        get { return HasComponent(GameStateComponentsLookup.Fault); }
        set {
            // This guard prevents a duplicate add or a missing remove, both of which throw in
            // Entitas.
            if (value != isFault) {
                var index = GameStateComponentsLookup.Fault;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : faultComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when FixedTimer is absent. Check hasFixedTimer before reading Ticks.
    /// </summary>
    public FixedTimerComponent fixedTimer { get { return (FixedTimerComponent)GetComponent(GameStateComponentsLookup.FixedTimer); } }
    public bool hasFixedTimer { get { return HasComponent(GameStateComponentsLookup.FixedTimer); } }

    /// <summary>
    /// Precondition: no FixedTimer is attached. Ticks is written before AddComponent, because the
    /// pooled instance may carry an old count.
    /// </summary>
    public void AddFixedTimer(int newTicks) {
        var index = GameStateComponentsLookup.FixedTimer;
        var component = CreateComponent<FixedTimerComponent>(index);
        component.Ticks = newTicks;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the timer if missing, or swaps in a new instance. Example: with Ticks 30 attached,
    /// ReplaceFixedTimer(29) attaches a fresh component holding 29 and pools the old one.
    /// </summary>
    public void ReplaceFixedTimer(int newTicks) {
        var index = GameStateComponentsLookup.FixedTimer;
        var component = CreateComponent<FixedTimerComponent>(index);
        component.Ticks = newTicks;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if no FixedTimer is attached.
    /// </summary>
    public void RemoveFixedTimer() {
        RemoveComponent(GameStateComponentsLookup.FixedTimer);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when Forfeit is absent. Test hasForfeit first.
    /// </summary>
    public ForfeitComponent forfeit { get { return (ForfeitComponent)GetComponent(GameStateComponentsLookup.Forfeit); } }
    public bool hasForfeit { get { return HasComponent(GameStateComponentsLookup.Forfeit); } }

    /// <summary>
    /// Add only. The list object passed in is what gets stored, so changes the caller makes to that
    /// same list afterwards are visible through forfeit.
    /// </summary>
    public void AddForfeit(System.Collections.Generic.List<int> newPublicId) {
        var index = GameStateComponentsLookup.Forfeit;
        var component = CreateComponent<ForfeitComponent>(index);
        component.publicId = newPublicId;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the GameState flag when its pool is empty.
    /// </summary>
    static readonly GameStateComponent gameStateComponent = new GameStateComponent();

    public bool isGameState {
        get { return HasComponent(GameStateComponentsLookup.GameState); }
        set {
            // As with every flag property, only a real change in value touches the component set.
            if (value != isGameState) {
                var index = GameStateComponentsLookup.GameState;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : gameStateComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Only an Add exists here for InboundsArea, with no getter or has-check in this class. A
    /// second call on the same entity throws.
    /// </summary>
    public void AddInboundsArea(int newPlayerId) {
        var index = GameStateComponentsLookup.InboundsArea;
        var component = CreateComponent<InboundsAreaComponent>(index);
        component.PlayerId = newPlayerId;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the Intermission flag when its pool is empty.
    /// </summary>
    static readonly IntermissionComponent intermissionComponent = new IntermissionComponent();

    public bool isIntermission {
        get { return HasComponent(GameStateComponentsLookup.Intermission); }
        set {
            // This guard keeps an assignment of the current value from adding a duplicate or
            // removing a missing flag.
            if (value != isIntermission) {
                var index = GameStateComponentsLookup.Intermission;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : intermissionComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the Let flag. This is a separate component from the IsLet field
    /// carried by RetryServe.
    /// </summary>
    static readonly LetComponent letComponent = new LetComponent();

    public bool isLet {
        get { return HasComponent(GameStateComponentsLookup.Let); }
        set {
            // Only a change of value adds or removes the Let flag and raises its event.
            if (value != isLet) {
                var index = GameStateComponentsLookup.Let;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : letComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the MatchEndPacketSent flag when its pool is empty.
    /// </summary>
    static readonly MatchEndPacketSentComponent matchEndPacketSentComponent = new MatchEndPacketSentComponent();

    public bool isMatchEndPacketSent {
        get { return HasComponent(GameStateComponentsLookup.MatchEndPacketSent); }
        set {
            // This guard means setting true twice does nothing the second time, instead of
            // throwing on a duplicate add.
            if (value != isMatchEndPacketSent) {
                var index = GameStateComponentsLookup.MatchEndPacketSent;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : matchEndPacketSentComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the OfficialReview flag when no pooled instance exists.
    /// </summary>
    static readonly OfficialReviewComponent officialReviewComponent = new OfficialReviewComponent();

    public bool isOfficialReview {
        get { return HasComponent(GameStateComponentsLookup.OfficialReview); }
        set {
            // Repeated assignments of the same value are ignored. Only real transitions fire added
            // or removed events.
            if (value != isOfficialReview) {
                var index = GameStateComponentsLookup.OfficialReview;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : officialReviewComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the OnboardFullMatch flag. This class does nothing to keep it
    /// exclusive with OnboardShortMatch, so both can be set at once.
    /// </summary>
    static readonly OnboardFullMatchComponent onboardFullMatchComponent = new OnboardFullMatchComponent();

    public bool isOnboardFullMatch {
        get { return HasComponent(GameStateComponentsLookup.OnboardFullMatch); }
        set {
            // This guard avoids the exceptions from a duplicate add or a missing remove.
            if (value != isOnboardFullMatch) {
                var index = GameStateComponentsLookup.OnboardFullMatch;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : onboardFullMatchComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the OnboardShortMatch flag when its pool is empty.
    /// </summary>
    static readonly OnboardShortMatchComponent onboardShortMatchComponent = new OnboardShortMatchComponent();

    public bool isOnboardShortMatch {
        get { return HasComponent(GameStateComponentsLookup.OnboardShortMatch); }
        set {
            // Assigning the current value leaves the component set and its events untouched.
            if (value != isOnboardShortMatch) {
                var index = GameStateComponentsLookup.OnboardShortMatch;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : onboardShortMatchComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when Point is absent. Test hasPoint first.
    /// </summary>
    public PointComponent point { get { return (PointComponent)GetComponent(GameStateComponentsLookup.Point); } }
    public bool hasPoint { get { return HasComponent(GameStateComponentsLookup.Point); } }

    /// <summary>
    /// Precondition: no Point is attached. Use ReplacePoint when a point may already be recorded.
    /// </summary>
    public void AddPoint(Team newScoringTeam) {
        var index = GameStateComponentsLookup.Point;
        var component = CreateComponent<PointComponent>(index);
        component.ScoringTeam = newScoringTeam;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works whether or not a Point exists. The previous instance is returned to the pool and a
    /// replaced event is raised.
    /// </summary>
    public void ReplacePoint(Team newScoringTeam) {
        var index = GameStateComponentsLookup.Point;
        var component = CreateComponent<PointComponent>(index);
        component.ScoringTeam = newScoringTeam;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if no Point is attached.
    /// </summary>
    public void RemovePoint() {
        RemoveComponent(GameStateComponentsLookup.Point);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when RallyCounter is absent. Check hasRallyCounter first.
    /// </summary>
    public RallyCounterComponent rallyCounter { get { return (RallyCounterComponent)GetComponent(GameStateComponentsLookup.RallyCounter); } }
    public bool hasRallyCounter { get { return HasComponent(GameStateComponentsLookup.RallyCounter); } }

    /// <summary>
    /// Precondition: no RallyCounter is attached. There is no Remove in this class, so after this
    /// the counter is changed only through ReplaceRallyCounter.
    /// </summary>
    public void AddRallyCounter(int newRally) {
        var index = GameStateComponentsLookup.RallyCounter;
        var component = CreateComponent<RallyCounterComponent>(index);
        component.Rally = newRally;
        AddComponent(index, component);
    }

    /// <summary>
    /// Example: with Rally 3 attached, ReplaceRallyCounter(rallyCounter.Rally + 1) reads 3 and
    /// attaches a new instance holding 4. The old instance goes back to the pool.
    /// </summary>
    public void ReplaceRallyCounter(int newRally) {
        var index = GameStateComponentsLookup.RallyCounter;
        var component = CreateComponent<RallyCounterComponent>(index);
        component.Rally = newRally;
        ReplaceComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when Rect is absent. Test hasRect first.
    /// </summary>
    public RectComponent rect { get { return (RectComponent)GetComponent(GameStateComponentsLookup.Rect); } }
    public bool hasRect { get { return HasComponent(GameStateComponentsLookup.Rect); } }

    /// <summary>
    /// Add only, so a second call throws. The Rect struct is copied into the component.
    /// </summary>
    public void AddRect(UnityEngine.Rect newValue) {
        var index = GameStateComponentsLookup.Rect;
        var component = CreateComponent<RectComponent>(index);
        component.Value = newValue;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the Replay flag when its pool is empty.
    /// </summary>
    static readonly ReplayComponent replayComponent = new ReplayComponent();

    public bool isReplay {
        get { return HasComponent(GameStateComponentsLookup.Replay); }
        set {
            // Only a change of value touches the component set, so repeated assignments are
            // harmless.
            if (value != isReplay) {
                var index = GameStateComponentsLookup.Replay;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : replayComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when RetryServe is absent. Test hasRetryServe first.
    /// </summary>
    public RetryServeComponent retryServe { get { return (RetryServeComponent)GetComponent(GameStateComponentsLookup.RetryServe); } }
    public bool hasRetryServe { get { return HasComponent(GameStateComponentsLookup.RetryServe); } }

    /// <summary>
    /// Precondition: no RetryServe is attached. Both fields are set before AddComponent, because a
    /// pooled instance may hold values from an earlier serve.
    /// </summary>
    public void AddRetryServe(int newTimesTried, bool newIsLet) {
        var index = GameStateComponentsLookup.RetryServe;
        var component = CreateComponent<RetryServeComponent>(index);
        component.TimesTried = newTimesTried;
        component.IsLet = newIsLet;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds the component if missing, or swaps it in. Example: with TimesTried 1 attached,
    /// ReplaceRetryServe(2, false) attaches a new instance with TimesTried 2 and IsLet false, and
    /// the old one is pooled.
    /// </summary>
    public void ReplaceRetryServe(int newTimesTried, bool newIsLet) {
        var index = GameStateComponentsLookup.RetryServe;
        var component = CreateComponent<RetryServeComponent>(index);
        component.TimesTried = newTimesTried;
        component.IsLet = newIsLet;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if no RetryServe is attached.
    /// </summary>
    public void RemoveRetryServe() {
        RemoveComponent(GameStateComponentsLookup.RetryServe);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when Rules is absent. Test hasRules first.
    /// </summary>
    public RulesComponent rules { get { return (RulesComponent)GetComponent(GameStateComponentsLookup.Rules); } }
    public bool hasRules { get { return HasComponent(GameStateComponentsLookup.Rules); } }

    /// <summary>
    /// Add only. Calling it on an entity that already has Rules throws.
    /// </summary>
    public void AddRules(Rules newRules) {
        var index = GameStateComponentsLookup.Rules;
        var component = CreateComponent<RulesComponent>(index);
        component.Rules = newRules;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when Score is absent. Test hasScore first.
    /// </summary>
    public ScoreComponent score { get { return (ScoreComponent)GetComponent(GameStateComponentsLookup.Score); } }
    public bool hasScore { get { return HasComponent(GameStateComponentsLookup.Score); } }

    /// <summary>
    /// Add only in this class, so after the first call the score cannot be changed or removed
    /// through these helpers. Both team scores are set before attaching.
    /// </summary>
    public void AddScore(int newScoreTeamA, int newScoreTeamB) {
        var index = GameStateComponentsLookup.Score;
        var component = CreateComponent<ScoreComponent>(index);
        component.ScoreTeamA = newScoreTeamA;
        component.ScoreTeamB = newScoreTeamB;
        AddComponent(index, component);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the ScoreIncreaseSkip flag when its pool is empty.
    /// </summary>
    static readonly ScoreIncreaseSkipComponent scoreIncreaseSkipComponent = new ScoreIncreaseSkipComponent();

    public bool isScoreIncreaseSkip {
        get { return HasComponent(GameStateComponentsLookup.ScoreIncreaseSkip); }
        set {
            // This guard avoids a duplicate add or a missing remove. Only a real change raises the
            // flag's events.
            if (value != isScoreIncreaseSkip) {
                var index = GameStateComponentsLookup.ScoreIncreaseSkip;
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

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when Serve is absent. Check hasServe before reading ServerId or TicksDuration.
    /// </summary>
    public ServeComponent serve { get { return (ServeComponent)GetComponent(GameStateComponentsLookup.Serve); } }
    public bool hasServe { get { return HasComponent(GameStateComponentsLookup.Serve); } }

    /// <summary>
    /// Precondition: no Serve is attached. Both fields are written before AddComponent so listeners
    /// see a complete serve.
    /// </summary>
    public void AddServe(int newServerId, int newTicksDuration) {
        var index = GameStateComponentsLookup.Serve;
        var component = CreateComponent<ServeComponent>(index);
        component.ServerId = newServerId;
        component.TicksDuration = newTicksDuration;
        AddComponent(index, component);
    }

    /// <summary>
    /// Works with or without an existing Serve. The replaced instance is pooled, and a replaced
    /// event is raised even if the values are unchanged.
    /// </summary>
    public void ReplaceServe(int newServerId, int newTicksDuration) {
        var index = GameStateComponentsLookup.Serve;
        var component = CreateComponent<ServeComponent>(index);
        component.ServerId = newServerId;
        component.TicksDuration = newTicksDuration;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if no Serve is attached.
    /// </summary>
    public void RemoveServe() {
        RemoveComponent(GameStateComponentsLookup.Serve);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the StartGame flag when its pool is empty.
    /// </summary>
    static readonly StartGameComponent startGameComponent = new StartGameComponent();

    public bool isStartGame {
        get { return HasComponent(GameStateComponentsLookup.StartGame); }
        set {
            // Assigning the current value is ignored, so no duplicate add or missing remove can
            // reach Entitas.
            if (value != isStartGame) {
                var index = GameStateComponentsLookup.StartGame;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : startGameComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Throws when StartRally is absent. Test hasStartRally first.
    /// </summary>
    public StartRallyComponent startRally { get { return (StartRallyComponent)GetComponent(GameStateComponentsLookup.StartRally); } }
    public bool hasStartRally { get { return HasComponent(GameStateComponentsLookup.StartRally); } }

    /// <summary>
    /// Precondition: no StartRally is attached. Otherwise AddComponent throws.
    /// </summary>
    public void AddStartRally(int newServerId) {
        var index = GameStateComponentsLookup.StartRally;
        var component = CreateComponent<StartRallyComponent>(index);
        component.ServerId = newServerId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Adds or swaps in the component. The previous instance, if any, returns to the pool.
    /// </summary>
    public void ReplaceStartRally(int newServerId) {
        var index = GameStateComponentsLookup.StartRally;
        var component = CreateComponent<StartRallyComponent>(index);
        component.ServerId = newServerId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Throws if no StartRally is attached.
    /// </summary>
    public void RemoveStartRally() {
        RemoveComponent(GameStateComponentsLookup.StartRally);
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Fallback instance for the ThrowMissed flag when its pool is empty.
    /// </summary>
    static readonly ThrowMissedComponent throwMissedComponent = new ThrowMissedComponent();

    public bool isThrowMissed {
        get { return HasComponent(GameStateComponentsLookup.ThrowMissed); }
        set {
            // Only a real change of value adds or removes ThrowMissed and fires its event.
            if (value != isThrowMissed) {
                var index = GameStateComponentsLookup.ThrowMissed;
                if (value) {
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : throwMissedComponent;

                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}

public sealed partial class GameStateEntity
{
    /// <summary>
    /// Only an Add exists here for WalkArea. A second call on the same entity throws, and PlayerId
    /// is set before the component is attached.
    /// </summary>
    public void AddWalkArea(int newPlayerId) {
        var index = GameStateComponentsLookup.WalkArea;
        var component = CreateComponent<WalkAreaComponent>(index);
        component.PlayerId = newPlayerId;
        AddComponent(index, component);
    }
}
