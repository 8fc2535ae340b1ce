/// <summary>
/// Gives each component of the History context a fixed integer slot, with parallel arrays of names
/// and runtime types stored at those same slots. The constants, TotalComponents and both arrays
/// must agree: entry i of componentNames and of componentTypes describes the component whose
/// constant equals i. HistoryContext hands the count and both arrays to Entitas when it is
/// constructed. HistoryMatcher builds its matchers from the constants and attaches the name array.
/// </summary>
public static class HistoryComponentsLookup {

    /// <summary>
    /// Slots run from 0 to 35 with no gaps. An entity keeps each component at its slot, so Ball
    /// sits at 0 and ValidTrajectory at 35.
    /// </summary>
    public const int Ball = 0;
    public const int BallReception = 1;
    public const int Clock = 2;
    public const int Emoji = 3;
    public const int EmojiInput = 4;
    public const int Expired = 5;
    public const int FlightState = 6;
    public const int ForfeitInput = 7;
    public const int HandicappedReach = 8;
    public const int History = 9;
    public const int InGame = 10;
    public const int Jogging = 11;
    public const int LandInbounds = 12;
    public const int LetReception = 13;
    public const int LockedMovement = 14;
    public const int MoveInput = 15;
    public const int Movement = 16;
    public const int MovementHandicap = 17;
    public const int Player = 18;
    public const int PowerDump = 19;
    public const int ReceiveBallInput = 20;
    public const int Receiver = 21;
    public const int RecoverTime = 22;
    public const int ResponseTime = 23;
    public const int Server = 24;
    public const int Serving = 25;
    public const int Speed = 26;
    public const int Stamina = 27;
    public const int StrokeContact = 28;
    public const int Stroked = 29;
    public const int StrokeInput = 30;
    public const int Stroker = 31;
    public const int Stroking = 32;
    public const int ThrowInput = 33;
    public const int TimeToOpponentStrikeInput = 34;
    public const int ValidTrajectory = 35;

    /// <summary>
    /// Must equal the highest slot plus one (35 + 1 = 36), because it sizes every entity's
    /// component array. To add a component, add its constant, raise this count, and insert the name
    /// and type at the same position in both arrays.
    /// </summary>
    public const int TotalComponents = 36;

    /// <summary>
    /// Indexed by the constants above, so componentNames[HistoryComponentsLookup.Clock] is
    /// componentNames[2], which is "Clock". Reordering this list without the constants makes output
    /// report the wrong component names.
    /// </summary>
    public static readonly string[] componentNames = {
        "Ball",
        "BallReception",
        "Clock",
        "Emoji",
        "EmojiInput",
        "Expired",
        "FlightState",
        "ForfeitInput",
        "HandicappedReach",
        "History",
        "InGame",
        "Jogging",
        "LandInbounds",
        "LetReception",
        "LockedMovement",
        "MoveInput",
        "Movement",
        "MovementHandicap",
        "Player",
        "PowerDump",
        "ReceiveBallInput",
        "Receiver",
        "RecoverTime",
        "ResponseTime",
        "Server",
        "Serving",
        "Speed",
        "Stamina",
        "StrokeContact",
        "Stroked",
        "StrokeInput",
        "Stroker",
        "Stroking",
        "ThrowInput",
        "TimeToOpponentStrikeInput",
        "ValidTrajectory"
    };

    /// <summary>
    /// Kept in the same order as componentNames, so componentTypes[16] is
    /// typeof(MovementComponent), matching Movement = 16. A mismatch here ties a slot to the wrong
    /// component class.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(BallComponent),
        typeof(BallReceptionComponent),
        typeof(ClockComponent),
        typeof(EmojiComponent),
        typeof(EmojiInputComponent),
        typeof(ExpiredComponent),
        typeof(FlightStateComponent),
        typeof(ForfeitInputComponent),
        typeof(HandicappedReachComponent),
        typeof(HistoryComponent),
        typeof(InGameComponent),
        typeof(JoggingComponent),
        typeof(LandInboundsComponent),
        typeof(LetReceptionComponent),
        typeof(LockedMovementComponent),
        typeof(MoveInputComponent),
        typeof(MovementComponent),
        typeof(MovementHandicapComponent),
        typeof(PlayerComponent),
        typeof(PowerDumpComponent),
        typeof(ReceiveBallInputComponent),
        typeof(ReceiverComponent),
        typeof(RecoverTimeComponent),
        typeof(ResponseTimeComponent),
        typeof(ServerComponent),
        typeof(ServingComponent),
        typeof(SpeedComponent),
        typeof(StaminaComponent),
        typeof(StrokeContactComponent),
        typeof(StrokedComponent),
        typeof(StrokeInputComponent),
        typeof(StrokerComponent),
        typeof(StrokingComponent),
        typeof(ThrowInputComponent),
        typeof(TimeToOpponentStrikeInputComponent),
        typeof(ValidTrajectoryComponent)
    };
}
