/// <summary>
/// Gives each Input-context component a fixed index from 0 to 26 and keeps two arrays, names and
/// types, in that same order. InputContext passes the count and both arrays to its ContextInfo, and
/// InputMatcher builds every single-component matcher from these indices. The constants, both
/// arrays and TotalComponents must change together, because an entity stores its components in
/// slots addressed by these numbers.
/// </summary>
public static class InputComponentsLookup {

    /// <summary>
    /// Indices follow the alphabetical order of the component names, so inserting a new name in the
    /// middle shifts every later number; for example, an entry placed between Owner and
    /// PreEmojiInput would move PreEmojiInput from 8 to 9.
    /// </summary>
    public const int Approved = 0;
    public const int Clock = 1;
    public const int EmojiInput = 2;
    public const int FakeMoveInput = 3;
    public const int ForfeitInput = 4;
    public const int LateStrokeInput = 5;
    public const int MoveInput = 6;
    public const int Owner = 7;
    public const int PreEmojiInput = 8;
    public const int PreForfeitInput = 9;
    public const int PreIdentityInput = 10;
    public const int PreMoveInput = 11;
    public const int PreReceiveBallInput = 12;
    public const int PreResyncInput = 13;
    public const int PreStrokeInput = 14;
    public const int PreThrowInput = 15;
    public const int PreTimeToOpponentStrikeInput = 16;
    public const int ReceiveBallInput = 17;
    public const int StrokeInput = 18;
    public const int Tap = 19;
    public const int ThrowInput = 20;
    public const int TimeToOpponentStrikeInput = 21;
    public const int TouchBegan = 22;
    public const int TouchEnded = 23;
    public const int TouchHold = 24;
    public const int TouchMoved = 25;
    public const int Waiting = 26;

    /// <summary>
    /// Equals the highest index plus one (26 + 1). The context sizes each entity's component
    /// storage from this count, so every index must stay below 27.
    /// </summary>
    public const int TotalComponents = 27;

    /// <summary>
    /// Position i holds the display name for index i; for example, componentNames[19] is "Tap".
    /// InputMatcher copies this array into its cached matchers so they print names instead of
    /// numbers.
    /// </summary>
    public static readonly string[] componentNames = {
        "Approved",
        "Clock",
        "EmojiInput",
        "FakeMoveInput",
        "ForfeitInput",
        "LateStrokeInput",
        "MoveInput",
        "Owner",
        "PreEmojiInput",
        "PreForfeitInput",
        "PreIdentityInput",
        "PreMoveInput",
        "PreReceiveBallInput",
        "PreResyncInput",
        "PreStrokeInput",
        "PreThrowInput",
        "PreTimeToOpponentStrikeInput",
        "ReceiveBallInput",
        "StrokeInput",
        "Tap",
        "ThrowInput",
        "TimeToOpponentStrikeInput",
        "TouchBegan",
        "TouchEnded",
        "TouchHold",
        "TouchMoved",
        "Waiting"
    };

    /// <summary>
    /// Position i holds the component class for index i; for example, componentTypes[7] is
    /// OwnerComponent. The array length must equal TotalComponents.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(ApprovedComponent),
        typeof(ClockComponent),
        typeof(EmojiInputComponent),
        typeof(FakeMoveInputComponent),
        typeof(ForfeitInputComponent),
        typeof(LateStrokeInputComponent),
        typeof(MoveInputComponent),
        typeof(OwnerComponent),
        typeof(PreEmojiInputComponent),
        typeof(PreForfeitInputComponent),
        typeof(PreIdentityInputComponent),
        typeof(PreMoveInputComponent),
        typeof(PreReceiveBallInputComponent),
        typeof(PreResyncInputComponent),
        typeof(PreStrokeInputComponent),
        typeof(PreThrowInputComponent),
        typeof(PreTimeToOpponentStrikeInputComponent),
        typeof(ReceiveBallInputComponent),
        typeof(StrokeInputComponent),
        typeof(TapComponent),
        typeof(ThrowInputComponent),
        typeof(TimeToOpponentStrikeInputComponent),
        typeof(TouchBeganComponent),
        typeof(TouchEndedComponent),
        typeof(TouchHoldComponent),
        typeof(TouchMovedComponent),
        typeof(WaitingComponent)
    };
}
