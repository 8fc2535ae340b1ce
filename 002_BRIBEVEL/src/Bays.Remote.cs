/// <summary>
/// Supplies the Entitas query matchers, component index table and context class for the RemoteState
/// world. Each matcher property builds an all-of matcher over one component index from the lookup
/// class the first time it is read, then caches it in a static field so every caller shares that
/// instance. The lookup class keeps three parallel views of the same fifteen components: integer
/// constants, display names and runtime types. The context constructor hands all three to Entitas,
/// so an index, its name and its type must sit at the same position in each. The attribute tags
/// component classes so the generator assigns them to this context.
/// </summary>
public sealed class RemoteStateMatcher {

    /// <summary>
    /// Matches entities that carry the component at index BallRemoteState (0). The first read
    /// builds the matcher and later reads return the cached one, so repeated queries and groups
    /// reuse one object.
    /// </summary>
    public static Entitas.IMatcher<RemoteStateEntity> BallRemoteState {
        get {
            // A null field means no earlier read, and this check alone triggers construction;
            // within this class the field is assigned only here and never reset.
            if (_matcherBallRemoteState == null) {
                // AllOf returns an interface type; the cast to the concrete Matcher class is what
                // gives access to the writable componentNames field set on the next line.
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.BallRemoteState);
                // Gives the matcher the name table so its text form lists names such as
                // BallRemoteState instead of bare indices; the set of matched entities is the same
                // either way.
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherBallRemoteState = matcher;
            }
            return _matcherBallRemoteState;
        }
    }

    /// <summary>
    /// Same lazy pattern for index 1 (EmojiInput). The properties that follow repeat it for indices
    /// 2 through 14, each with its own cache field.
    /// </summary>
    public static Entitas.IMatcher<RemoteStateEntity> EmojiInput {
        get {
            if (_matcherEmojiInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.EmojiInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherEmojiInput = matcher;
            }
            return _matcherEmojiInput;
        }
    }

    /// <summary>
    /// Index 2; built and cached exactly like the properties above.
    /// </summary>
    public static Entitas.IMatcher<RemoteStateEntity> ForfeitInput {
        get {
            if (_matcherForfeitInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ForfeitInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherForfeitInput = matcher;
            }
            return _matcherForfeitInput;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> GameStateRemoteState {
        get {
            if (_matcherGameStateRemoteState == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.GameStateRemoteState);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherGameStateRemoteState = matcher;
            }
            return _matcherGameStateRemoteState;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> MoveInput {
        get {
            if (_matcherMoveInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.MoveInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherMoveInput = matcher;
            }
            return _matcherMoveInput;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> PlayerRemoteState {
        get {
            if (_matcherPlayerRemoteState == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.PlayerRemoteState);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherPlayerRemoteState = matcher;
            }
            return _matcherPlayerRemoteState;
        }
    }

    /// <summary>
    /// Index 6 (Processed); the matcher is built the same way as for the input and state
    /// components.
    /// </summary>
    public static Entitas.IMatcher<RemoteStateEntity> Processed {
        get {
            if (_matcherProcessed == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.Processed);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherProcessed = matcher;
            }
            return _matcherProcessed;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> ReceiveBallInput {
        get {
            if (_matcherReceiveBallInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ReceiveBallInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherReceiveBallInput = matcher;
            }
            return _matcherReceiveBallInput;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> ResyncBall {
        get {
            if (_matcherResyncBall == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ResyncBall);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherResyncBall = matcher;
            }
            return _matcherResyncBall;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> ResyncGameState {
        get {
            if (_matcherResyncGameState == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ResyncGameState);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherResyncGameState = matcher;
            }
            return _matcherResyncGameState;
        }
    }

    /// <summary>
    /// Index 10 (ResyncPlayer); cached in its own field below.
    /// </summary>
    public static Entitas.IMatcher<RemoteStateEntity> ResyncPlayer {
        get {
            if (_matcherResyncPlayer == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ResyncPlayer);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherResyncPlayer = matcher;
            }
            return _matcherResyncPlayer;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> ResyncRecipient {
        get {
            if (_matcherResyncRecipient == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ResyncRecipient);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherResyncRecipient = matcher;
            }
            return _matcherResyncRecipient;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> StrokeInput {
        get {
            if (_matcherStrokeInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.StrokeInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherStrokeInput = matcher;
            }
            return _matcherStrokeInput;
        }
    }

    public static Entitas.IMatcher<RemoteStateEntity> ThrowInput {
        get {
            if (_matcherThrowInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.ThrowInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherThrowInput = matcher;
            }
            return _matcherThrowInput;
        }
    }

    /// <summary>
    /// Index 14, the last slot; its matcher is built the same way.
    /// </summary>
    public static Entitas.IMatcher<RemoteStateEntity> TimeToOpponentStrikeInput {
        get {
            if (_matcherTimeToOpponentStrikeInput == null) {
                var matcher = (Entitas.Matcher<RemoteStateEntity>)Entitas.Matcher<RemoteStateEntity>.AllOf(RemoteStateComponentsLookup.TimeToOpponentStrikeInput);
                matcher.componentNames = RemoteStateComponentsLookup.componentNames;
                _matcherTimeToOpponentStrikeInput = matcher;
            }
            return _matcherTimeToOpponentStrikeInput;
        }
    }

    /// <summary>
    /// Cache fields backing the properties above, one per component. Each starts null and is filled
    /// by the first read of its property.
    /// </summary>
    static Entitas.IMatcher<RemoteStateEntity> _matcherBallRemoteState;

    static Entitas.IMatcher<RemoteStateEntity> _matcherEmojiInput;

    static Entitas.IMatcher<RemoteStateEntity> _matcherForfeitInput;

    static Entitas.IMatcher<RemoteStateEntity> _matcherGameStateRemoteState;

    static Entitas.IMatcher<RemoteStateEntity> _matcherMoveInput;

    static Entitas.IMatcher<RemoteStateEntity> _matcherPlayerRemoteState;

    static Entitas.IMatcher<RemoteStateEntity> _matcherProcessed;

    static Entitas.IMatcher<RemoteStateEntity> _matcherReceiveBallInput;

    static Entitas.IMatcher<RemoteStateEntity> _matcherResyncBall;

    static Entitas.IMatcher<RemoteStateEntity> _matcherResyncGameState;

    static Entitas.IMatcher<RemoteStateEntity> _matcherResyncPlayer;

    static Entitas.IMatcher<RemoteStateEntity> _matcherResyncRecipient;

    static Entitas.IMatcher<RemoteStateEntity> _matcherStrokeInput;

    static Entitas.IMatcher<RemoteStateEntity> _matcherThrowInput;

    static Entitas.IMatcher<RemoteStateEntity> _matcherTimeToOpponentStrikeInput;

    /// <summary>
    /// Builds a new all-of matcher over raw component indices on every call. Unlike the properties,
    /// the result is neither cached nor given componentNames. Example: AllOf(MoveInput, Processed)
    /// matches entities holding both index 4 and index 6.
    /// </summary>
    public static Entitas.IAllOfMatcher<RemoteStateEntity> AllOf(params int[] indices) {
        return Entitas.Matcher<RemoteStateEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines existing matchers, such as the cached properties, into one all-of matcher; Entitas
    /// merges their index sets, so passing MoveInput and Processed here matches the same entities
    /// as the integer overload.
    /// </summary>
    public static Entitas.IAllOfMatcher<RemoteStateEntity> AllOf(params Entitas.IMatcher<RemoteStateEntity>[] matchers) {
        return Entitas.Matcher<RemoteStateEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Any-of counterpart: an entity qualifies when it holds at least one listed index. For
    /// example, AnyOf(ResyncBall, ResyncPlayer) matches entities with index 8, index 10, or both.
    /// </summary>
    public static Entitas.IAnyOfMatcher<RemoteStateEntity> AnyOf(params int[] indices) {
        return Entitas.Matcher<RemoteStateEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Any-of over existing matchers; like the other three helpers, it returns a new, uncached
    /// object on each call.
    /// </summary>
    public static Entitas.IAnyOfMatcher<RemoteStateEntity> AnyOf(params Entitas.IMatcher<RemoteStateEntity>[] matchers) {
        return Entitas.Matcher<RemoteStateEntity>.AnyOf(matchers);
    }
}

/// <summary>
/// Marks component classes as belonging to the RemoteState context for the Entitas code generator.
/// </summary>
public sealed class RemoteStateAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    /// <summary>
    /// The name passed to the base attribute matches the context name given to ContextInfo in the
    /// context constructor below.
    /// </summary>
    public RemoteStateAttribute() : base ("RemoteState") {
    }
}

/// <summary>
/// Positions 0 to 14 of the name and type arrays line up with the constants. Adding or reordering a
/// component means updating the constants, both arrays and TotalComponents together.
/// </summary>
public static class RemoteStateComponentsLookup {

    /// <summary>
    /// Each constant is the slot an entity uses for that component; the matchers and the context
    /// both address components by these numbers.
    /// </summary>
    public const int BallRemoteState = 0;
    public const int EmojiInput = 1;
    public const int ForfeitInput = 2;
    public const int GameStateRemoteState = 3;
    public const int MoveInput = 4;
    public const int PlayerRemoteState = 5;
    public const int Processed = 6;
    public const int ReceiveBallInput = 7;
    public const int ResyncBall = 8;
    public const int ResyncGameState = 9;
    public const int ResyncPlayer = 10;
    public const int ResyncRecipient = 11;
    public const int StrokeInput = 12;
    public const int ThrowInput = 13;
    public const int TimeToOpponentStrikeInput = 14;

    /// <summary>
    /// Sizes each entity's component array. It is one past the highest index (14), and it also
    /// equals the length of both arrays.
    /// </summary>
    public const int TotalComponents = 15;

    /// <summary>
    /// Display names used by the matchers and by ContextInfo; entry i names the component whose
    /// constant is i.
    /// </summary>
    public static readonly string[] componentNames = {
        "BallRemoteState",
        "EmojiInput",
        "ForfeitInput",
        "GameStateRemoteState",
        "MoveInput",
        "PlayerRemoteState",
        "Processed",
        "ReceiveBallInput",
        "ResyncBall",
        "ResyncGameState",
        "ResyncPlayer",
        "ResyncRecipient",
        "StrokeInput",
        "ThrowInput",
        "TimeToOpponentStrikeInput"
    };

    /// <summary>
    /// Runtime types in the same order, so entry i describes the component stored at index i.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(BallRemoteStateComponent),
        typeof(EmojiInputComponent),
        typeof(ForfeitInputComponent),
        typeof(GameStateRemoteStateComponent),
        typeof(MoveInputComponent),
        typeof(PlayerRemoteStateComponent),
        typeof(ProcessedComponent),
        typeof(ReceiveBallInputComponent),
        typeof(ResyncBallComponent),
        typeof(ResyncGameStateComponent),
        typeof(ResyncPlayerComponent),
        typeof(ResyncRecipientComponent),
        typeof(StrokeInputComponent),
        typeof(ThrowInputComponent),
        typeof(TimeToOpponentStrikeInputComponent)
    };
}

/// <summary>
/// Entity store for RemoteState entities, configured entirely from the lookup tables.
/// </summary>
public sealed class RemoteStateContext : Entitas.Context<RemoteStateEntity> {

    /// <summary>
    /// The base arguments, in order: the component count that sizes each entity, a starting
    /// creation index of 0, the context info with names and types, and a factory that gives each
    /// entity its own SafeAERC reference counter.
    /// </summary>
    public RemoteStateContext()
        : base(
            RemoteStateComponentsLookup.TotalComponents,
            0,
            new Entitas.ContextInfo(
                "RemoteState",
                RemoteStateComponentsLookup.componentNames,
                RemoteStateComponentsLookup.componentTypes
            ),
            (entity) => new Entitas.SafeAERC(entity)
        )
    {
    }
}
