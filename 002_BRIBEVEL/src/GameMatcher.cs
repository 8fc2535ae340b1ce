/*
 * Supplies the matchers that GameEntity code uses to select entities by the components they hold.
 * Four static factories pass index arrays or existing matchers straight to
 * Entitas.Matcher<GameEntity> and return all-of or any-of matchers that can be narrowed further.
 * Every other member is a single-component matcher that is built lazily and then cached. On its
 * first read, a getter builds an all-of matcher over one index from GameComponentsLookup, attaches
 * the lookup's componentNames, stores the result in a static field and returns that same object on
 * every later read. These cached matchers are the building blocks that callers pass back into the
 * params overloads to form compound queries.
 */
using Entitas;

/// <summary>
/// Holds no instance state. Every member is static, so each cached matcher is shared by all callers
/// in the process, whichever context they query with it.
/// </summary>
public sealed class GameMatcher {

    /// <summary>
    /// Builds a matcher that accepts an entity only when it holds every component whose index is
    /// given; the indices are expected to come from GameComponentsLookup. Entitas removes duplicate
    /// indices and sorts them, so AllOf(3, 1, 3) and AllOf(1, 3) describe the same requirement. The
    /// returned matcher can be narrowed further with AnyOf or NoneOf.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params int[] indices) {
        // No componentNames are attached here, so unlike the cached properties below, this
        // matcher's text form lists bare indices rather than names.
        return Entitas.Matcher<GameEntity>.AllOf(indices);
    }

    /// <summary>
    /// Merges the component indices of the given matchers into one all-of matcher. For example,
    /// AllOf(Ball, Position) accepts only entities that carry both the Ball and the Position
    /// component, and rejects an entity that has Ball alone. This is how the cached
    /// single-component properties below are joined into compound queries.
    /// </summary>
    public static Entitas.IAllOfMatcher<GameEntity> AllOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        // The argument matchers are only read, so passing cached instances from this class leaves
        // them unchanged.
        return Entitas.Matcher<GameEntity>.AllOf(matchers);
    }

    /// <summary>
    /// Builds a matcher that accepts an entity holding at least one of the given component indices
    /// and rejects an entity holding none of them. The result can still be narrowed with NoneOf.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params int[] indices) {
        // Like the all-of index overload, this forwards the indices unchanged and attaches no
        // component names.
        return Entitas.Matcher<GameEntity>.AnyOf(indices);
    }

    /// <summary>
    /// Merges the indices of the given matchers into one any-of matcher. For example, AnyOf(Local,
    /// Remote) accepts an entity carrying Local, Remote or both, and rejects one with neither.
    /// </summary>
    public static Entitas.IAnyOfMatcher<GameEntity> AnyOf(params Entitas.IMatcher<GameEntity>[] matchers) {
        // Pairs with the all-of matcher overload, so single-component properties can be combined
        // either way without building index arrays by hand.
        return Entitas.Matcher<GameEntity>.AnyOf(matchers);
    }

    /// <summary>
    /// Backing cache for Aim. It stays null until the getter below first runs, and nothing in this
    /// class resets it afterwards.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherAim;

    /// <summary>
    /// Matches entities that carry the Aim component. The first read builds and caches the matcher;
    /// every later read returns the same object, so two reads are reference-equal.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Aim {
        get {
            // A null field means no matcher has been built yet. Once the field is assigned it is
            // never cleared, so this branch runs only until the first build completes.
            if (_matcherAim == null) {
                // The cast to the concrete Matcher<GameEntity> is needed because componentNames is
                // set on that class, not on the IMatcher interface that the property exposes.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Aim);
                // Attaching the lookup's names lets the matcher print component names instead of
                // bare indices when it is logged or inspected. Matching itself uses only the
                // index.
                matcher.componentNames = GameComponentsLookup.componentNames;
                // The field is assigned only after the names are attached, so the cached matcher
                // is stored with its labels already in place.
                _matcherAim = matcher;
            }

            // The same return serves the first read and all later ones, so the property never
            // yields null.
            return _matcherAim;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherAimTargetMetadata;

    /// <summary>
    /// Matches entities carrying the AimTargetMetadata component. Its index is separate from Aim's,
    /// so an entity with Aim only is not matched here; AllOf(Aim, AimTargetMetadata) requires both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AimTargetMetadata {
        get {
            if (_matcherAimTargetMetadata == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AimTargetMetadata);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAimTargetMetadata = matcher;
            }

            return _matcherAimTargetMetadata;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherAutomaticWalker;

    /// <summary>
    /// Matches entities holding the AutomaticWalker component. It is built on first read, with the
    /// same lazy pattern as Aim, and kept in _matcherAutomaticWalker afterwards.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> AutomaticWalker {
        get {
            // Skipping this branch on later reads means Matcher.AllOf is not called again and
            // nothing further is allocated for this property.
            if (_matcherAutomaticWalker == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.AutomaticWalker);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherAutomaticWalker = matcher;
            }

            return _matcherAutomaticWalker;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallAdjustedScore;

    /// <summary>
    /// Matches entities carrying BallAdjustedScore. Having Ball or BallScore alone does not satisfy
    /// it, because each of those names maps to its own index in GameComponentsLookup.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallAdjustedScore {
        get {
            if (_matcherBallAdjustedScore == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallAdjustedScore);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallAdjustedScore = matcher;
            }

            return _matcherBallAdjustedScore;
        }
    }

    /// <summary>
    /// Static rather than per-instance, so one Ball matcher serves every query in the process.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherBall;

    /// <summary>
    /// Matches any entity that carries the Ball component, whatever else it holds. To narrow the
    /// selection, pass it to a factory, for example AllOf(Ball, Position).
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Ball {
        get {
            if (_matcherBall == null) {
                // Matcher<GameEntity>.AllOf creates a new matcher that holds just the Ball index;
                // the index is read from GameComponentsLookup at this moment and then fixed in the
                // cached object.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Ball);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBall = matcher;
            }

            return _matcherBall;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallExitSpeedVisual;

    /// <summary>
    /// Matches entities with the BallExitSpeedVisual component. The cached instance is shared by
    /// every caller, so a caller that casts it back and edits componentNames changes it for all of
    /// them.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallExitSpeedVisual {
        get {
            if (_matcherBallExitSpeedVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallExitSpeedVisual);
                // Only the label source changes here. Entitas compares matchers by their index
                // sets, so this name assignment does not affect equality with other matchers over
                // the same index.
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallExitSpeedVisual = matcher;
            }

            return _matcherBallExitSpeedVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallGlowVisual;

    /// <summary>
    /// A single-index all-of matcher for BallGlowVisual. The first read allocates it, and every
    /// later read is a plain field load.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallGlowVisual {
        get {
            if (_matcherBallGlowVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallGlowVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                // Storing the matcher is what ends the lazy phase; from here on the null check
                // above is false for BallGlowVisual.
                _matcherBallGlowVisual = matcher;
            }

            return _matcherBallGlowVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallHitVisual;

    /// <summary>
    /// Matches entities with BallHitVisual. Like every property here, it never returns null,
    /// because the branch fills the field before the return runs.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallHitVisual {
        get {
            if (_matcherBallHitVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallHitVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallHitVisual = matcher;
            }

            // Returns the shared instance, so callers comparing with == see the same object on
            // each read.
            return _matcherBallHitVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallMachineCommand;

    /// <summary>
    /// Matches entities carrying BallMachineCommand, whether or not they also carry BallMachine;
    /// the two names have separate indices.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallMachineCommand {
        get {
            if (_matcherBallMachineCommand == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallMachineCommand);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallMachineCommand = matcher;
            }

            return _matcherBallMachineCommand;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallMachine;

    /// <summary>
    /// Matches entities with the BallMachine component. AllOf(BallMachine, BallMachineVisual) would
    /// narrow this to entities that also hold BallMachineVisual.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallMachine {
        get {
            if (_matcherBallMachine == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallMachine);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallMachine = matcher;
            }

            return _matcherBallMachine;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallMachineVisual;

    /// <summary>
    /// Matches entities by the BallMachineVisual index only. An entity that holds BallMachine
    /// without BallMachineVisual is rejected.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallMachineVisual {
        get {
            if (_matcherBallMachineVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallMachineVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallMachineVisual = matcher;
            }

            return _matcherBallMachineVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallReception;

    /// <summary>
    /// Matches entities holding BallReception. The getter reads GameComponentsLookup.BallReception
    /// once, at first access, and keeps that index in the cached matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallReception {
        get {
            if (_matcherBallReception == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallReception);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallReception = matcher;
            }

            return _matcherBallReception;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallScore;

    /// <summary>
    /// Matches entities carrying BallScore. AnyOf(BallScore, BallScoreOverride) lets a caller
    /// accept an entity that holds either one.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallScore {
        get {
            if (_matcherBallScore == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallScore);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallScore = matcher;
            }

            return _matcherBallScore;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallScoreOverride;

    /// <summary>
    /// Matches entities carrying BallScoreOverride. An entity with only BallScore does not pass,
    /// because the test is on this single index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallScoreOverride {
        get {
            if (_matcherBallScoreOverride == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallScoreOverride);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallScoreOverride = matcher;
            }

            return _matcherBallScoreOverride;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallShade;

    /// <summary>
    /// A lazy, cached all-of matcher over the BallShade index, labelled with the lookup's component
    /// names.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallShade {
        get {
            if (_matcherBallShade == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallShade);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallShade = matcher;
            }

            return _matcherBallShade;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallSpeedVisual;

    /// <summary>
    /// Matches entities with BallSpeedVisual. Building it touches only Matcher.AllOf and
    /// GameComponentsLookup, so no context has to exist before the first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallSpeedVisual {
        get {
            if (_matcherBallSpeedVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallSpeedVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallSpeedVisual = matcher;
            }

            return _matcherBallSpeedVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallTrailVisible;

    /// <summary>
    /// Matches entities carrying BallTrailVisible. Only the presence of the component is tested,
    /// not any value stored in it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallTrailVisible {
        get {
            if (_matcherBallTrailVisible == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallTrailVisible);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallTrailVisible = matcher;
            }

            return _matcherBallTrailVisible;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBallVisual;

    /// <summary>
    /// Matches entities with BallVisual. An entity holding Ball without BallVisual is left out;
    /// AllOf(Ball, BallVisual) picks entities that hold both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BallVisual {
        get {
            if (_matcherBallVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BallVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBallVisual = matcher;
            }

            return _matcherBallVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBlocked;

    /// <summary>
    /// Matches entities carrying the Blocked component. To select entities that lack it instead,
    /// pass this matcher to NoneOf on a matcher built by one of the factories above.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Blocked {
        get {
            if (_matcherBlocked == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Blocked);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBlocked = matcher;
            }

            return _matcherBlocked;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBot;

    /// <summary>
    /// Matches entities holding the Bot component. The Bot-prefixed matchers that follow use their
    /// own indices, so none of them implies this one.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Bot {
        get {
            if (_matcherBot == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Bot);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBot = matcher;
            }

            return _matcherBot;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBotFastAutomaticWalk;

    /// <summary>
    /// Matches entities with BotFastAutomaticWalk. AutomaticWalker is a different index and is not
    /// required by this matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BotFastAutomaticWalk {
        get {
            if (_matcherBotFastAutomaticWalk == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BotFastAutomaticWalk);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBotFastAutomaticWalk = matcher;
            }

            return _matcherBotFastAutomaticWalk;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBotReturnBall;

    /// <summary>
    /// Matches entities carrying BotReturnBall. It is built once and then returned from
    /// _matcherBotReturnBall on each read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BotReturnBall {
        get {
            if (_matcherBotReturnBall == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BotReturnBall);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBotReturnBall = matcher;
            }

            return _matcherBotReturnBall;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBotServeReceiveMove;

    /// <summary>
    /// Matches entities with BotServeReceiveMove. AllOf(Bot, BotServeReceiveMove) requires both
    /// components on the same entity.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BotServeReceiveMove {
        get {
            if (_matcherBotServeReceiveMove == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BotServeReceiveMove);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBotServeReceiveMove = matcher;
            }

            return _matcherBotServeReceiveMove;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherBotStrokeDecision;

    /// <summary>
    /// Matches entities carrying BotStrokeDecision. The matcher's text form shows this name from
    /// componentNames rather than its numeric index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> BotStrokeDecision {
        get {
            if (_matcherBotStrokeDecision == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.BotStrokeDecision);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherBotStrokeDecision = matcher;
            }

            return _matcherBotStrokeDecision;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCameraAnchor;

    /// <summary>
    /// Matches entities with the CameraAnchor component, cached after first use like the others.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CameraAnchor {
        get {
            if (_matcherCameraAnchor == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CameraAnchor);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCameraAnchor = matcher;
            }

            return _matcherCameraAnchor;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCameraImpulseSource;

    /// <summary>
    /// Matches entities holding CameraImpulseSource. The check-then-assign in the getter skips the
    /// Matcher.AllOf call on every read once the field is filled.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CameraImpulseSource {
        get {
            if (_matcherCameraImpulseSource == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CameraImpulseSource);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCameraImpulseSource = matcher;
            }

            return _matcherCameraImpulseSource;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCameraOpponent;

    /// <summary>
    /// Matches entities carrying CameraOpponent. CameraPlayer has its own index, and
    /// AnyOf(CameraOpponent, CameraPlayer) accepts an entity that holds either.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CameraOpponent {
        get {
            if (_matcherCameraOpponent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CameraOpponent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCameraOpponent = matcher;
            }

            return _matcherCameraOpponent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCameraPlayer;

    /// <summary>
    /// Matches entities with CameraPlayer, regardless of whether they also hold Player or
    /// CameraOpponent.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CameraPlayer {
        get {
            if (_matcherCameraPlayer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CameraPlayer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCameraPlayer = matcher;
            }

            return _matcherCameraPlayer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCharacterVisual;

    /// <summary>
    /// Matches entities carrying CharacterVisual. Building the matcher allocates once; later reads
    /// allocate nothing.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CharacterVisual {
        get {
            if (_matcherCharacterVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CharacterVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCharacterVisual = matcher;
            }

            return _matcherCharacterVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherClockable;

    /// <summary>
    /// Matches entities with Clockable. Its index is distinct from Clock and GlobalClock, so
    /// matching one says nothing about the others.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Clockable {
        get {
            if (_matcherClockable == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Clockable);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherClockable = matcher;
            }

            return _matcherClockable;
        }
    }

    /// <summary>
    /// Cache for the Clock matcher only; Clockable and GlobalClock each keep their own field and
    /// instance.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherClock;

    /// <summary>
    /// Matches entities by the Clock component's index only. An entity with Clockable or
    /// GlobalClock alone is not selected.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Clock {
        get {
            if (_matcherClock == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Clock);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherClock = matcher;
            }

            return _matcherClock;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCountdownTimer;

    /// <summary>
    /// Matches entities with CountdownTimer. Timer, FixedTimer and TimerDuration are separate
    /// indices and are not implied.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CountdownTimer {
        get {
            if (_matcherCountdownTimer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CountdownTimer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCountdownTimer = matcher;
            }

            return _matcherCountdownTimer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherCourtLinesVisual;

    /// <summary>
    /// A single-component matcher for CourtLinesVisual, created on demand and kept in
    /// _matcherCourtLinesVisual.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> CourtLinesVisual {
        get {
            if (_matcherCourtLinesVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.CourtLinesVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherCourtLinesVisual = matcher;
            }

            return _matcherCourtLinesVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherDebugHud;

    /// <summary>
    /// Matches entities carrying DebugHud. The cached object is typed as IMatcher, so a caller that
    /// wants AnyOf or NoneOf chaining must start from a factory method and pass this matcher in.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DebugHud {
        get {
            if (_matcherDebugHud == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DebugHud);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDebugHud = matcher;
            }

            return _matcherDebugHud;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherDestroyWhenExpired;

    /// <summary>
    /// Matches entities holding DestroyWhenExpired. AllOf(DestroyWhenExpired, Expired) finds
    /// entities that carry both, and rejects an entity holding only one of them.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> DestroyWhenExpired {
        get {
            if (_matcherDestroyWhenExpired == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.DestroyWhenExpired);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherDestroyWhenExpired = matcher;
            }

            return _matcherDestroyWhenExpired;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherEmoji;

    /// <summary>
    /// Matches entities with the Emoji component, using the same lazy build, label and cache steps
    /// as every property here.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Emoji {
        get {
            if (_matcherEmoji == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Emoji);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherEmoji = matcher;
            }

            return _matcherEmoji;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherEnabled;

    /// <summary>
    /// Matches entities carrying Enabled. Excluding those entities instead requires passing this
    /// matcher to NoneOf on a factory-built matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Enabled {
        get {
            if (_matcherEnabled == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Enabled);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherEnabled = matcher;
            }

            return _matcherEnabled;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherExpired;

    /// <summary>
    /// Matches entities carrying Expired, whether or not they also hold DestroyWhenExpired.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Expired {
        get {
            if (_matcherExpired == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Expired);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherExpired = matcher;
            }

            return _matcherExpired;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFakeStrokeAnimation;

    /// <summary>
    /// Matches entities with FakeStrokeAnimation; the presence of that component is the only
    /// condition.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FakeStrokeAnimation {
        get {
            // The field is read here and again at the return, but both reads see the same value
            // once the branch has filled it.
            if (_matcherFakeStrokeAnimation == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FakeStrokeAnimation);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFakeStrokeAnimation = matcher;
            }

            return _matcherFakeStrokeAnimation;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFakeVisualInputPosition;

    /// <summary>
    /// Matches entities carrying FakeVisualInputPosition. PlayerVisualInputPosition is a different
    /// index, so accepting either one needs AnyOf over the two.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FakeVisualInputPosition {
        get {
            if (_matcherFakeVisualInputPosition == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FakeVisualInputPosition);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFakeVisualInputPosition = matcher;
            }

            return _matcherFakeVisualInputPosition;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFastForward;

    /// <summary>
    /// Matches entities with FastForward, built on first read from its index in
    /// GameComponentsLookup.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FastForward {
        get {
            if (_matcherFastForward == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FastForward);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFastForward = matcher;
            }

            return _matcherFastForward;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFixedLateDestroy;

    /// <summary>
    /// Matches entities carrying FixedLateDestroy. An entity holding only LateDestroy does not
    /// match, because the indices differ.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FixedLateDestroy {
        get {
            if (_matcherFixedLateDestroy == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FixedLateDestroy);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFixedLateDestroy = matcher;
            }

            return _matcherFixedLateDestroy;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFixedTimer;

    /// <summary>
    /// Matches entities with FixedTimer, which is separate from Timer; AllOf(FixedTimer, Timer)
    /// requires both on one entity.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FixedTimer {
        get {
            if (_matcherFixedTimer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FixedTimer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFixedTimer = matcher;
            }

            return _matcherFixedTimer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFlightState;

    /// <summary>
    /// Matches entities holding FlightState, cached in _matcherFlightState after first use.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FlightState {
        get {
            if (_matcherFlightState == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FlightState);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFlightState = matcher;
            }

            return _matcherFlightState;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherFollowPlayer;

    /// <summary>
    /// Matches entities with FollowPlayer. It does not require Player, which is a separate index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> FollowPlayer {
        get {
            if (_matcherFollowPlayer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.FollowPlayer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherFollowPlayer = matcher;
            }

            return _matcherFollowPlayer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayAttributes;

    /// <summary>
    /// Matches entities carrying GameplayAttributes. This and the other Gameplay-prefixed matchers
    /// share no index, so each one selects independently.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayAttributes {
        get {
            if (_matcherGameplayAttributes == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayAttributes);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayAttributes = matcher;
            }

            return _matcherGameplayAttributes;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayCamera;

    /// <summary>
    /// Matches entities with GameplayCamera. Combining it with CameraAnchor through AllOf keeps
    /// only entities that hold both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayCamera {
        get {
            if (_matcherGameplayCamera == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayCamera);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayCamera = matcher;
            }

            return _matcherGameplayCamera;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayMessageVisual;

    /// <summary>
    /// Matches entities carrying GameplayMessageVisual. It is built lazily and labelled with
    /// component names so that log output is readable.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayMessageVisual {
        get {
            if (_matcherGameplayMessageVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayMessageVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayMessageVisual = matcher;
            }

            return _matcherGameplayMessageVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayOnboardViewController;

    /// <summary>
    /// Matches entities with GameplayOnboardViewController, independently of
    /// GameplayViewController, which has its own index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayOnboardViewController {
        get {
            if (_matcherGameplayOnboardViewController == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayOnboardViewController);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayOnboardViewController = matcher;
            }

            return _matcherGameplayOnboardViewController;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayScoresVisual;

    /// <summary>
    /// Matches entities holding GameplayScoresVisual. Every read after the first returns the
    /// instance held in _matcherGameplayScoresVisual.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayScoresVisual {
        get {
            if (_matcherGameplayScoresVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayScoresVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayScoresVisual = matcher;
            }

            return _matcherGameplayScoresVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayShortLivedMessageFactory;

    /// <summary>
    /// Matches entities with GameplayShortLivedMessageFactory. The Request and View variants below
    /// have their own indices and are not implied.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayShortLivedMessageFactory {
        get {
            if (_matcherGameplayShortLivedMessageFactory == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayShortLivedMessageFactory);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayShortLivedMessageFactory = matcher;
            }

            return _matcherGameplayShortLivedMessageFactory;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayShortLivedMessageRequest;

    /// <summary>
    /// Matches entities carrying GameplayShortLivedMessageRequest.
    /// AnyOf(GameplayShortLivedMessageRequest, GameplayShortLivedMessageView) would accept an
    /// entity holding either of the two.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayShortLivedMessageRequest {
        get {
            if (_matcherGameplayShortLivedMessageRequest == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayShortLivedMessageRequest);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayShortLivedMessageRequest = matcher;
            }

            return _matcherGameplayShortLivedMessageRequest;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayShortLivedMessageView;

    /// <summary>
    /// Matches entities with GameplayShortLivedMessageView, independently of the Factory and
    /// Request components.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayShortLivedMessageView {
        get {
            if (_matcherGameplayShortLivedMessageView == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayShortLivedMessageView);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayShortLivedMessageView = matcher;
            }

            return _matcherGameplayShortLivedMessageView;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayTutorialProgressVisual;

    /// <summary>
    /// Matches entities carrying GameplayTutorialProgressVisual. It is built once, after which the
    /// static field keeps it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayTutorialProgressVisual {
        get {
            if (_matcherGameplayTutorialProgressVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayTutorialProgressVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayTutorialProgressVisual = matcher;
            }

            return _matcherGameplayTutorialProgressVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGameplayViewController;

    /// <summary>
    /// Matches entities with GameplayViewController. An entity holding only
    /// GameplayOnboardViewController is not selected.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GameplayViewController {
        get {
            if (_matcherGameplayViewController == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GameplayViewController);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGameplayViewController = matcher;
            }

            return _matcherGameplayViewController;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGlobalClock;

    /// <summary>
    /// Matches entities holding GlobalClock, which has a separate index from Clock and Clockable.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GlobalClock {
        get {
            if (_matcherGlobalClock == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GlobalClock);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGlobalClock = matcher;
            }

            return _matcherGlobalClock;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherGroundTargetVisual;

    /// <summary>
    /// Matches entities carrying GroundTargetVisual. Target is a different index and is not
    /// required.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> GroundTargetVisual {
        get {
            if (_matcherGroundTargetVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.GroundTargetVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherGroundTargetVisual = matcher;
            }

            return _matcherGroundTargetVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherHandicappedReach;

    /// <summary>
    /// Matches entities with HandicappedReach. MovementHandicap uses another index, so the two can
    /// be tested separately or joined with AllOf.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> HandicappedReach {
        get {
            if (_matcherHandicappedReach == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.HandicappedReach);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherHandicappedReach = matcher;
            }

            return _matcherHandicappedReach;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherInGame;

    /// <summary>
    /// Matches entities carrying the InGame component, created lazily on first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> InGame {
        get {
            if (_matcherInGame == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.InGame);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherInGame = matcher;
            }

            return _matcherInGame;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherInterpolation;

    /// <summary>
    /// Matches entities with Interpolation. The component's data plays no part; only whether the
    /// entity holds it matters.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Interpolation {
        get {
            if (_matcherInterpolation == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Interpolation);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherInterpolation = matcher;
            }

            return _matcherInterpolation;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherInvisible;

    /// <summary>
    /// Matches entities carrying Invisible. This matcher checks only the Invisible index, not
    /// Visible or Visibility.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Invisible {
        get {
            if (_matcherInvisible == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Invisible);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherInvisible = matcher;
            }

            return _matcherInvisible;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherJogging;

    /// <summary>
    /// Matches entities with Jogging, cached in _matcherJogging after the first build.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Jogging {
        get {
            if (_matcherJogging == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Jogging);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherJogging = matcher;
            }

            return _matcherJogging;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherLandInbounds;

    /// <summary>
    /// Matches entities carrying LandInbounds; presence alone decides the match.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> LandInbounds {
        get {
            if (_matcherLandInbounds == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LandInbounds);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLandInbounds = matcher;
            }

            return _matcherLandInbounds;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherLateDestroy;

    /// <summary>
    /// Matches entities with LateDestroy, which is distinct from FixedLateDestroy.
    /// AnyOf(LateDestroy, FixedLateDestroy) accepts an entity that holds either.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> LateDestroy {
        get {
            if (_matcherLateDestroy == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LateDestroy);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLateDestroy = matcher;
            }

            return _matcherLateDestroy;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherLetReception;

    /// <summary>
    /// Matches entities carrying LetReception, whose index is separate from BallReception's.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> LetReception {
        get {
            if (_matcherLetReception == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LetReception);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLetReception = matcher;
            }

            return _matcherLetReception;
        }
    }

    /// <summary>
    /// Cache for Local; Remote, LocalPlayer and Player each keep their own field, so filling this
    /// one builds none of them.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherLocal;

    /// <summary>
    /// Matches entities holding Local. Remote is another index: AnyOf(Local, Remote) accepts both
    /// kinds, while AllOf(Local, Remote) accepts only entities that hold both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Local {
        get {
            if (_matcherLocal == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Local);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLocal = matcher;
            }

            return _matcherLocal;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherLocalPlayer;

    /// <summary>
    /// Matches entities with LocalPlayer, which is not the same index as Local or Player.
    /// AllOf(Local, Player) is a different query.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> LocalPlayer {
        get {
            if (_matcherLocalPlayer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LocalPlayer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLocalPlayer = matcher;
            }

            return _matcherLocalPlayer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherLockedMovement;

    /// <summary>
    /// Matches entities carrying LockedMovement. Passing this matcher to NoneOf removes such
    /// entities from a broader Movement query.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> LockedMovement {
        get {
            if (_matcherLockedMovement == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.LockedMovement);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLockedMovement = matcher;
            }

            return _matcherLockedMovement;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherLogger;

    /// <summary>
    /// Matches entities with the Logger component, built and labelled on first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Logger {
        get {
            if (_matcherLogger == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Logger);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherLogger = matcher;
            }

            return _matcherLogger;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherMoveInputFeedbackVisual;

    /// <summary>
    /// Matches entities carrying MoveInputFeedbackVisual, cached after the first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> MoveInputFeedbackVisual {
        get {
            if (_matcherMoveInputFeedbackVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.MoveInputFeedbackVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMoveInputFeedbackVisual = matcher;
            }

            return _matcherMoveInputFeedbackVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherMovement;

    /// <summary>
    /// Matches entities with Movement. AllOf(Movement, Position) narrows it to entities that hold
    /// both components.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Movement {
        get {
            if (_matcherMovement == null) {
                // Builds an all-of matcher with exactly one index, so an entity passes as soon as
                // it holds Movement, whatever else it carries.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Movement);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMovement = matcher;
            }

            return _matcherMovement;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherMovementHandicap;

    /// <summary>
    /// Matches entities carrying MovementHandicap, independently of Movement and HandicappedReach.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> MovementHandicap {
        get {
            if (_matcherMovementHandicap == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.MovementHandicap);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherMovementHandicap = matcher;
            }

            return _matcherMovementHandicap;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherName;

    /// <summary>
    /// Matches entities holding the Name component; only the presence of the component is tested.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Name {
        get {
            if (_matcherName == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Name);
                // Assigns the whole lookup's name table, not one name; the matcher picks the
                // entries for its own indices when it builds its text form.
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherName = matcher;
            }

            return _matcherName;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherNetVisual;

    /// <summary>
    /// Matches entities with NetVisual. RandomPolarNetVisual is a separate index and is not
    /// implied.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> NetVisual {
        get {
            if (_matcherNetVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.NetVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherNetVisual = matcher;
            }

            return _matcherNetVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherOfficialReviewVisual;

    /// <summary>
    /// Matches entities carrying OfficialReviewVisual. It is built lazily and returned from the
    /// same field thereafter.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> OfficialReviewVisual {
        get {
            if (_matcherOfficialReviewVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.OfficialReviewVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherOfficialReviewVisual = matcher;
            }

            return _matcherOfficialReviewVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherOwner;

    /// <summary>
    /// Matches entities holding Owner; this is an all-of matcher over that single index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Owner {
        get {
            if (_matcherOwner == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Owner);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherOwner = matcher;
            }

            return _matcherOwner;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPendingAutomaticWalk;

    /// <summary>
    /// Matches entities with PendingAutomaticWalk. Neither AutomaticWalker nor BotFastAutomaticWalk
    /// is required.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PendingAutomaticWalk {
        get {
            if (_matcherPendingAutomaticWalk == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PendingAutomaticWalk);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPendingAutomaticWalk = matcher;
            }

            return _matcherPendingAutomaticWalk;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPhysics;

    /// <summary>
    /// Matches entities carrying the Physics component, created on first access from its lookup
    /// index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Physics {
        get {
            if (_matcherPhysics == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Physics);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPhysics = matcher;
            }

            return _matcherPhysics;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPlayer;

    /// <summary>
    /// Matches entities with Player. LocalPlayer, PracticePlayer and PlayerServe are separate
    /// indices, so this matcher alone does not tell those entities apart.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Player {
        get {
            if (_matcherPlayer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Player);
                matcher.componentNames = GameComponentsLookup.componentNames;
                // The cache is filled only here; every later Player read skips the build and
                // returns this instance.
                _matcherPlayer = matcher;
            }

            return _matcherPlayer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPlayerServe;

    /// <summary>
    /// Matches entities carrying PlayerServe, whether or not they also hold Player.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PlayerServe {
        get {
            if (_matcherPlayerServe == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PlayerServe);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPlayerServe = matcher;
            }

            return _matcherPlayerServe;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPlayerVisualInputPosition;

    /// <summary>
    /// Matches entities with PlayerVisualInputPosition, separately from FakeVisualInputPosition.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PlayerVisualInputPosition {
        get {
            if (_matcherPlayerVisualInputPosition == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PlayerVisualInputPosition);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPlayerVisualInputPosition = matcher;
            }

            return _matcherPlayerVisualInputPosition;
        }
    }

    /// <summary>
    /// Cache for Position; it is filled by the first read of the property, not when the class is
    /// loaded.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherPosition;

    /// <summary>
    /// Matches any entity holding Position. It can be paired with other matchers in compound
    /// queries such as AllOf(Ball, Position).
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Position {
        get {
            // Until the first read, no Position matcher exists; the first read takes this branch
            // once and fills the cache.
            if (_matcherPosition == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Position);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPosition = matcher;
            }

            return _matcherPosition;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPowerDump;

    /// <summary>
    /// Matches entities carrying PowerDump, built lazily like the rest.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PowerDump {
        get {
            if (_matcherPowerDump == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PowerDump);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPowerDump = matcher;
            }

            return _matcherPowerDump;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeBeginning;

    /// <summary>
    /// Matches entities with PracticeBeginning. Each Practice-prefixed matcher below tests its own
    /// index, so PracticeBeginning and PracticeEnded can be selected independently.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeBeginning {
        get {
            if (_matcherPracticeBeginning == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeBeginning);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeBeginning = matcher;
            }

            return _matcherPracticeBeginning;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeEnded;

    /// <summary>
    /// Matches entities carrying PracticeEnded, which is distinct from PracticeEndEvent and
    /// PracticeEndView.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeEnded {
        get {
            if (_matcherPracticeEnded == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeEnded);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeEnded = matcher;
            }

            return _matcherPracticeEnded;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeEndEvent;

    /// <summary>
    /// Matches entities with PracticeEndEvent. AnyOf over the Practice event matchers accepts an
    /// entity that holds any one of them.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeEndEvent {
        get {
            if (_matcherPracticeEndEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeEndEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeEndEvent = matcher;
            }

            return _matcherPracticeEndEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeEndView;

    /// <summary>
    /// Matches entities carrying PracticeEndView, created once and cached.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeEndView {
        get {
            if (_matcherPracticeEndView == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeEndView);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeEndView = matcher;
            }

            return _matcherPracticeEndView;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeEnterEvent;

    /// <summary>
    /// Matches entities with PracticeEnterEvent. AnyOf(PracticeEnterEvent, PracticeExitEvent)
    /// accepts an entity that holds either or both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeEnterEvent {
        get {
            if (_matcherPracticeEnterEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeEnterEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeEnterEvent = matcher;
            }

            return _matcherPracticeEnterEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeExitEvent;

    /// <summary>
    /// Matches entities carrying PracticeExitEvent, tested by its index alone.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeExitEvent {
        get {
            if (_matcherPracticeExitEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeExitEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeExitEvent = matcher;
            }

            return _matcherPracticeExitEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeHitBallEvent;

    /// <summary>
    /// Matches entities with PracticeHitBallEvent. Ball is not required by this matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeHitBallEvent {
        get {
            if (_matcherPracticeHitBallEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeHitBallEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeHitBallEvent = matcher;
            }

            return _matcherPracticeHitBallEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeInterruptEvent;

    /// <summary>
    /// Matches entities carrying PracticeInterruptEvent, cached in its own static field.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeInterruptEvent {
        get {
            if (_matcherPracticeInterruptEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeInterruptEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeInterruptEvent = matcher;
            }

            return _matcherPracticeInterruptEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeNoPointsPerInputMultiplier;

    /// <summary>
    /// Matches entities with PracticeNoPointsPerInputMultiplier. The matcher's readable form uses
    /// this name from componentNames.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeNoPointsPerInputMultiplier {
        get {
            if (_matcherPracticeNoPointsPerInputMultiplier == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeNoPointsPerInputMultiplier);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeNoPointsPerInputMultiplier = matcher;
            }

            return _matcherPracticeNoPointsPerInputMultiplier;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeNoStrokeStreak;

    /// <summary>
    /// Matches entities carrying PracticeNoStrokeStreak, separately from PracticeTargetMissStreak.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeNoStrokeStreak {
        get {
            if (_matcherPracticeNoStrokeStreak == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeNoStrokeStreak);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeNoStrokeStreak = matcher;
            }

            return _matcherPracticeNoStrokeStreak;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticePlayer;

    /// <summary>
    /// Matches entities with PracticePlayer. Player is a different index, so AllOf(Player,
    /// PracticePlayer) is needed to require both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticePlayer {
        get {
            if (_matcherPracticePlayer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticePlayer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticePlayer = matcher;
            }

            return _matcherPracticePlayer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeScore;

    /// <summary>
    /// Matches entities carrying PracticeScore, independently of BallScore and the PracticeScoreOn
    /// matchers.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeScore {
        get {
            if (_matcherPracticeScore == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeScore);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeScore = matcher;
            }

            return _matcherPracticeScore;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeScoreOnStrongStroke;

    /// <summary>
    /// Matches entities with PracticeScoreOnStrongStroke. AnyOf with PracticeScoreOnTargetHit
    /// accepts either variant.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeScoreOnStrongStroke {
        get {
            if (_matcherPracticeScoreOnStrongStroke == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeScoreOnStrongStroke);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeScoreOnStrongStroke = matcher;
            }

            return _matcherPracticeScoreOnStrongStroke;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeScoreOnTargetHit;

    /// <summary>
    /// Matches entities carrying PracticeScoreOnTargetHit, built on first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeScoreOnTargetHit {
        get {
            if (_matcherPracticeScoreOnTargetHit == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeScoreOnTargetHit);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeScoreOnTargetHit = matcher;
            }

            return _matcherPracticeScoreOnTargetHit;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeScoreTarget;

    /// <summary>
    /// Matches entities with PracticeScoreTarget; Target is not implied.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeScoreTarget {
        get {
            if (_matcherPracticeScoreTarget == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeScoreTarget);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeScoreTarget = matcher;
            }

            return _matcherPracticeScoreTarget;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeStroke;

    /// <summary>
    /// Matches entities carrying PracticeStroke, separately from the Stroke-prefixed matchers
    /// further down.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeStroke {
        get {
            if (_matcherPracticeStroke == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeStroke);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeStroke = matcher;
            }

            return _matcherPracticeStroke;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeTargetMissStreak;

    /// <summary>
    /// Matches entities with PracticeTargetMissStreak. TargetMissEvent has its own index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeTargetMissStreak {
        get {
            if (_matcherPracticeTargetMissStreak == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeTargetMissStreak);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeTargetMissStreak = matcher;
            }

            return _matcherPracticeTargetMissStreak;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeTimeTrialView;

    /// <summary>
    /// Matches entities carrying PracticeTimeTrialView, cached after creation.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeTimeTrialView {
        get {
            if (_matcherPracticeTimeTrialView == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeTimeTrialView);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeTimeTrialView = matcher;
            }

            return _matcherPracticeTimeTrialView;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherPracticeValidEvent;

    /// <summary>
    /// Matches entities with PracticeValidEvent, the last of the Practice-prefixed matchers, each
    /// of which tests exactly one index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> PracticeValidEvent {
        get {
            if (_matcherPracticeValidEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.PracticeValidEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherPracticeValidEvent = matcher;
            }

            return _matcherPracticeValidEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRandomPolarInputType;

    /// <summary>
    /// Matches entities carrying RandomPolarInputType. The RandomPolar-prefixed matchers each use a
    /// separate index and can be joined with AllOf or AnyOf.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RandomPolarInputType {
        get {
            if (_matcherRandomPolarInputType == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RandomPolarInputType);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRandomPolarInputType = matcher;
            }

            return _matcherRandomPolarInputType;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRandomPolarIntersectionError;

    /// <summary>
    /// Matches entities with RandomPolarIntersectionError, tested by presence only.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RandomPolarIntersectionError {
        get {
            if (_matcherRandomPolarIntersectionError == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RandomPolarIntersectionError);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRandomPolarIntersectionError = matcher;
            }

            return _matcherRandomPolarIntersectionError;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRandomPolarNetVisual;

    /// <summary>
    /// Matches entities carrying RandomPolarNetVisual; NetVisual is a different index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RandomPolarNetVisual {
        get {
            if (_matcherRandomPolarNetVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RandomPolarNetVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRandomPolarNetVisual = matcher;
            }

            return _matcherRandomPolarNetVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRandomPolarShrinkAnimation;

    /// <summary>
    /// Matches entities with RandomPolarShrinkAnimation, built lazily.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RandomPolarShrinkAnimation {
        get {
            if (_matcherRandomPolarShrinkAnimation == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RandomPolarShrinkAnimation);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRandomPolarShrinkAnimation = matcher;
            }

            return _matcherRandomPolarShrinkAnimation;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRandomPolarSwipeSpeed;

    /// <summary>
    /// Matches entities carrying RandomPolarSwipeSpeed. Swipe and SwipeTime are not required.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RandomPolarSwipeSpeed {
        get {
            if (_matcherRandomPolarSwipeSpeed == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RandomPolarSwipeSpeed);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRandomPolarSwipeSpeed = matcher;
            }

            return _matcherRandomPolarSwipeSpeed;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRandomPolarVisual;

    /// <summary>
    /// Matches entities with RandomPolarVisual, returned from _matcherRandomPolarVisual once built.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RandomPolarVisual {
        get {
            if (_matcherRandomPolarVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RandomPolarVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRandomPolarVisual = matcher;
            }

            return _matcherRandomPolarVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherReceivedInputServerTimestamp;

    /// <summary>
    /// Matches entities carrying ReceivedInputServerTimestamp. It tests only that the component is
    /// present, not the value it holds.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ReceivedInputServerTimestamp {
        get {
            if (_matcherReceivedInputServerTimestamp == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ReceivedInputServerTimestamp);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherReceivedInputServerTimestamp = matcher;
            }

            return _matcherReceivedInputServerTimestamp;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherReceiver;

    /// <summary>
    /// Matches entities with Receiver. Server is a separate index, so AnyOf(Receiver, Server)
    /// accepts an entity that holds either.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Receiver {
        get {
            if (_matcherReceiver == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Receiver);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherReceiver = matcher;
            }

            return _matcherReceiver;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRecoverTime;

    /// <summary>
    /// Matches entities carrying RecoverTime, cached after the first build.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RecoverTime {
        get {
            if (_matcherRecoverTime == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RecoverTime);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRecoverTime = matcher;
            }

            return _matcherRecoverTime;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRefereeMessageViewVisual;

    /// <summary>
    /// Matches entities with RefereeMessageViewVisual; its readable label comes from
    /// componentNames.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RefereeMessageViewVisual {
        get {
            if (_matcherRefereeMessageViewVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RefereeMessageViewVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRefereeMessageViewVisual = matcher;
            }

            return _matcherRefereeMessageViewVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRemote;

    /// <summary>
    /// Static cache for Remote; it holds only the matcher object, never any entity or group.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Remote {
        get {
            // Matches entities carrying Remote. Passing this matcher to NoneOf keeps only entities
            // without it, the complement of this selection.
            if (_matcherRemote == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Remote);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRemote = matcher;
            }

            return _matcherRemote;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherResponseTime;

    /// <summary>
    /// Matches entities with ResponseTime; this is a single-index all-of matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ResponseTime {
        get {
            if (_matcherResponseTime == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ResponseTime);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherResponseTime = matcher;
            }

            return _matcherResponseTime;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRetryServeIndefinetely;

    /// <summary>
    /// Matches entities carrying RetryServeIndefinetely, built once on first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RetryServeIndefinetely {
        get {
            if (_matcherRetryServeIndefinetely == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RetryServeIndefinetely);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRetryServeIndefinetely = matcher;
            }

            return _matcherRetryServeIndefinetely;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherRootTransform;

    /// <summary>
    /// Matches entities with RootTransform, independently of Position.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> RootTransform {
        get {
            if (_matcherRootTransform == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.RootTransform);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherRootTransform = matcher;
            }

            return _matcherRootTransform;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSavedMoveInput;

    /// <summary>
    /// Matches entities carrying SavedMoveInput. SavedStrokeInput is separate, and AnyOf over both
    /// accepts either.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SavedMoveInput {
        get {
            if (_matcherSavedMoveInput == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SavedMoveInput);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSavedMoveInput = matcher;
            }

            return _matcherSavedMoveInput;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSavedStrokeInput;

    /// <summary>
    /// Matches entities with SavedStrokeInput, tested by its index alone.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SavedStrokeInput {
        get {
            if (_matcherSavedStrokeInput == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SavedStrokeInput);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSavedStrokeInput = matcher;
            }

            return _matcherSavedStrokeInput;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherScheduled;

    /// <summary>
    /// Matches entities carrying Scheduled, cached in _matcherScheduled.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Scheduled {
        get {
            if (_matcherScheduled == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Scheduled);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherScheduled = matcher;
            }

            return _matcherScheduled;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherScoreIncreaseSkip;

    /// <summary>
    /// Matches entities with ScoreIncreaseSkip; no score component is required alongside it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ScoreIncreaseSkip {
        get {
            if (_matcherScoreIncreaseSkip == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ScoreIncreaseSkip);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherScoreIncreaseSkip = matcher;
            }

            return _matcherScoreIncreaseSkip;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherServeAreaVisual;

    /// <summary>
    /// Matches entities carrying ServeAreaVisual, created lazily.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ServeAreaVisual {
        get {
            if (_matcherServeAreaVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ServeAreaVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherServeAreaVisual = matcher;
            }

            return _matcherServeAreaVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherServeIdle;

    /// <summary>
    /// Matches entities with ServeIdle. Serving is a different index, so an entity can be tested
    /// for each separately.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ServeIdle {
        get {
            if (_matcherServeIdle == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ServeIdle);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherServeIdle = matcher;
            }

            return _matcherServeIdle;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherServer;

    /// <summary>
    /// Matches entities carrying Server, independently of Receiver and Serving.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Server {
        get {
            if (_matcherServer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Server);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherServer = matcher;
            }

            return _matcherServer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherServiceIndicatorVisual;

    /// <summary>
    /// Matches entities with ServiceIndicatorVisual, built and labelled on first access.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ServiceIndicatorVisual {
        get {
            if (_matcherServiceIndicatorVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ServiceIndicatorVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherServiceIndicatorVisual = matcher;
            }

            return _matcherServiceIndicatorVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherServing;

    /// <summary>
    /// Matches entities carrying Serving. AllOf(Server, Serving) narrows the selection to entities
    /// that hold both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Serving {
        get {
            if (_matcherServing == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Serving);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherServing = matcher;
            }

            return _matcherServing;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherShowing;

    /// <summary>
    /// Matches entities with Showing, cached after creation.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Showing {
        get {
            if (_matcherShowing == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Showing);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherShowing = matcher;
            }

            return _matcherShowing;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherShowTrajectoryDuringSwipe;

    /// <summary>
    /// Matches entities carrying ShowTrajectoryDuringSwipe. Neither TrajectoryVisual nor Swipe is
    /// implied.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ShowTrajectoryDuringSwipe {
        get {
            if (_matcherShowTrajectoryDuringSwipe == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ShowTrajectoryDuringSwipe);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherShowTrajectoryDuringSwipe = matcher;
            }

            return _matcherShowTrajectoryDuringSwipe;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSpectator;

    /// <summary>
    /// Matches entities with Spectator, separately from Player.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Spectator {
        get {
            if (_matcherSpectator == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Spectator);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSpectator = matcher;
            }

            return _matcherSpectator;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSpeed;

    /// <summary>
    /// Matches entities carrying Speed. StaminaSpeed is a separate index and is not implied.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Speed {
        get {
            if (_matcherSpeed == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Speed);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSpeed = matcher;
            }

            return _matcherSpeed;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStamina;

    /// <summary>
    /// Matches entities with Stamina. AllOf(Stamina, StaminaSpeed) requires both on the same
    /// entity.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Stamina {
        get {
            if (_matcherStamina == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Stamina);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStamina = matcher;
            }

            return _matcherStamina;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStaminaSpeed;

    /// <summary>
    /// Matches entities carrying StaminaSpeed, independently of Speed and Stamina.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StaminaSpeed {
        get {
            if (_matcherStaminaSpeed == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StaminaSpeed);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStaminaSpeed = matcher;
            }

            return _matcherStaminaSpeed;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStaminaVisual;

    /// <summary>
    /// Matches entities with StaminaVisual, built lazily.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StaminaVisual {
        get {
            if (_matcherStaminaVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StaminaVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStaminaVisual = matcher;
            }

            return _matcherStaminaVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStrokeCollision;

    /// <summary>
    /// Matches entities carrying StrokeCollision. StrokeCollisionHolder has its own index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StrokeCollision {
        get {
            if (_matcherStrokeCollision == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StrokeCollision);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStrokeCollision = matcher;
            }

            return _matcherStrokeCollision;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStrokeCollisionHolder;

    /// <summary>
    /// Matches entities with StrokeCollisionHolder, which does not imply StrokeCollision.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StrokeCollisionHolder {
        get {
            if (_matcherStrokeCollisionHolder == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StrokeCollisionHolder);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStrokeCollisionHolder = matcher;
            }

            return _matcherStrokeCollisionHolder;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStrokeContact;

    /// <summary>
    /// Matches entities carrying StrokeContact, built once and cached.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StrokeContact {
        get {
            if (_matcherStrokeContact == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StrokeContact);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStrokeContact = matcher;
            }

            return _matcherStrokeContact;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStroked;

    /// <summary>
    /// Matches entities with Stroked. Stroker and Stroking are separate indices, each with its own
    /// matcher.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Stroked {
        get {
            if (_matcherStroked == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Stroked);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStroked = matcher;
            }

            return _matcherStroked;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStrokeInputTimeout;

    /// <summary>
    /// Matches entities carrying StrokeInputTimeout, tested by presence only.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StrokeInputTimeout {
        get {
            if (_matcherStrokeInputTimeout == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StrokeInputTimeout);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStrokeInputTimeout = matcher;
            }

            return _matcherStrokeInputTimeout;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStroker;

    /// <summary>
    /// Matches entities with Stroker. AnyOf(Stroker, Stroked) accepts an entity that holds either.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Stroker {
        get {
            if (_matcherStroker == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Stroker);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStroker = matcher;
            }

            return _matcherStroker;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStrokeStrengthRegionView;

    /// <summary>
    /// Matches entities carrying StrokeStrengthRegionView, cached in its own field.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> StrokeStrengthRegionView {
        get {
            if (_matcherStrokeStrengthRegionView == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.StrokeStrengthRegionView);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStrokeStrengthRegionView = matcher;
            }

            return _matcherStrokeStrengthRegionView;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherStroking;

    /// <summary>
    /// Matches entities with Stroking, independently of Stroked and Stroker.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Stroking {
        get {
            if (_matcherStroking == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Stroking);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherStroking = matcher;
            }

            return _matcherStroking;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipe;

    /// <summary>
    /// Matches entities carrying Swipe. The Swipe-prefixed matchers that follow each test a
    /// different index, so none of them implies Swipe.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Swipe {
        get {
            if (_matcherSwipe == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Swipe);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipe = matcher;
            }

            return _matcherSwipe;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipeHelpVisual;

    /// <summary>
    /// Matches entities with SwipeHelpVisual, built lazily.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SwipeHelpVisual {
        get {
            if (_matcherSwipeHelpVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SwipeHelpVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipeHelpVisual = matcher;
            }

            return _matcherSwipeHelpVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipeInitialState;

    /// <summary>
    /// Matches entities carrying SwipeInitialState. AllOf(Swipe, SwipeInitialState) requires both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SwipeInitialState {
        get {
            if (_matcherSwipeInitialState == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SwipeInitialState);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipeInitialState = matcher;
            }

            return _matcherSwipeInitialState;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipeRegions;

    /// <summary>
    /// Matches entities with SwipeRegions, cached after first use.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SwipeRegions {
        get {
            if (_matcherSwipeRegions == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SwipeRegions);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipeRegions = matcher;
            }

            return _matcherSwipeRegions;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipeTime;

    /// <summary>
    /// Matches entities carrying SwipeTime, independently of Swipe.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SwipeTime {
        get {
            if (_matcherSwipeTime == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SwipeTime);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipeTime = matcher;
            }

            return _matcherSwipeTime;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipeToServeVisual;

    /// <summary>
    /// Matches entities with SwipeToServeVisual, built on demand.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SwipeToServeVisual {
        get {
            if (_matcherSwipeToServeVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SwipeToServeVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipeToServeVisual = matcher;
            }

            return _matcherSwipeToServeVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherSwipeVisual;

    /// <summary>
    /// Matches entities carrying SwipeVisual; its name in debug output comes from componentNames.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> SwipeVisual {
        get {
            if (_matcherSwipeVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.SwipeVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherSwipeVisual = matcher;
            }

            return _matcherSwipeVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTapToMoveVisual;

    /// <summary>
    /// Matches entities with TapToMoveVisual, created lazily.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TapToMoveVisual {
        get {
            if (_matcherTapToMoveVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TapToMoveVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTapToMoveVisual = matcher;
            }

            return _matcherTapToMoveVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTarget;

    /// <summary>
    /// Matches entities carrying Target. The Target-prefixed event and visual matchers below use
    /// their own indices.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Target {
        get {
            if (_matcherTarget == null) {
                // The cast cannot fail here, because Matcher<GameEntity>.AllOf creates a
                // Matcher<GameEntity> instance.
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Target);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTarget = matcher;
            }

            return _matcherTarget;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTargetHitEvent;

    /// <summary>
    /// Matches entities with TargetHitEvent. AnyOf(TargetHitEvent, TargetMissEvent) accepts an
    /// entity that holds either component.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TargetHitEvent {
        get {
            if (_matcherTargetHitEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TargetHitEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTargetHitEvent = matcher;
            }

            return _matcherTargetHitEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTargetHitVisual;

    /// <summary>
    /// Matches entities carrying TargetHitVisual, separately from TargetHitEvent.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TargetHitVisual {
        get {
            if (_matcherTargetHitVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TargetHitVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTargetHitVisual = matcher;
            }

            return _matcherTargetHitVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTargetMissEvent;

    /// <summary>
    /// Matches entities with TargetMissEvent, cached after the first build.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TargetMissEvent {
        get {
            if (_matcherTargetMissEvent == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TargetMissEvent);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTargetMissEvent = matcher;
            }

            return _matcherTargetMissEvent;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTeam;

    /// <summary>
    /// Matches entities carrying Team. Only presence is checked, so whatever data the component
    /// holds, every entity that has it matches.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Team {
        get {
            if (_matcherTeam == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Team);
                // The same shared name table is assigned to every cached matcher in this class, so
                // all of them label indices consistently.
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTeam = matcher;
            }

            return _matcherTeam;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTeleportCamera;

    /// <summary>
    /// Matches entities with TeleportCamera; TeleportVisual is a separate index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TeleportCamera {
        get {
            if (_matcherTeleportCamera == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TeleportCamera);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTeleportCamera = matcher;
            }

            return _matcherTeleportCamera;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTeleportVisual;

    /// <summary>
    /// Matches entities carrying TeleportVisual, built lazily.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TeleportVisual {
        get {
            if (_matcherTeleportVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TeleportVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTeleportVisual = matcher;
            }

            return _matcherTeleportVisual;
        }
    }

    /// <summary>
    /// Cache for Timer alone. FixedTimer, CountdownTimer and TimerDuration each fill their own
    /// field on their first read.
    /// </summary>
    static Entitas.IMatcher<GameEntity> _matcherTimer;

    /// <summary>
    /// Matches entities with Timer. FixedTimer, CountdownTimer and TimerDuration are distinct
    /// indices and are not matched here.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Timer {
        get {
            if (_matcherTimer == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Timer);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimer = matcher;
            }

            return _matcherTimer;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTimerDuration;

    /// <summary>
    /// Matches entities carrying TimerDuration. AllOf(Timer, TimerDuration) requires both.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TimerDuration {
        get {
            if (_matcherTimerDuration == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TimerDuration);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimerDuration = matcher;
            }

            return _matcherTimerDuration;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTimeScale;

    /// <summary>
    /// Matches entities with TimeScale, cached after first use.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TimeScale {
        get {
            if (_matcherTimeScale == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TimeScale);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimeScale = matcher;
            }

            return _matcherTimeScale;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTimeSurplus;

    /// <summary>
    /// Matches entities carrying TimeSurplus, tested by presence alone.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TimeSurplus {
        get {
            if (_matcherTimeSurplus == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TimeSurplus);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimeSurplus = matcher;
            }

            return _matcherTimeSurplus;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTimeToOpponentStrike;

    /// <summary>
    /// Matches entities with TimeToOpponentStrike, built on first read.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TimeToOpponentStrike {
        get {
            if (_matcherTimeToOpponentStrike == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TimeToOpponentStrike);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTimeToOpponentStrike = matcher;
            }

            return _matcherTimeToOpponentStrike;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTouchFeedback;

    /// <summary>
    /// Matches entities carrying TouchFeedback, created lazily and cached.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TouchFeedback {
        get {
            if (_matcherTouchFeedback == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TouchFeedback);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTouchFeedback = matcher;
            }

            return _matcherTouchFeedback;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherTrajectoryVisual;

    /// <summary>
    /// Matches entities with TrajectoryVisual; ValidTrajectory is a separate index.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> TrajectoryVisual {
        get {
            if (_matcherTrajectoryVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.TrajectoryVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherTrajectoryVisual = matcher;
            }

            return _matcherTrajectoryVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherValidMoveVisual;

    /// <summary>
    /// Matches entities carrying ValidMoveVisual, cached in _matcherValidMoveVisual.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ValidMoveVisual {
        get {
            if (_matcherValidMoveVisual == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ValidMoveVisual);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherValidMoveVisual = matcher;
            }

            return _matcherValidMoveVisual;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherValidTrajectory;

    /// <summary>
    /// Matches entities with ValidTrajectory. Passing this matcher to NoneOf keeps the entities
    /// that lack it.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> ValidTrajectory {
        get {
            if (_matcherValidTrajectory == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.ValidTrajectory);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherValidTrajectory = matcher;
            }

            return _matcherValidTrajectory;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherVisibility;

    /// <summary>
    /// Matches entities carrying Visibility, whose index is separate from Visible and Invisible.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Visibility {
        get {
            if (_matcherVisibility == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Visibility);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherVisibility = matcher;
            }

            return _matcherVisibility;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherVisible;

    /// <summary>
    /// Matches entities with Visible. Invisible is not tested, so requiring Visible and excluding
    /// Invisible are two separate conditions.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> Visible {
        get {
            if (_matcherVisible == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.Visible);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherVisible = matcher;
            }

            return _matcherVisible;
        }
    }

    static Entitas.IMatcher<GameEntity> _matcherWarpedParametricTime;

    /// <summary>
    /// Matches entities carrying WarpedParametricTime. Like every cached matcher here, it is built
    /// on first read and never rebuilt.
    /// </summary>
    public static Entitas.IMatcher<GameEntity> WarpedParametricTime {
        get {
            if (_matcherWarpedParametricTime == null) {
                var matcher = (Entitas.Matcher<GameEntity>)Entitas.Matcher<GameEntity>.AllOf(GameComponentsLookup.WarpedParametricTime);
                matcher.componentNames = GameComponentsLookup.componentNames;
                _matcherWarpedParametricTime = matcher;
            }

            // As with the properties above, once built, this instance is returned unchanged on
            // every later read.
            return _matcherWarpedParametricTime;
        }
    }
}
