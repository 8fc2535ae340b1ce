/// <summary>
/// Fixes a numeric index for every component type in the Game context and keeps three tables in
/// step: the integer constants, componentNames and componentTypes. Position i in each array
/// describes the component whose constant equals i. GameContext hands TotalComponents and both
/// arrays to the Entitas base context when it is constructed. These values therefore decide how
/// many component slots every Game entity has and which type and label each slot carries. Nothing
/// here is computed at run time, so correctness rests on the constants, the array order and the
/// count agreeing exactly.
/// </summary>
public static class GameComponentsLookup {

    /// <summary>
    /// Indices start at 0 and rise by exactly one per constant up to 166, with no gaps or repeats,
    /// so each constant can be used directly as an array position in the two tables below. Because
    /// 0 is a real component index (Aim), code must not treat 0 as meaning "no component". These
    /// are const fields, so the compiler copies their values into every place that uses them, and
    /// renumbering means rebuilding all code that refers to them.
    /// </summary>
    public const int Aim = 0;
    public const int AimTargetMetadata = 1;
    public const int AutomaticWalker = 2;
    public const int BallAdjustedScore = 3;
    /// <summary>
    /// The sequence is not alphabetical by the short names: "BallAdjustedScore" is 3 and "Ball" is
    /// 4, and BallMachineCommand is likewise 8, before BallMachine at 9. Only position matters, so
    /// a new component may go anywhere as long as every later constant, array entry and
    /// TotalComponents shift together. Inserting one here, for example, would move Ball from 4 to 5
    /// and require componentNames[5] to read "Ball" and componentTypes[5] to be
    /// typeof(BallComponent).
    /// </summary>
    public const int Ball = 4;
    public const int BallExitSpeedVisual = 5;
    /// <summary>
    /// GameContext gives this component, together with BallHitVisual (7), GlobalClock (55) and
    /// TimeScale (157), dedicated get, set, replace and remove members that expect it on at most
    /// one entity. The index itself is handled like any other in this table.
    /// </summary>
    public const int BallGlowVisual = 6;
    public const int BallHitVisual = 7;
    public const int BallMachineCommand = 8;
    public const int BallMachine = 9;
    public const int BallMachineVisual = 10;
    public const int BallReception = 11;
    public const int BallScore = 12;
    public const int BallScoreOverride = 13;
    public const int BallShade = 14;
    public const int BallSpeedVisual = 15;
    /// <summary>
    /// The type stored at position 16 is BallTrailVisible itself, without the Component suffix most
    /// entries carry, and position 91 (PracticeNoPointsPerInputMultiplier) is the same. The name
    /// strings are written out as literals rather than derived from the types, so the three tables
    /// have to be edited by hand together.
    /// </summary>
    public const int BallTrailVisible = 16;
    public const int BallVisual = 17;
    public const int Blocked = 18;
    public const int Bot = 19;
    public const int BotFastAutomaticWalk = 20;
    public const int BotReturnBall = 21;
    public const int BotServeReceiveMove = 22;
    public const int BotStrokeDecision = 23;
    public const int CameraAnchor = 24;
    public const int CameraImpulseSource = 25;
    public const int CameraOpponent = 26;
    public const int CameraPlayer = 27;
    public const int CharacterVisual = 28;
    public const int Clockable = 29;
    public const int Clock = 30;
    public const int CountdownTimer = 31;
    public const int CourtLinesVisual = 32;
    public const int DebugHud = 33;
    public const int DestroyWhenExpired = 34;
    public const int Emoji = 35;
    public const int Enabled = 36;
    public const int Expired = 37;
    public const int FakeStrokeAnimation = 38;
    public const int FakeVisualInputPosition = 39;
    public const int FastForward = 40;
    public const int FixedLateDestroy = 41;
    public const int FixedTimer = 42;
    public const int FlightState = 43;
    public const int FollowPlayer = 44;
    public const int GameplayAttributes = 45;
    public const int GameplayCamera = 46;
    public const int GameplayMessageVisual = 47;
    public const int GameplayOnboardViewController = 48;
    public const int GameplayScoresVisual = 49;
    public const int GameplayShortLivedMessageFactory = 50;
    public const int GameplayShortLivedMessageRequest = 51;
    public const int GameplayShortLivedMessageView = 52;
    public const int GameplayTutorialProgressVisual = 53;
    public const int GameplayViewController = 54;
    /// <summary>
    /// GameContext's isGlobalClock treats the component at this index as a data-free marker kept on
    /// no more than one entity. Setting the flag true creates an entity carrying it, and setting it
    /// false destroys that entity.
    /// </summary>
    public const int GlobalClock = 55;
    public const int GroundTargetVisual = 56;
    public const int HandicappedReach = 57;
    public const int InGame = 58;
    public const int Interpolation = 59;
    public const int Invisible = 60;
    public const int Jogging = 61;
    public const int LandInbounds = 62;
    public const int LateDestroy = 63;
    public const int LetReception = 64;
    public const int Local = 65;
    public const int LocalPlayer = 66;
    public const int LockedMovement = 67;
    public const int Logger = 68;
    public const int MoveInputFeedbackVisual = 69;
    public const int Movement = 70;
    public const int MovementHandicap = 71;
    public const int Name = 72;
    public const int NetVisual = 73;
    public const int OfficialReviewVisual = 74;
    public const int Owner = 75;
    public const int PendingAutomaticWalk = 76;
    public const int Physics = 77;
    public const int Player = 78;
    public const int PlayerServe = 79;
    public const int PlayerVisualInputPosition = 80;
    /// <summary>
    /// Worked check of the parallel-table rule: Position is 81, the 82nd constant counting from Aim
    /// at 0. The 82nd string in componentNames is "Position" and the 82nd type in componentTypes is
    /// PositionComponent. Adding or removing an entry above this point without matching edits in
    /// all three places would make index 81 name one component and type another.
    /// </summary>
    public const int Position = 81;
    public const int PowerDump = 82;
    public const int PracticeBeginning = 83;
    public const int PracticeEnded = 84;
    public const int PracticeEndEvent = 85;
    public const int PracticeEndView = 86;
    public const int PracticeEnterEvent = 87;
    public const int PracticeExitEvent = 88;
    public const int PracticeHitBallEvent = 89;
    public const int PracticeInterruptEvent = 90;
    public const int PracticeNoPointsPerInputMultiplier = 91;
    public const int PracticeNoStrokeStreak = 92;
    public const int PracticePlayer = 93;
    public const int PracticeScore = 94;
    public const int PracticeScoreOnStrongStroke = 95;
    public const int PracticeScoreOnTargetHit = 96;
    public const int PracticeScoreTarget = 97;
    public const int PracticeStroke = 98;
    public const int PracticeTargetMissStreak = 99;
    public const int PracticeTimeTrialView = 100;
    public const int PracticeValidEvent = 101;
    public const int RandomPolarInputType = 102;
    public const int RandomPolarIntersectionError = 103;
    public const int RandomPolarNetVisual = 104;
    public const int RandomPolarShrinkAnimation = 105;
    public const int RandomPolarSwipeSpeed = 106;
    public const int RandomPolarVisual = 107;
    public const int ReceivedInputServerTimestamp = 108;
    public const int Receiver = 109;
    public const int RecoverTime = 110;
    public const int RefereeMessageViewVisual = 111;
    public const int Remote = 112;
    public const int ResponseTime = 113;
    public const int RetryServeIndefinetely = 114;
    public const int RootTransform = 115;
    public const int SavedMoveInput = 116;
    public const int SavedStrokeInput = 117;
    public const int Scheduled = 118;
    public const int ScoreIncreaseSkip = 119;
    public const int ServeAreaVisual = 120;
    public const int ServeIdle = 121;
    public const int Server = 122;
    public const int ServiceIndicatorVisual = 123;
    public const int Serving = 124;
    public const int Showing = 125;
    public const int ShowTrajectoryDuringSwipe = 126;
    public const int Spectator = 127;
    public const int Speed = 128;
    public const int Stamina = 129;
    public const int StaminaSpeed = 130;
    public const int StaminaVisual = 131;
    public const int StrokeCollision = 132;
    public const int StrokeCollisionHolder = 133;
    public const int StrokeContact = 134;
    public const int Stroked = 135;
    public const int StrokeInputTimeout = 136;
    public const int Stroker = 137;
    public const int StrokeStrengthRegionView = 138;
    public const int Stroking = 139;
    public const int Swipe = 140;
    public const int SwipeHelpVisual = 141;
    public const int SwipeInitialState = 142;
    public const int SwipeRegions = 143;
    public const int SwipeTime = 144;
    public const int SwipeToServeVisual = 145;
    public const int SwipeVisual = 146;
    public const int TapToMoveVisual = 147;
    public const int Target = 148;
    public const int TargetHitEvent = 149;
    public const int TargetHitVisual = 150;
    public const int TargetMissEvent = 151;
    public const int Team = 152;
    public const int TeleportCamera = 153;
    public const int TeleportVisual = 154;
    public const int Timer = 155;
    public const int TimerDuration = 156;
    /// <summary>
    /// GameContext's SetTimeScale and ReplaceTimeScale keep this component on a single entity and
    /// store a float factor in it, so position 157 in both arrays must keep matching this value.
    /// </summary>
    public const int TimeScale = 157;
    public const int TimeSurplus = 158;
    public const int TimeToOpponentStrike = 159;
    public const int TouchFeedback = 160;
    public const int TrajectoryVisual = 161;
    public const int ValidMoveVisual = 162;
    public const int ValidTrajectory = 163;
    public const int Visibility = 164;
    public const int Visible = 165;
    /// <summary>
    /// WarpedParametricTime holds the highest index, 166, and its string and type are the final
    /// elements of both arrays. A component appended after it would take 167 and force
    /// TotalComponents up to 168.
    /// </summary>
    public const int WarpedParametricTime = 166;

    /// <summary>
    /// Equals the highest index plus one (166 + 1 = 167) rather than being an independent limit.
    /// GameContext passes it as the first argument to the Entitas base constructor, which sizes
    /// each entity's component slots by it. The arrays below are sized by their initializers, not
    /// by this constant. If a constant 167 were added without raising this value to 168, that index
    /// would fall outside the slots, and adding the component would fail with an index out of
    /// range.
    /// </summary>
    public const int TotalComponents = 167;

    /// <summary>
    /// Holds the display name for each index, at the same position as the matching constant, with
    /// 167 entries to equal TotalComponents. GameContext places it in the Entitas.ContextInfo for
    /// the "Game" context. The readonly modifier stops the field from being pointed at another
    /// array, but code can still overwrite individual strings, which would change the label for
    /// that index wherever the ContextInfo is read.
    /// </summary>
    public static readonly string[] componentNames = {
        "Aim",
        "AimTargetMetadata",
        "AutomaticWalker",
        "BallAdjustedScore",
        "Ball",
        "BallExitSpeedVisual",
        "BallGlowVisual",
        "BallHitVisual",
        "BallMachineCommand",
        "BallMachine",
        "BallMachineVisual",
        "BallReception",
        "BallScore",
        "BallScoreOverride",
        "BallShade",
        "BallSpeedVisual",
        "BallTrailVisible",
        "BallVisual",
        "Blocked",
        "Bot",
        "BotFastAutomaticWalk",
        "BotReturnBall",
        "BotServeReceiveMove",
        "BotStrokeDecision",
        "CameraAnchor",
        "CameraImpulseSource",
        "CameraOpponent",
        "CameraPlayer",
        "CharacterVisual",
        "Clockable",
        "Clock",
        "CountdownTimer",
        "CourtLinesVisual",
        "DebugHud",
        "DestroyWhenExpired",
        "Emoji",
        "Enabled",
        "Expired",
        "FakeStrokeAnimation",
        "FakeVisualInputPosition",
        "FastForward",
        "FixedLateDestroy",
        "FixedTimer",
        "FlightState",
        "FollowPlayer",
        "GameplayAttributes",
        "GameplayCamera",
        "GameplayMessageVisual",
        "GameplayOnboardViewController",
        "GameplayScoresVisual",
        "GameplayShortLivedMessageFactory",
        "GameplayShortLivedMessageRequest",
        "GameplayShortLivedMessageView",
        "GameplayTutorialProgressVisual",
        "GameplayViewController",
        "GlobalClock",
        "GroundTargetVisual",
        "HandicappedReach",
        "InGame",
        "Interpolation",
        "Invisible",
        "Jogging",
        "LandInbounds",
        "LateDestroy",
        "LetReception",
        "Local",
        "LocalPlayer",
        "LockedMovement",
        "Logger",
        "MoveInputFeedbackVisual",
        "Movement",
        "MovementHandicap",
        "Name",
        "NetVisual",
        "OfficialReviewVisual",
        "Owner",
        "PendingAutomaticWalk",
        "Physics",
        "Player",
        "PlayerServe",
        "PlayerVisualInputPosition",
        "Position",
        "PowerDump",
        "PracticeBeginning",
        "PracticeEnded",
        "PracticeEndEvent",
        "PracticeEndView",
        "PracticeEnterEvent",
        "PracticeExitEvent",
        "PracticeHitBallEvent",
        "PracticeInterruptEvent",
        "PracticeNoPointsPerInputMultiplier",
        "PracticeNoStrokeStreak",
        "PracticePlayer",
        "PracticeScore",
        "PracticeScoreOnStrongStroke",
        "PracticeScoreOnTargetHit",
        "PracticeScoreTarget",
        "PracticeStroke",
        "PracticeTargetMissStreak",
        "PracticeTimeTrialView",
        "PracticeValidEvent",
        "RandomPolarInputType",
        "RandomPolarIntersectionError",
        "RandomPolarNetVisual",
        "RandomPolarShrinkAnimation",
        "RandomPolarSwipeSpeed",
        "RandomPolarVisual",
        "ReceivedInputServerTimestamp",
        "Receiver",
        "RecoverTime",
        "RefereeMessageViewVisual",
        "Remote",
        "ResponseTime",
        "RetryServeIndefinetely",
        "RootTransform",
        "SavedMoveInput",
        "SavedStrokeInput",
        "Scheduled",
        "ScoreIncreaseSkip",
        "ServeAreaVisual",
        "ServeIdle",
        "Server",
        "ServiceIndicatorVisual",
        "Serving",
        "Showing",
        "ShowTrajectoryDuringSwipe",
        "Spectator",
        "Speed",
        "Stamina",
        "StaminaSpeed",
        "StaminaVisual",
        "StrokeCollision",
        "StrokeCollisionHolder",
        "StrokeContact",
        "Stroked",
        "StrokeInputTimeout",
        "Stroker",
        "StrokeStrengthRegionView",
        "Stroking",
        "Swipe",
        "SwipeHelpVisual",
        "SwipeInitialState",
        "SwipeRegions",
        "SwipeTime",
        "SwipeToServeVisual",
        "SwipeVisual",
        "TapToMoveVisual",
        "Target",
        "TargetHitEvent",
        "TargetHitVisual",
        "TargetMissEvent",
        "Team",
        "TeleportCamera",
        "TeleportVisual",
        "Timer",
        "TimerDuration",
        "TimeScale",
        "TimeSurplus",
        "TimeToOpponentStrike",
        "TouchFeedback",
        "TrajectoryVisual",
        "ValidMoveVisual",
        "ValidTrajectory",
        "Visibility",
        "Visible",
        "WarpedParametricTime"
    };

    /// <summary>
    /// Holds the component class for each index: 167 entries in the same order as the constants, so
    /// componentTypes[i] and componentNames[i] describe the same component. Every listed type must
    /// exist in the program for this initializer to compile. Like componentNames, it is passed to
    /// the Entitas.ContextInfo built in GameContext, and readonly protects the field but not its
    /// elements.
    /// </summary>
    public static readonly System.Type[] componentTypes = {
        typeof(AimComponent),
        typeof(AimTargetMetadataComponent),
        typeof(AutomaticWalkerComponent),
        typeof(BallAdjustedScoreComponent),
        typeof(BallComponent),
        typeof(BallExitSpeedVisualComponent),
        typeof(BallGlowVisualComponent),
        typeof(BallHitVisualComponent),
        typeof(BallMachineCommandComponent),
        typeof(BallMachineComponent),
        typeof(BallMachineVisualComponent),
        typeof(BallReceptionComponent),
        typeof(BallScoreComponent),
        typeof(BallScoreOverrideComponent),
        typeof(BallShadeComponent),
        typeof(BallSpeedVisualComponent),
        typeof(BallTrailVisible),
        typeof(BallVisualComponent),
        typeof(BlockedComponent),
        typeof(BotComponent),
        typeof(BotFastAutomaticWalkComponent),
        typeof(BotReturnBallComponent),
        typeof(BotServeReceiveMoveComponent),
        typeof(BotStrokeDecisionComponent),
        typeof(CameraAnchorComponent),
        typeof(CameraImpulseSourceComponent),
        typeof(CameraOpponentComponent),
        typeof(CameraPlayerComponent),
        typeof(CharacterVisualComponent),
        typeof(ClockableComponent),
        typeof(ClockComponent),
        typeof(CountdownTimerComponent),
        typeof(CourtLinesVisualComponent),
        typeof(DebugHudComponent),
        typeof(DestroyWhenExpiredComponent),
        typeof(EmojiComponent),
        typeof(EnabledComponent),
        typeof(ExpiredComponent),
        typeof(FakeStrokeAnimationComponent),
        typeof(FakeVisualInputPositionComponent),
        typeof(FastForwardComponent),
        typeof(FixedLateDestroyComponent),
        typeof(FixedTimerComponent),
        typeof(FlightStateComponent),
        typeof(FollowPlayerComponent),
        typeof(GameplayAttributesComponent),
        typeof(GameplayCameraComponent),
        typeof(GameplayMessageVisualComponent),
        typeof(GameplayOnboardViewControllerComponent),
        typeof(GameplayScoresVisualComponent),
        typeof(GameplayShortLivedMessageFactoryComponent),
        typeof(GameplayShortLivedMessageRequestComponent),
        typeof(GameplayShortLivedMessageViewComponent),
        typeof(GameplayTutorialProgressVisualComponent),
        typeof(GameplayViewControllerComponent),
        typeof(GlobalClockComponent),
        typeof(GroundTargetVisualComponent),
        typeof(HandicappedReachComponent),
        typeof(InGameComponent),
        typeof(InterpolationComponent),
        typeof(InvisibleComponent),
        typeof(JoggingComponent),
        typeof(LandInboundsComponent),
        typeof(LateDestroyComponent),
        typeof(LetReceptionComponent),
        typeof(LocalComponent),
        typeof(LocalPlayerComponent),
        typeof(LockedMovementComponent),
        typeof(LoggerComponent),
        typeof(MoveInputFeedbackVisualComponent),
        typeof(MovementComponent),
        typeof(MovementHandicapComponent),
        typeof(NameComponent),
        typeof(NetVisualComponent),
        typeof(OfficialReviewVisualComponent),
        typeof(OwnerComponent),
        typeof(PendingAutomaticWalkComponent),
        typeof(PhysicsComponent),
        typeof(PlayerComponent),
        typeof(PlayerServeComponent),
        typeof(PlayerVisualInputPositionComponent),
        typeof(PositionComponent),
        typeof(PowerDumpComponent),
        typeof(PracticeBeginningComponent),
        typeof(PracticeEndedComponent),
        typeof(PracticeEndEventComponent),
        typeof(PracticeEndViewComponent),
        typeof(PracticeEnterEventComponent),
        typeof(PracticeExitEventComponent),
        typeof(PracticeHitBallEventComponent),
        typeof(PracticeInterruptEventComponent),
        typeof(PracticeNoPointsPerInputMultiplier),
        typeof(PracticeNoStrokeStreakComponent),
        typeof(PracticePlayerComponent),
        typeof(PracticeScoreComponent),
        typeof(PracticeScoreOnStrongStrokeComponent),
        typeof(PracticeScoreOnTargetHitComponent),
        typeof(PracticeScoreTargetComponent),
        typeof(PracticeStrokeComponent),
        typeof(PracticeTargetMissStreakComponent),
        typeof(PracticeTimeTrialViewComponent),
        typeof(PracticeValidEventComponent),
        typeof(RandomPolarInputTypeComponent),
        typeof(RandomPolarIntersectionErrorComponent),
        typeof(RandomPolarNetVisualComponent),
        typeof(RandomPolarShrinkAnimationComponent),
        typeof(RandomPolarSwipeSpeedComponent),
        typeof(RandomPolarVisualComponent),
        typeof(ReceivedInputServerTimestampComponent),
        typeof(ReceiverComponent),
        typeof(RecoverTimeComponent),
        typeof(RefereeMessageViewVisualComponent),
        typeof(RemoteComponent),
        typeof(ResponseTimeComponent),
        typeof(RetryServeIndefinetelyComponent),
        typeof(RootTransformComponent),
        typeof(SavedMoveInputComponent),
        typeof(SavedStrokeInputComponent),
        typeof(ScheduledComponent),
        typeof(ScoreIncreaseSkipComponent),
        typeof(ServeAreaVisualComponent),
        typeof(ServeIdleComponent),
        typeof(ServerComponent),
        typeof(ServiceIndicatorVisualComponent),
        typeof(ServingComponent),
        typeof(ShowingComponent),
        typeof(ShowTrajectoryDuringSwipeComponent),
        typeof(SpectatorComponent),
        typeof(SpeedComponent),
        typeof(StaminaComponent),
        typeof(StaminaSpeedComponent),
        typeof(StaminaVisualComponent),
        typeof(StrokeCollisionComponent),
        typeof(StrokeCollisionHolderComponent),
        typeof(StrokeContactComponent),
        typeof(StrokedComponent),
        typeof(StrokeInputTimeoutComponent),
        typeof(StrokerComponent),
        typeof(StrokeStrengthRegionViewComponent),
        typeof(StrokingComponent),
        typeof(SwipeComponent),
        typeof(SwipeHelpVisualComponent),
        typeof(SwipeInitialStateComponent),
        typeof(SwipeRegionsComponent),
        typeof(SwipeTimeComponent),
        typeof(SwipeToServeVisualComponent),
        typeof(SwipeVisualComponent),
        typeof(TapToMoveVisualComponent),
        typeof(TargetComponent),
        typeof(TargetHitEventComponent),
        typeof(TargetHitVisualComponent),
        typeof(TargetMissEventComponent),
        typeof(TeamComponent),
        typeof(TeleportCameraComponent),
        typeof(TeleportVisualComponent),
        typeof(TimerComponent),
        typeof(TimerDurationComponent),
        typeof(TimeScaleComponent),
        typeof(TimeSurplusComponent),
        typeof(TimeToOpponentStrikeComponent),
        typeof(TouchFeedbackComponent),
        typeof(TrajectoryVisualComponent),
        typeof(ValidMoveVisualComponent),
        typeof(ValidTrajectoryComponent),
        typeof(VisibilityComponent),
        typeof(VisibleComponent),
        typeof(WarpedParametricTimeComponent)
    };
}
