/*
 * Supplies matchers that choose HistoryEntity objects by the components they hold. Each
 * single-component property builds an all-of matcher for one slot from HistoryComponentsLookup the
 * first time it is read. It then sets the lookup's name array on that matcher and stores it in a
 * static field, so later reads return the same instance. The four factory methods pass index lists
 * or matcher lists straight to Entitas for combined conditions. Because cached matchers are
 * shared, any change made to one returned instance is seen by every later caller.
 */
using Entitas;

/// <summary>
/// Used only through static members; an instance holds no state.
/// </summary>
public sealed class HistoryMatcher {
    /// <summary>
    /// One cache slot per component. Each stays null until its property is first read, then keeps
    /// that matcher for the rest of the process.
    /// </summary>
    static Entitas.IMatcher<HistoryEntity> _matcherBall;
    static Entitas.IMatcher<HistoryEntity> _matcherBallReception;
    static Entitas.IMatcher<HistoryEntity> _matcherClock;
    static Entitas.IMatcher<HistoryEntity> _matcherEmoji;
    static Entitas.IMatcher<HistoryEntity> _matcherEmojiInput;
    static Entitas.IMatcher<HistoryEntity> _matcherExpired;
    static Entitas.IMatcher<HistoryEntity> _matcherFlightState;
    static Entitas.IMatcher<HistoryEntity> _matcherForfeitInput;
    static Entitas.IMatcher<HistoryEntity> _matcherHandicappedReach;
    static Entitas.IMatcher<HistoryEntity> _matcherHistory;
    static Entitas.IMatcher<HistoryEntity> _matcherInGame;
    static Entitas.IMatcher<HistoryEntity> _matcherJogging;
    static Entitas.IMatcher<HistoryEntity> _matcherLandInbounds;
    static Entitas.IMatcher<HistoryEntity> _matcherLetReception;
    static Entitas.IMatcher<HistoryEntity> _matcherLockedMovement;
    static Entitas.IMatcher<HistoryEntity> _matcherMoveInput;
    static Entitas.IMatcher<HistoryEntity> _matcherMovement;
    static Entitas.IMatcher<HistoryEntity> _matcherMovementHandicap;
    static Entitas.IMatcher<HistoryEntity> _matcherPlayer;
    static Entitas.IMatcher<HistoryEntity> _matcherPowerDump;
    static Entitas.IMatcher<HistoryEntity> _matcherReceiveBallInput;
    static Entitas.IMatcher<HistoryEntity> _matcherReceiver;
    static Entitas.IMatcher<HistoryEntity> _matcherRecoverTime;
    static Entitas.IMatcher<HistoryEntity> _matcherResponseTime;
    static Entitas.IMatcher<HistoryEntity> _matcherServer;
    static Entitas.IMatcher<HistoryEntity> _matcherServing;
    static Entitas.IMatcher<HistoryEntity> _matcherSpeed;
    static Entitas.IMatcher<HistoryEntity> _matcherStamina;
    static Entitas.IMatcher<HistoryEntity> _matcherStrokeContact;
    static Entitas.IMatcher<HistoryEntity> _matcherStroked;
    static Entitas.IMatcher<HistoryEntity> _matcherStrokeInput;
    static Entitas.IMatcher<HistoryEntity> _matcherStroker;
    static Entitas.IMatcher<HistoryEntity> _matcherStroking;
    static Entitas.IMatcher<HistoryEntity> _matcherThrowInput;
    static Entitas.IMatcher<HistoryEntity> _matcherTimeToOpponentStrikeInput;
    /// <summary>
    /// Last cache slot, matching slot 35, the highest index in HistoryComponentsLookup.
    /// </summary>
    static Entitas.IMatcher<HistoryEntity> _matcherValidTrajectory;

    /// <summary>
    /// On first read, AllOf with slot 0 yields a matcher satisfied by any entity that has Ball,
    /// whatever else it holds. The cast to the concrete Matcher type is needed because
    /// componentNames is set on the class, not the interface. Those names let the matcher print
    /// "Ball" rather than 0.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Ball { get { if (_matcherBall == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Ball); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherBall = matcher; } return _matcherBall; } }
    /// <summary>
    /// Same lazy pattern for slot 1; once built, every read returns the cached instance.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> BallReception { get { if (_matcherBallReception == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.BallReception); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherBallReception = matcher; } return _matcherBallReception; } }
    /// <summary>
    /// Matches entities holding slot 2 (Clock), built on first read.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Clock { get { if (_matcherClock == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Clock); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherClock = matcher; } return _matcherClock; } }
    /// <summary>
    /// Matches slot 3; the name array lets it describe itself as Emoji.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Emoji { get { if (_matcherEmoji == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Emoji); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherEmoji = matcher; } return _matcherEmoji; } }
    /// <summary>
    /// Matches slot 4 (EmojiInput), independent of whether Emoji at slot 3 is present.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> EmojiInput { get { if (_matcherEmojiInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.EmojiInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherEmojiInput = matcher; } return _matcherEmojiInput; } }
    /// <summary>
    /// Matches slot 5; cached in _matcherExpired after the first read.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Expired { get { if (_matcherExpired == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Expired); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherExpired = matcher; } return _matcherExpired; } }
    /// <summary>
    /// Matches slot 6 (FlightState), built once and then reused.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> FlightState { get { if (_matcherFlightState == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.FlightState); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherFlightState = matcher; } return _matcherFlightState; } }
    /// <summary>
    /// Matches slot 7 (ForfeitInput); each later read skips construction because the field is no
    /// longer null.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> ForfeitInput { get { if (_matcherForfeitInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.ForfeitInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherForfeitInput = matcher; } return _matcherForfeitInput; } }
    /// <summary>
    /// Matches slot 8 (HandicappedReach).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> HandicappedReach { get { if (_matcherHandicappedReach == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.HandicappedReach); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherHandicappedReach = matcher; } return _matcherHandicappedReach; } }
    /// <summary>
    /// Matches slot 9, the History component itself, which is one of the 36 components and not the
    /// context.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> History { get { if (_matcherHistory == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.History); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherHistory = matcher; } return _matcherHistory; } }
    /// <summary>
    /// Matches slot 10 (InGame), cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> InGame { get { if (_matcherInGame == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.InGame); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherInGame = matcher; } return _matcherInGame; } }
    /// <summary>
    /// Matches slot 11 (Jogging).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Jogging { get { if (_matcherJogging == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Jogging); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherJogging = matcher; } return _matcherJogging; } }
    /// <summary>
    /// Matches slot 12 (LandInbounds), built lazily like the others.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> LandInbounds { get { if (_matcherLandInbounds == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.LandInbounds); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherLandInbounds = matcher; } return _matcherLandInbounds; } }
    /// <summary>
    /// Matches slot 13 (LetReception).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> LetReception { get { if (_matcherLetReception == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.LetReception); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherLetReception = matcher; } return _matcherLetReception; } }
    /// <summary>
    /// Matches slot 14 (LockedMovement); holding Movement at slot 16 alone does not satisfy it.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> LockedMovement { get { if (_matcherLockedMovement == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.LockedMovement); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherLockedMovement = matcher; } return _matcherLockedMovement; } }
    /// <summary>
    /// Matches slot 15 (MoveInput).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> MoveInput { get { if (_matcherMoveInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.MoveInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherMoveInput = matcher; } return _matcherMoveInput; } }
    /// <summary>
    /// Matches slot 16 (Movement), cached in _matcherMovement.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Movement { get { if (_matcherMovement == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Movement); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherMovement = matcher; } return _matcherMovement; } }
    /// <summary>
    /// Matches slot 17 (MovementHandicap).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> MovementHandicap { get { if (_matcherMovementHandicap == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.MovementHandicap); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherMovementHandicap = matcher; } return _matcherMovementHandicap; } }
    /// <summary>
    /// Matches slot 18 (Player), built on first read.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Player { get { if (_matcherPlayer == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Player); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherPlayer = matcher; } return _matcherPlayer; } }
    /// <summary>
    /// Matches slot 19 (PowerDump).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> PowerDump { get { if (_matcherPowerDump == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.PowerDump); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherPowerDump = matcher; } return _matcherPowerDump; } }
    /// <summary>
    /// Matches slot 20 (ReceiveBallInput).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> ReceiveBallInput { get { if (_matcherReceiveBallInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.ReceiveBallInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherReceiveBallInput = matcher; } return _matcherReceiveBallInput; } }
    /// <summary>
    /// Matches slot 21 (Receiver); pair it with Server at slot 24 through AnyOf to select both
    /// roles.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Receiver { get { if (_matcherReceiver == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Receiver); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherReceiver = matcher; } return _matcherReceiver; } }
    /// <summary>
    /// Matches slot 22 (RecoverTime).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> RecoverTime { get { if (_matcherRecoverTime == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.RecoverTime); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherRecoverTime = matcher; } return _matcherRecoverTime; } }
    /// <summary>
    /// Matches slot 23 (ResponseTime).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> ResponseTime { get { if (_matcherResponseTime == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.ResponseTime); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherResponseTime = matcher; } return _matcherResponseTime; } }
    /// <summary>
    /// Matches slot 24 (Server), cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Server { get { if (_matcherServer == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Server); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherServer = matcher; } return _matcherServer; } }
    /// <summary>
    /// Matches slot 25 (Serving), separate from Server at slot 24.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Serving { get { if (_matcherServing == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Serving); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherServing = matcher; } return _matcherServing; } }
    /// <summary>
    /// Matches slot 26 (Speed).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Speed { get { if (_matcherSpeed == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Speed); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherSpeed = matcher; } return _matcherSpeed; } }
    /// <summary>
    /// Matches slot 27 (Stamina).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Stamina { get { if (_matcherStamina == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Stamina); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherStamina = matcher; } return _matcherStamina; } }
    /// <summary>
    /// Matches slot 28 (StrokeContact).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> StrokeContact { get { if (_matcherStrokeContact == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.StrokeContact); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherStrokeContact = matcher; } return _matcherStrokeContact; } }
    /// <summary>
    /// Matches slot 29 (Stroked).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Stroked { get { if (_matcherStroked == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Stroked); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherStroked = matcher; } return _matcherStroked; } }
    /// <summary>
    /// Matches slot 30 (StrokeInput).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> StrokeInput { get { if (_matcherStrokeInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.StrokeInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherStrokeInput = matcher; } return _matcherStrokeInput; } }
    /// <summary>
    /// Matches slot 31 (Stroker).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Stroker { get { if (_matcherStroker == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Stroker); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherStroker = matcher; } return _matcherStroker; } }
    /// <summary>
    /// Matches slot 32 (Stroking).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> Stroking { get { if (_matcherStroking == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.Stroking); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherStroking = matcher; } return _matcherStroking; } }
    /// <summary>
    /// Matches slot 33 (ThrowInput).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> ThrowInput { get { if (_matcherThrowInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.ThrowInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherThrowInput = matcher; } return _matcherThrowInput; } }
    /// <summary>
    /// Matches slot 34 (TimeToOpponentStrikeInput).
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> TimeToOpponentStrikeInput { get { if (_matcherTimeToOpponentStrikeInput == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.TimeToOpponentStrikeInput); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherTimeToOpponentStrikeInput = matcher; } return _matcherTimeToOpponentStrikeInput; } }
    /// <summary>
    /// Matches slot 35 (ValidTrajectory), the last slot; a component added after it needs its own
    /// field and property here.
    /// </summary>
    public static Entitas.IMatcher<HistoryEntity> ValidTrajectory { get { if (_matcherValidTrajectory == null) { var matcher = (Matcher<HistoryEntity>)Matcher<HistoryEntity>.AllOf(HistoryComponentsLookup.ValidTrajectory); matcher.componentNames = HistoryComponentsLookup.componentNames; _matcherValidTrajectory = matcher; } return _matcherValidTrajectory; } }

    /// <summary>
    /// Entity must hold every listed slot. For example, AllOf(HistoryComponentsLookup.Ball,
    /// HistoryComponentsLookup.FlightState) requires slots 0 and 6. Unlike the properties, each
    /// call builds a new matcher, and none of the lookup's names are attached to it.
    /// </summary>
    public static Entitas.IAllOfMatcher<HistoryEntity> AllOf(params int[] indices) {
        return Matcher<HistoryEntity>.AllOf(indices);
    }

    /// <summary>
    /// Combines the slots of the given matchers into one all-of condition.
    /// AllOf(HistoryMatcher.Ball, HistoryMatcher.Stamina) requires slots 0 and 27. Entitas expects
    /// each passed matcher to cover exactly one slot, which every property above does, and it takes
    /// the component names from the passed matchers.
    /// </summary>
    public static Entitas.IAllOfMatcher<HistoryEntity> AllOf(params Entitas.IMatcher<HistoryEntity>[] matchers) {
        return Matcher<HistoryEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Entity must hold at least one listed slot. AnyOf(HistoryComponentsLookup.Server,
    /// HistoryComponentsLookup.Receiver) accepts holders of slot 24 or slot 21. The returned
    /// interface can be narrowed further with NoneOf.
    /// </summary>
    public static Entitas.IAnyOfMatcher<HistoryEntity> AnyOf(params int[] indices) {
        return Matcher<HistoryEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Any-of form built from single-slot matchers such as the properties above, so the result can
    /// print component names rather than bare indices.
    /// </summary>
    public static Entitas.IAnyOfMatcher<HistoryEntity> AnyOf(params Entitas.IMatcher<HistoryEntity>[] matchers) {
        return Matcher<HistoryEntity>.AnyOf(matchers);
    }
}
