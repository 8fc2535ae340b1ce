/// <summary>
/// Supplies Entitas matchers that pick out GameState entities by component. Each named property
/// builds an all-of matcher for one component index from GameStateComponentsLookup the first time
/// it is read. It stores that matcher in its private static field and returns the same instance on
/// every later read, so all callers asking for one component share one matcher object. These cached
/// matchers also get the lookup's name table, so their text form shows component names. The AllOf
/// and AnyOf methods build fresh, uncached matchers for combinations of components.
/// </summary>
public sealed class GameStateMatcher {

    /// <summary>
    /// Index 0: matches entities that carry ClearedComponent. The null test below means only the
    /// first read allocates.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Cleared
    {
        get
        {
            // A null field means this matcher has not been requested yet. After the assignment
            // below it stays set for the rest of the program.
            if (_matcherCleared == null) {
                // Matcher<>.AllOf returns an interface, so the cast to the concrete Matcher class
                // is needed to reach the writable componentNames member.
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Cleared);
                // Attaches the lookup's name table so the matcher's text form can name its
                // component instead of printing a bare index.
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherCleared = matcher;
            }

            // Every later read returns this same cached instance, so two reads yield one and the
            // same object.
            return _matcherCleared;
        }
    }

    /// <summary>
    /// Index 1: all-of matcher for ClockableComponent, cached in _matcherClockable after its first
    /// read.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Clockable
    {
        get
        {
            if (_matcherClockable == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Clockable);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherClockable = matcher;
            }

            return _matcherClockable;
        }
    }

    /// <summary>
    /// Index 2: checks ClockComponent only, so an entity holding ClockableComponent at index 1 but
    /// nothing at index 2 fails this matcher.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Clock
    {
        get
        {
            if (_matcherClock == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Clock);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherClock = matcher;
            }

            return _matcherClock;
        }
    }

    /// <summary>
    /// Index 3: selects entities with CourtPropertiesComponent through one lazily built instance
    /// that all callers share.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> CourtProperties
    {
        get
        {
            if (_matcherCourtProperties == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.CourtProperties);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherCourtProperties = matcher;
            }

            return _matcherCourtProperties;
        }
    }

    /// <summary>
    /// Index 4: entities carrying CourtTerrainComponent. The getter follows the same check, build,
    /// name and cache steps as Cleared.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> CourtTerrain
    {
        get
        {
            if (_matcherCourtTerrain == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.CourtTerrain);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherCourtTerrain = matcher;
            }

            return _matcherCourtTerrain;
        }
    }

    /// <summary>
    /// Index 5: matches DestroyWhenExpiredComponent alone. It does not also require
    /// ExpiredComponent at index 7, which has its own matcher.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> DestroyWhenExpired
    {
        get
        {
            if (_matcherDestroyWhenExpired == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.DestroyWhenExpired);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherDestroyWhenExpired = matcher;
            }

            return _matcherDestroyWhenExpired;
        }
    }

    /// <summary>
    /// Index 6: all-of matcher for EndGameComponent, reused after the first request.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> EndGame
    {
        get
        {
            if (_matcherEndGame == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.EndGame);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherEndGame = matcher;
            }

            return _matcherEndGame;
        }
    }

    /// <summary>
    /// Index 7: entities holding ExpiredComponent, whether or not they also hold
    /// DestroyWhenExpiredComponent.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Expired
    {
        get
        {
            if (_matcherExpired == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Expired);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherExpired = matcher;
            }

            return _matcherExpired;
        }
    }

    /// <summary>
    /// Index 8: FaultComponent. With a one-element AllOf, any entity with that slot filled passes,
    /// whatever else it holds.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Fault
    {
        get
        {
            if (_matcherFault == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Fault);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherFault = matcher;
            }

            return _matcherFault;
        }
    }

    /// <summary>
    /// Index 9: selects FixedTimerComponent holders and keeps the result in _matcherFixedTimer.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> FixedTimer
    {
        get
        {
            if (_matcherFixedTimer == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.FixedTimer);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherFixedTimer = matcher;
            }

            return _matcherFixedTimer;
        }
    }

    /// <summary>
    /// Index 10: all-of matcher for ForfeitComponent, allocated on first use only.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Forfeit
    {
        get
        {
            if (_matcherForfeit == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Forfeit);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherForfeit = matcher;
            }

            return _matcherForfeit;
        }
    }

    /// <summary>
    /// Index 11: shares its name with the context, but it selects only entities carrying
    /// GameStateComponent, not every entity in the context.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> GameState
    {
        get
        {
            if (_matcherGameState == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.GameState);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherGameState = matcher;
            }

            return _matcherGameState;
        }
    }

    /// <summary>
    /// Index 12: InboundsAreaComponent holders. The cached instance is handed out on every read
    /// after the first.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> InboundsArea
    {
        get
        {
            if (_matcherInboundsArea == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.InboundsArea);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherInboundsArea = matcher;
            }

            return _matcherInboundsArea;
        }
    }

    /// <summary>
    /// Index 13: all-of matcher over the single IntermissionComponent slot.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Intermission
    {
        get
        {
            if (_matcherIntermission == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Intermission);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherIntermission = matcher;
            }

            return _matcherIntermission;
        }
    }

    /// <summary>
    /// Index 14: entities with LetComponent, built once and kept in _matcherLet.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Let
    {
        get
        {
            if (_matcherLet == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Let);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherLet = matcher;
            }

            return _matcherLet;
        }
    }

    /// <summary>
    /// Index 15: selects entities that carry MatchEndPacketSentComponent, and any entity lacking it
    /// fails.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> MatchEndPacketSent
    {
        get
        {
            if (_matcherMatchEndPacketSent == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.MatchEndPacketSent);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherMatchEndPacketSent = matcher;
            }

            return _matcherMatchEndPacketSent;
        }
    }

    /// <summary>
    /// Index 16: all-of matcher for OfficialReviewComponent, cached after it is first built.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> OfficialReview
    {
        get
        {
            if (_matcherOfficialReview == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.OfficialReview);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherOfficialReview = matcher;
            }

            return _matcherOfficialReview;
        }
    }

    /// <summary>
    /// Index 17: checks OnboardFullMatchComponent only and is independent of the OnboardShortMatch
    /// matcher at index 18.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> OnboardFullMatch
    {
        get
        {
            if (_matcherOnboardFullMatch == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.OnboardFullMatch);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherOnboardFullMatch = matcher;
            }

            return _matcherOnboardFullMatch;
        }
    }

    /// <summary>
    /// Index 18: entities holding OnboardShortMatchComponent, served by one lazily created matcher.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> OnboardShortMatch
    {
        get
        {
            if (_matcherOnboardShortMatch == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.OnboardShortMatch);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherOnboardShortMatch = matcher;
            }

            return _matcherOnboardShortMatch;
        }
    }

    /// <summary>
    /// Index 19: all-of matcher for PointComponent. The lookup's name table lets it describe itself
    /// as Point rather than 19.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Point
    {
        get
        {
            if (_matcherPoint == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Point);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherPoint = matcher;
            }

            return _matcherPoint;
        }
    }

    /// <summary>
    /// Index 20: selects RallyCounterComponent holders, built on the first read and reused
    /// afterwards.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> RallyCounter
    {
        get
        {
            if (_matcherRallyCounter == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.RallyCounter);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherRallyCounter = matcher;
            }

            return _matcherRallyCounter;
        }
    }

    /// <summary>
    /// Index 21: entities with RectComponent. This index is separate from InboundsArea (12) and
    /// WalkArea (31), so each of those needs its own matcher.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Rect
    {
        get
        {
            if (_matcherRect == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Rect);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherRect = matcher;
            }

            return _matcherRect;
        }
    }

    /// <summary>
    /// Index 22: all-of matcher for ReplayComponent, cached in _matcherReplay.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Replay
    {
        get
        {
            if (_matcherReplay == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Replay);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherReplay = matcher;
            }

            return _matcherReplay;
        }
    }

    /// <summary>
    /// Index 23: entities carrying RetryServeComponent, a different slot from Serve at index 27.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> RetryServe
    {
        get
        {
            if (_matcherRetryServe == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.RetryServe);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherRetryServe = matcher;
            }

            return _matcherRetryServe;
        }
    }

    /// <summary>
    /// Index 24: selects RulesComponent holders through one shared cached matcher.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Rules
    {
        get
        {
            if (_matcherRules == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Rules);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherRules = matcher;
            }

            return _matcherRules;
        }
    }

    /// <summary>
    /// Index 25: all-of matcher for ScoreComponent. Entities with only ScoreIncreaseSkipComponent
    /// at index 26 do not match.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Score
    {
        get
        {
            if (_matcherScore == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Score);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherScore = matcher;
            }

            return _matcherScore;
        }
    }

    /// <summary>
    /// Index 26: ScoreIncreaseSkipComponent holders, built lazily like the other properties.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> ScoreIncreaseSkip
    {
        get
        {
            if (_matcherScoreIncreaseSkip == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.ScoreIncreaseSkip);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherScoreIncreaseSkip = matcher;
            }

            return _matcherScoreIncreaseSkip;
        }
    }

    /// <summary>
    /// Index 27: entities with ServeComponent, kept in _matcherServe after the first read.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> Serve
    {
        get
        {
            if (_matcherServe == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.Serve);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherServe = matcher;
            }

            return _matcherServe;
        }
    }

    /// <summary>
    /// Index 28: all-of matcher for StartGameComponent, separate from EndGame at index 6.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> StartGame
    {
        get
        {
            if (_matcherStartGame == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.StartGame);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherStartGame = matcher;
            }

            return _matcherStartGame;
        }
    }

    /// <summary>
    /// Index 29: selects StartRallyComponent holders through a lazily built, shared instance.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> StartRally
    {
        get
        {
            if (_matcherStartRally == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.StartRally);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherStartRally = matcher;
            }

            return _matcherStartRally;
        }
    }

    /// <summary>
    /// Index 30: entities carrying ThrowMissedComponent, cached once created.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> ThrowMissed
    {
        get
        {
            if (_matcherThrowMissed == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.ThrowMissed);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherThrowMissed = matcher;
            }

            return _matcherThrowMissed;
        }
    }

    /// <summary>
    /// Index 31, the last slot below TotalComponents of 32: all-of matcher for WalkAreaComponent.
    /// </summary>
    public static Entitas.IMatcher<GameStateEntity> WalkArea
    {
        get
        {
            // This check runs on every read, but only the first read for WalkArea pays for
            // building the matcher.
            if (_matcherWalkArea == null) {
                var matcher = (Entitas.Matcher<GameStateEntity>)Entitas.Matcher<GameStateEntity>.AllOf(GameStateComponentsLookup.WalkArea);
                matcher.componentNames = GameStateComponentsLookup.componentNames;
                _matcherWalkArea = matcher;
            }

            // Returned unchanged on every later call, because nothing in this class clears the
            // cache.
            return _matcherWalkArea;
        }
    }

    /// <summary>
    /// Backing caches for the properties above, one per component. Each starts null, is set by its
    /// own getter on first read and is never reset in this class.
    /// </summary>
    private static Entitas.IMatcher<GameStateEntity> _matcherCleared;
    private static Entitas.IMatcher<GameStateEntity> _matcherClockable;
    private static Entitas.IMatcher<GameStateEntity> _matcherClock;
    private static Entitas.IMatcher<GameStateEntity> _matcherCourtProperties;
    private static Entitas.IMatcher<GameStateEntity> _matcherCourtTerrain;
    private static Entitas.IMatcher<GameStateEntity> _matcherDestroyWhenExpired;
    private static Entitas.IMatcher<GameStateEntity> _matcherEndGame;
    private static Entitas.IMatcher<GameStateEntity> _matcherExpired;
    private static Entitas.IMatcher<GameStateEntity> _matcherFault;
    private static Entitas.IMatcher<GameStateEntity> _matcherFixedTimer;
    private static Entitas.IMatcher<GameStateEntity> _matcherForfeit;
    /// <summary>
    /// Holds the matcher for index 11, the GameStateComponent slot, not a matcher covering the
    /// whole context.
    /// </summary>
    private static Entitas.IMatcher<GameStateEntity> _matcherGameState;
    private static Entitas.IMatcher<GameStateEntity> _matcherInboundsArea;
    private static Entitas.IMatcher<GameStateEntity> _matcherIntermission;
    private static Entitas.IMatcher<GameStateEntity> _matcherLet;
    private static Entitas.IMatcher<GameStateEntity> _matcherMatchEndPacketSent;
    private static Entitas.IMatcher<GameStateEntity> _matcherOfficialReview;
    private static Entitas.IMatcher<GameStateEntity> _matcherOnboardFullMatch;
    private static Entitas.IMatcher<GameStateEntity> _matcherOnboardShortMatch;
    private static Entitas.IMatcher<GameStateEntity> _matcherPoint;
    private static Entitas.IMatcher<GameStateEntity> _matcherRallyCounter;
    private static Entitas.IMatcher<GameStateEntity> _matcherRect;
    private static Entitas.IMatcher<GameStateEntity> _matcherReplay;
    private static Entitas.IMatcher<GameStateEntity> _matcherRetryServe;
    private static Entitas.IMatcher<GameStateEntity> _matcherRules;
    private static Entitas.IMatcher<GameStateEntity> _matcherScore;
    private static Entitas.IMatcher<GameStateEntity> _matcherScoreIncreaseSkip;
    private static Entitas.IMatcher<GameStateEntity> _matcherServe;
    private static Entitas.IMatcher<GameStateEntity> _matcherStartGame;
    private static Entitas.IMatcher<GameStateEntity> _matcherStartRally;
    private static Entitas.IMatcher<GameStateEntity> _matcherThrowMissed;
    /// <summary>
    /// Cache for the index 31 matcher, the last of the 32.
    /// </summary>
    private static Entitas.IMatcher<GameStateEntity> _matcherWalkArea;

    /// <summary>
    /// Builds a new all-of matcher from raw indices. For example,
    /// AllOf(GameStateComponentsLookup.Serve, GameStateComponentsLookup.Score) matches only
    /// entities holding both 27 and 25. Unlike the properties, the result is not cached and gets no
    /// name table here.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameStateEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<GameStateEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines existing matchers into one all-of matcher, so AllOf(GameStateMatcher.Point,
    /// GameStateMatcher.Rules) requires both index 19 and index 24. Each call returns a new object.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameStateEntity> AllOf(params Entitas.IMatcher<GameStateEntity>[] matchers) {
        return Entitas.Matcher<GameStateEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds a new any-of matcher from indices, where an entity passes if it holds at least one.
    /// So AnyOf(Fault, Let) by index accepts entities with index 8, index 14 or both.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameStateEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<GameStateEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Any-of form that takes matchers instead of indices. For example,
    /// AnyOf(GameStateMatcher.StartGame, GameStateMatcher.EndGame) accepts entities with index 28
    /// or index 6, and nothing here caches the result.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameStateEntity> AnyOf(params Entitas.IMatcher<GameStateEntity>[] matchers) {
        return Entitas.Matcher<GameStateEntity>.AnyOf(matchers);
    }
}
