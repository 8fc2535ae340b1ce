/*
 * Bundles seven Entitas contexts into one container that the rest of the game reaches through a
 * lazily created shared instance. The constructor first creates every context, then finds each
 * public method marked [PostConstructor] and runs it. Here that method registers entity indices
 * that look entities up by a field of one component. The string constants are the index names, and
 * one name may be registered in several contexts because each context keeps its own index table.
 * Reset walks all contexts in a fixed order and resets each one.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System;
using System.Linq;
using System.Reflection;

public class Contexts : IContexts {

    #region Shared

    /// <summary>
    /// Index names passed to AddEntityIndex and used again to fetch an index by name. A name must
    /// be unique only within one context, so Ball can serve both the game and the history context.
    /// </summary>
    public const string Ball = "Ball";
    public const string BallRemoteState = "BallRemoteState";
    public const string BallScoreOverride = "BallScoreOverride";
    public const string Bot = "Bot";
    public const string EmojiInput = "EmojiInput";
    public const string FakeStrokeAnimation = "FakeStrokeAnimation";
    public const string ForfeitInput = "ForfeitInput";
    public const string History = "History";
    public const string InboundsArea = "InboundsArea";
    public const string MoveInput = "MoveInput";
    public const string Owner = "Owner";
    public const string Player = "Player";
    public const string PlayerRemoteState = "PlayerRemoteState";
    public const string PreEmojiInput = "PreEmojiInput";
    public const string PreForfeitInput = "PreForfeitInput";
    public const string PreIdentityInput = "PreIdentityInput";
    public const string PreMoveInput = "PreMoveInput";
    public const string PreReceiveBallInput = "PreReceiveBallInput";
    public const string PreResyncInput = "PreResyncInput";
    public const string PreStrokeInput = "PreStrokeInput";
    public const string PreThrowInput = "PreThrowInput";
    public const string PreTimeToOpponentStrikeInput = "PreTimeToOpponentStrikeInput";
    public const string RandomPolarNetVisual = "RandomPolarNetVisual";
    public const string RandomPolarVisual = "RandomPolarVisual";
    public const string ReceiveBallInput = "ReceiveBallInput";
    public const string ResumeLockedMovement = "ResumeLockedMovement";
    public const string ResyncRecipient = "ResyncRecipient";
    public const string SavedMoveInput = "SavedMoveInput";
    public const string SavedStrokeInput = "SavedStrokeInput";
    public const string Spectator = "Spectator";
    public const string StrokeInput = "StrokeInput";
    public const string Target = "Target";
    public const string Team = "Team";
    public const string ThrowInput = "ThrowInput";
    public const string TimeToOpponentStrikeInput = "TimeToOpponentStrikeInput";
    public const string WalkArea = "WalkArea";

    /// <summary>
    /// Creates a container on the first read if none is set. Assigning null makes the next read
    /// build a fresh container, with new contexts and a new set of indices.
    /// </summary>
    public static Contexts sharedInstance {
        get {
            if (_sharedInstance == null) {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        // Replaces the container that every later sharedInstance read returns; nothing here resets
        // the contexts held by the old one.
        set { _sharedInstance = value; }
    }

    static Contexts _sharedInstance;

    /// <summary>
    /// Settable, so a context can be swapped after construction; the indices registered by the
    /// constructor stay on the original context object and are not copied to a replacement.
    /// </summary>
    public GameContext game { get; set; }
    public GameStateContext gameState { get; set; }
    public HistoryContext history { get; set; }
    public InputContext input { get; set; }
    public OnboardContext onboard { get; set; }
    public RemoteStateContext remoteState { get; set; }
    public TimeoutContext timeout { get; set; }

    /// <summary>
    /// Builds a new array on every read, always in the same order; Reset relies on that order, and
    /// a context set to null would appear here as a null element.
    /// </summary>
    public IContext[] allContexts { get { return new IContext [] { game, gameState, history, input, onboard, remoteState, timeout }; } }

    /// <summary>
    /// Contexts are assigned before the post-constructor loop because InitializeEntityIndices reads
    /// every one of them; running it earlier would dereference null properties.
    /// </summary>
    public Contexts() {
        game = new GameContext();
        gameState = new GameStateContext();
        history = new HistoryContext();
        input = new InputContext();
        onboard = new OnboardContext();
        remoteState = new RemoteStateContext();
        timeout = new TimeoutContext();

        // GetMethods() with no arguments returns only public methods, so a tagged private method
        // is silently skipped; the order of the returned methods is not guaranteed, so several
        // post-constructors must not depend on running in sequence.
        var postConstructors = GetType().GetMethods()
            .Where(method => Attribute.IsDefined(method, typeof(PostConstructorAttribute)));
        foreach (var pc in postConstructors) {
            // Invoked with no arguments, so each tagged method must take no parameters, or Invoke
            // throws.
            pc.Invoke(this, null);
        }
    }

    /// <summary>
    /// Resets the seven contexts one after another; the container keeps the same context objects,
    /// so code holding references to them keeps working.
    /// </summary>
    public void Reset() {
        foreach (var context in allContexts) {
            context.Reset();
        }
    }

    /// <summary>
    /// Found and run by the reflection loop in the constructor, once for each new Contexts.
    /// </summary>
    [PostConstructor]
    public void InitializeEntityIndices() {
        // Each EntityIndex maps a key to a set of entities, not to a single entity, so two balls
        // sharing an Id are both returned. The group keeps the index current as components are
        // added or removed. The lambda ignores the entity and casts the component it receives,
        // which is a BallComponent because the group matches Ball.
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(Ball, game.GetGroup(GameMatcher.Ball), (e, c) => ((BallComponent) c).Id));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(Ball, history.GetGroup(HistoryMatcher.Ball), (e, c) => ((BallComponent) c).Id));
        // Keyed by short rather than int, as is PlayerRemoteState below, so lookups on these two
        // indices take short keys.
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, short>(BallRemoteState, remoteState.GetGroup(RemoteStateMatcher.BallRemoteState), (e, c) => ((BallRemoteStateComponent) c).Id));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(BallScoreOverride, game.GetGroup(GameMatcher.BallScoreOverride), (e, c) => ((BallScoreOverrideComponent) c).Id));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(Bot, game.GetGroup(GameMatcher.Bot), (e, c) => ((BotComponent) c).Id));
        // Input components such as EmojiInput are indexed under the same name in the input,
        // history and remoteState contexts, each keyed by OwnerId. One owner's entries can
        // therefore be fetched from each context separately, for example owner 3's emoji input in
        // history without touching input.
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(EmojiInput, input.GetGroup(InputMatcher.EmojiInput), (e, c) => ((EmojiInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(EmojiInput, history.GetGroup(HistoryMatcher.EmojiInput), (e, c) => ((EmojiInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(EmojiInput, remoteState.GetGroup(RemoteStateMatcher.EmojiInput), (e, c) => ((EmojiInputComponent) c).OwnerId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(FakeStrokeAnimation, game.GetGroup(GameMatcher.FakeStrokeAnimation), (e, c) => ((FakeStrokeAnimationComponent) c).Id));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(ForfeitInput, input.GetGroup(InputMatcher.ForfeitInput), (e, c) => ((ForfeitInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(ForfeitInput, history.GetGroup(HistoryMatcher.ForfeitInput), (e, c) => ((ForfeitInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(ForfeitInput, remoteState.GetGroup(RemoteStateMatcher.ForfeitInput), (e, c) => ((ForfeitInputComponent) c).OwnerId));
        // The History index uses the component's own Id, not an owner.
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(History, history.GetGroup(HistoryMatcher.History), (e, c) => ((HistoryComponent) c).Id));
        // Area components in gameState are keyed by PlayerId rather than by Id or OwnerId, as is
        // WalkArea at the end.
        gameState.AddEntityIndex(new EntityIndex<GameStateEntity, int>(InboundsArea, gameState.GetGroup(GameStateMatcher.InboundsArea), (e, c) => ((InboundsAreaComponent) c).PlayerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(MoveInput, input.GetGroup(InputMatcher.MoveInput), (e, c) => ((MoveInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(MoveInput, history.GetGroup(HistoryMatcher.MoveInput), (e, c) => ((MoveInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(MoveInput, remoteState.GetGroup(RemoteStateMatcher.MoveInput), (e, c) => ((MoveInputComponent) c).OwnerId));
        // Owner is indexed in three contexts (game, timeout, input), so entities that carry an
        // OwnerComponent can be grouped by the same Id in each.
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(Owner, game.GetGroup(GameMatcher.Owner), (e, c) => ((OwnerComponent) c).Id));
        timeout.AddEntityIndex(new EntityIndex<TimeoutEntity, int>(Owner, timeout.GetGroup(TimeoutMatcher.Owner), (e, c) => ((OwnerComponent) c).Id));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(Owner, input.GetGroup(InputMatcher.Owner), (e, c) => ((OwnerComponent) c).Id));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(Player, game.GetGroup(GameMatcher.Player), (e, c) => ((PlayerComponent) c).Id));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(Player, history.GetGroup(HistoryMatcher.Player), (e, c) => ((PlayerComponent) c).Id));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, short>(PlayerRemoteState, remoteState.GetGroup(RemoteStateMatcher.PlayerRemoteState), (e, c) => ((PlayerRemoteStateComponent) c).Id));
        // The Pre-prefixed inputs are indexed only in the input context, unlike their unprefixed
        // counterparts, which also appear in history and remoteState.
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreEmojiInput, input.GetGroup(InputMatcher.PreEmojiInput), (e, c) => ((PreEmojiInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreForfeitInput, input.GetGroup(InputMatcher.PreForfeitInput), (e, c) => ((PreForfeitInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreIdentityInput, input.GetGroup(InputMatcher.PreIdentityInput), (e, c) => ((PreIdentityInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreMoveInput, input.GetGroup(InputMatcher.PreMoveInput), (e, c) => ((PreMoveInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreReceiveBallInput, input.GetGroup(InputMatcher.PreReceiveBallInput), (e, c) => ((PreReceiveBallInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreResyncInput, input.GetGroup(InputMatcher.PreResyncInput), (e, c) => ((PreResyncInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreStrokeInput, input.GetGroup(InputMatcher.PreStrokeInput), (e, c) => ((PreStrokeInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreThrowInput, input.GetGroup(InputMatcher.PreThrowInput), (e, c) => ((PreThrowInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(PreTimeToOpponentStrikeInput, input.GetGroup(InputMatcher.PreTimeToOpponentStrikeInput), (e, c) => ((PreTimeToOpponentStrikeInputComponent) c).OwnerId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(RandomPolarNetVisual, game.GetGroup(GameMatcher.RandomPolarNetVisual), (e, c) => ((RandomPolarNetVisualComponent) c).OwnerId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(RandomPolarVisual, game.GetGroup(GameMatcher.RandomPolarVisual), (e, c) => ((RandomPolarVisualComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(ReceiveBallInput, input.GetGroup(InputMatcher.ReceiveBallInput), (e, c) => ((ReceiveBallInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(ReceiveBallInput, history.GetGroup(HistoryMatcher.ReceiveBallInput), (e, c) => ((ReceiveBallInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(ReceiveBallInput, remoteState.GetGroup(RemoteStateMatcher.ReceiveBallInput), (e, c) => ((ReceiveBallInputComponent) c).OwnerId));
        // Timeout entities for ResumeLockedMovement are keyed by PlayerId.
        timeout.AddEntityIndex(new EntityIndex<TimeoutEntity, int>(ResumeLockedMovement, timeout.GetGroup(TimeoutMatcher.ResumeLockedMovement), (e, c) => ((ResumeLockedMovementComponent) c).PlayerId));
        // Keyed by RecipientId, the only index here that uses that field.
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(ResyncRecipient, remoteState.GetGroup(RemoteStateMatcher.ResyncRecipient), (e, c) => ((ResyncRecipientComponent) c).RecipientId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(SavedMoveInput, game.GetGroup(GameMatcher.SavedMoveInput), (e, c) => ((SavedMoveInputComponent) c).OwnerId));
        // SavedStrokeInput is keyed by PlayerId, while SavedMoveInput above is keyed by OwnerId,
        // so callers must pass the matching id kind.
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(SavedStrokeInput, game.GetGroup(GameMatcher.SavedStrokeInput), (e, c) => ((SavedStrokeInputComponent) c).PlayerId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(Spectator, game.GetGroup(GameMatcher.Spectator), (e, c) => ((SpectatorComponent) c).Id));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(StrokeInput, input.GetGroup(InputMatcher.StrokeInput), (e, c) => ((StrokeInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(StrokeInput, history.GetGroup(HistoryMatcher.StrokeInput), (e, c) => ((StrokeInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(StrokeInput, remoteState.GetGroup(RemoteStateMatcher.StrokeInput), (e, c) => ((StrokeInputComponent) c).OwnerId));
        game.AddEntityIndex(new EntityIndex<GameEntity, int>(Target, game.GetGroup(GameMatcher.Target), (e, c) => ((TargetComponent) c).OwnerId));
        // In the type-argument position Team names the Team type, because lookup there considers
        // types only; as an argument it is the string constant. The index key is the Team value
        // itself, so one lookup returns every game entity on that team.
        game.AddEntityIndex(new EntityIndex<GameEntity, Team>(Team, game.GetGroup(GameMatcher.Team), (e, c) => ((TeamComponent) c).Team));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(ThrowInput, input.GetGroup(InputMatcher.ThrowInput), (e, c) => ((ThrowInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(ThrowInput, history.GetGroup(HistoryMatcher.ThrowInput), (e, c) => ((ThrowInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(ThrowInput, remoteState.GetGroup(RemoteStateMatcher.ThrowInput), (e, c) => ((ThrowInputComponent) c).OwnerId));
        input.AddEntityIndex(new EntityIndex<InputEntity, int>(TimeToOpponentStrikeInput, input.GetGroup(InputMatcher.TimeToOpponentStrikeInput), (e, c) => ((TimeToOpponentStrikeInputComponent) c).OwnerId));
        history.AddEntityIndex(new EntityIndex<HistoryEntity, int>(TimeToOpponentStrikeInput, history.GetGroup(HistoryMatcher.TimeToOpponentStrikeInput), (e, c) => ((TimeToOpponentStrikeInputComponent) c).OwnerId));
        remoteState.AddEntityIndex(new EntityIndex<RemoteStateEntity, int>(TimeToOpponentStrikeInput, remoteState.GetGroup(RemoteStateMatcher.TimeToOpponentStrikeInput), (e, c) => ((TimeToOpponentStrikeInputComponent) c).OwnerId));
        // Last registration; any new index must be added inside this method so that it is created
        // together with the contexts.
        gameState.AddEntityIndex(new EntityIndex<GameStateEntity, int>(WalkArea, gameState.GetGroup(GameStateMatcher.WalkArea), (e, c) => ((WalkAreaComponent) c).PlayerId));
    }
    #endregion
}
