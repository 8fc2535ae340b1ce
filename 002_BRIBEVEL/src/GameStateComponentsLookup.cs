/// <summary>
/// Gives each GameState component type a fixed integer index, and lists the component names and
/// types in that same index order. The context and the matchers read these tables. An index
/// constant picks a slot in an entity's component storage. The same number also picks the name and
/// type at that position in the two arrays.
/// </summary>
public static class GameStateComponentsLookup {

    /// <summary>
    /// Indices start at zero and run without gaps, so each constant also serves as a position in
    /// both arrays below.
    /// </summary>
    public const int Cleared = 0;
    public const int Clockable = 1;
    public const int Clock = 2;
    public const int CourtProperties = 3;
    public const int CourtTerrain = 4;
    public const int DestroyWhenExpired = 5;
    public const int EndGame = 6;
    public const int Expired = 7;
    public const int Fault = 8;
    public const int FixedTimer = 9;
    public const int Forfeit = 10;
    /// <summary>
    /// Index 11 shares its name with the context, but it stands for GameStateComponent, one
    /// component among 32, and not for the context itself.
    /// </summary>
    public const int GameState = 11;
    public const int InboundsArea = 12;
    public const int Intermission = 13;
    public const int Let = 14;
    public const int MatchEndPacketSent = 15;
    public const int OfficialReview = 16;
    public const int OnboardFullMatch = 17;
    public const int OnboardShortMatch = 18;
    public const int Point = 19;
    public const int RallyCounter = 20;
    public const int Rect = 21;
    public const int Replay = 22;
    public const int RetryServe = 23;
    public const int Rules = 24;
    public const int Score = 25;
    public const int ScoreIncreaseSkip = 26;
    public const int Serve = 27;
    public const int StartGame = 28;
    public const int StartRally = 29;
    public const int ThrowMissed = 30;
    public const int WalkArea = 31;

    /// <summary>
    /// Equals the number of index constants: 0 through 31 gives 32. The context sizes each entity's
    /// component storage from it, so it has to grow with every added component.
    /// </summary>
    public const int TotalComponents = 32;

    /// <summary>
    /// Entry i must be the name for index i. For example,
    /// componentNames[GameStateComponentsLookup.Score] is "Score" because both sit at position 25,
    /// so reordering this list alone would mislabel components.
    /// </summary>
    public static readonly string[] componentNames = {
        "Cleared",
        "Clockable",
        "Clock",
        "CourtProperties",
        "CourtTerrain",
        "DestroyWhenExpired",
        "EndGame",
        "Expired",
        "Fault",
        "FixedTimer",
        "Forfeit",
        "GameState",
        "InboundsArea",
        "Intermission",
        "Let",
        "MatchEndPacketSent",
        "OfficialReview",
        "OnboardFullMatch",
        "OnboardShortMatch",
        "Point",
        "RallyCounter",
        "Rect",
        "Replay",
        "RetryServe",
        "Rules",
        "Score",
        "ScoreIncreaseSkip",
        "Serve",
        "StartGame",
        "StartRally",
        "ThrowMissed",
        "WalkArea"
    };

    /// <summary>
    /// Follows the same order as the names, so componentTypes[11] is GameStateComponent. The
    /// context hands both arrays to its ContextInfo, which pairs them by position.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(ClearedComponent),
        typeof(ClockableComponent),
        typeof(ClockComponent),
        typeof(CourtPropertiesComponent),
        typeof(CourtTerrainComponent),
        typeof(DestroyWhenExpiredComponent),
        typeof(EndGameComponent),
        typeof(ExpiredComponent),
        typeof(FaultComponent),
        typeof(FixedTimerComponent),
        typeof(ForfeitComponent),
        typeof(GameStateComponent),
        typeof(InboundsAreaComponent),
        typeof(IntermissionComponent),
        typeof(LetComponent),
        typeof(MatchEndPacketSentComponent),
        typeof(OfficialReviewComponent),
        typeof(OnboardFullMatchComponent),
        typeof(OnboardShortMatchComponent),
        typeof(PointComponent),
        typeof(RallyCounterComponent),
        typeof(RectComponent),
        typeof(ReplayComponent),
        typeof(RetryServeComponent),
        typeof(RulesComponent),
        typeof(ScoreComponent),
        typeof(ScoreIncreaseSkipComponent),
        typeof(ServeComponent),
        typeof(StartGameComponent),
        typeof(StartRallyComponent),
        typeof(ThrowMissedComponent),
        typeof(WalkAreaComponent)
    };
}
