/*
 * Finds entities by key using entity indices that each Entitas context has registered under a
 * string name. Every method asks its context for the index with that name and casts it to an
 * EntityIndex with matching entity and key types. It then asks that index for the entities stored
 * under the given key. Methods sharing a name are overloads, picked at compile time by the type of
 * context they extend. Each one resolves its string only within that context. Nothing is cached
 * here, so every call repeats the name lookup and the cast.
 */
using System.Collections.Generic;
using Entitas;

/// <summary>
/// The class is static and non-generic because C# requires that of classes declaring extension
/// methods. That lets these lookups be called like instance methods on the Game, History,
/// RemoteState, Input, Timeout and GameState contexts.
/// </summary>
public static class ContextsExtensions
{
    /// <summary>
    /// The string must match the name the index was registered under. A mismatch is not caught by
    /// the compiler and only shows up at run time, when the lookup on the context fails.
    /// </summary>
    public static HashSet<GameEntity> GetEntitiesWithBall(this GameContext context, int Id)
    {
        // The cast targets a closed generic class, so it succeeds only if the registered index has
        // exactly these type arguments (or derives from them). An index registered with a
        // different entity or key type throws InvalidCastException at this point.
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("Ball")).GetEntities(Id);
    }

    /// <summary>
    /// This uses the same index name as the GameContext overload above, but it is resolved against
    /// the HistoryContext's own indices. The two overloads therefore return entities from different
    /// contexts and never mix them.
    /// </summary>
    public static HashSet<HistoryEntity> GetEntitiesWithBall(this HistoryContext context, int Id)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("Ball")).GetEntities(Id);
    }

    /// <summary>
    /// This index is keyed on short rather than int. A constant such as 5 converts implicitly, but
    /// an int variable needs an explicit (short) cast first. In an unchecked context, (short)40000
    /// becomes -25536 and would look up the wrong key.
    /// </summary>
    public static HashSet<RemoteStateEntity> GetEntitiesWithBallRemoteState(this RemoteStateContext context, short Id)
    {
        // The short type argument must match the key type the index was registered with. Casting
        // to an int-keyed index here would throw even though short widens to int, because generic
        // class types do not convert by their arguments.
        return ((EntityIndex<RemoteStateEntity, short>)context.GetEntityIndex("BallRemoteState")).GetEntities(Id);
    }

    public static HashSet<GameEntity> GetEntitiesWithBallScoreOverride(this GameContext context, int Id)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("BallScoreOverride")).GetEntities(Id);
    }

    public static HashSet<GameEntity> GetEntitiesWithBot(this GameContext context, int Id)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("Bot")).GetEntities(Id);
    }

    /// <summary>
    /// The Input, History and RemoteState overloads share the name EmojiInput. Each context needs
    /// its own index registered under that name for its overload to work.
    /// </summary>
    public static HashSet<InputEntity> GetEntitiesWithEmojiInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("EmojiInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithEmojiInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("EmojiInput")).GetEntities(OwnerId);
    }

    public static HashSet<RemoteStateEntity> GetEntitiesWithEmojiInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("EmojiInput")).GetEntities(OwnerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithFakeStrokeAnimation(this GameContext context, int Id)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("FakeStrokeAnimation")).GetEntities(Id);
    }

    public static HashSet<InputEntity> GetEntitiesWithForfeitInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("ForfeitInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithForfeitInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("ForfeitInput")).GetEntities(OwnerId);
    }

    public static HashSet<RemoteStateEntity> GetEntitiesWithForfeitInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("ForfeitInput")).GetEntities(OwnerId);
    }

    /// <summary>
    /// The index maps one key to a set, so several entities can share the same int and all of them
    /// come back together. The caller must handle zero, one or many results.
    /// </summary>
    public static HashSet<HistoryEntity> GetEntitiesWithHistory(this HistoryContext context, int Id)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("History")).GetEntities(Id);
    }

    /// <summary>
    /// Parameter names differ between methods (Id, OwnerId, PlayerId, RecipientId, Team), but they
    /// all play the same role: the value passed unchanged to GetEntities as the index key.
    /// </summary>
    public static HashSet<GameStateEntity> GetEntitiesWithInboundsArea(this GameStateContext context, int PlayerId)
    {
        return ((EntityIndex<GameStateEntity, int>)context.GetEntityIndex("InboundsArea")).GetEntities(PlayerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithMoveInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("MoveInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithMoveInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("MoveInput")).GetEntities(OwnerId);
    }

    public static HashSet<RemoteStateEntity> GetEntitiesWithMoveInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("MoveInput")).GetEntities(OwnerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithOwner(this GameContext context, int Id)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("Owner")).GetEntities(Id);
    }

    /// <summary>
    /// Owner is indexed in the Game, Timeout and Input contexts. This overload reads only the
    /// TimeoutContext index, so entities in the other contexts with the same key are not included.
    /// </summary>
    public static HashSet<TimeoutEntity> GetEntitiesWithOwner(this TimeoutContext context, int Id)
    {
        return ((EntityIndex<TimeoutEntity, int>)context.GetEntityIndex("Owner")).GetEntities(Id);
    }

    public static HashSet<InputEntity> GetEntitiesWithOwner(this InputContext context, int Id)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("Owner")).GetEntities(Id);
    }

    public static HashSet<GameEntity> GetEntitiesWithPlayer(this GameContext context, int Id)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("Player")).GetEntities(Id);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithPlayer(this HistoryContext context, int Id)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("Player")).GetEntities(Id);
    }

    /// <summary>
    /// Like the BallRemoteState lookup, this index is keyed on short. Callers holding an int id
    /// must narrow it first, and values outside -32768 to 32767 will not round-trip.
    /// </summary>
    public static HashSet<RemoteStateEntity> GetEntitiesWithPlayerRemoteState(this RemoteStateContext context, short Id)
    {
        return ((EntityIndex<RemoteStateEntity, short>)context.GetEntityIndex("PlayerRemoteState")).GetEntities(Id);
    }

    /// <summary>
    /// The Pre-prefixed input indices in this class exist only as InputContext extensions. No
    /// History or RemoteState overloads are declared for these names.
    /// </summary>
    public static HashSet<InputEntity> GetEntitiesWithPreEmojiInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreEmojiInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreForfeitInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreForfeitInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreIdentityInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreIdentityInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreMoveInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreMoveInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreReceiveBallInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreReceiveBallInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreResyncInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreResyncInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreStrokeInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreStrokeInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreThrowInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreThrowInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithPreTimeToOpponentStrikeInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("PreTimeToOpponentStrikeInput")).GetEntities(OwnerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithRandomPolarNetVisual(this GameContext context, int OwnerId)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("RandomPolarNetVisual")).GetEntities(OwnerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithRandomPolarVisual(this GameContext context, int OwnerId)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("RandomPolarVisual")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithReceiveBallInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("ReceiveBallInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithReceiveBallInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("ReceiveBallInput")).GetEntities(OwnerId);
    }

    /// <summary>
    /// The cast names RemoteStateEntity as the entity type. This must agree with the entity type
    /// the RemoteStateContext index was built for, independently of the Input and History indices
    /// with the same name.
    /// </summary>
    public static HashSet<RemoteStateEntity> GetEntitiesWithReceiveBallInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("ReceiveBallInput")).GetEntities(OwnerId);
    }

    public static HashSet<TimeoutEntity> GetEntitiesWithResumeLockedMovement(this TimeoutContext context, int PlayerId)
    {
        return ((EntityIndex<TimeoutEntity, int>)context.GetEntityIndex("ResumeLockedMovement")).GetEntities(PlayerId);
    }

    public static HashSet<RemoteStateEntity> GetEntitiesWithResyncRecipient(this RemoteStateContext context, int RecipientId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("ResyncRecipient")).GetEntities(RecipientId);
    }

    public static HashSet<GameEntity> GetEntitiesWithSavedMoveInput(this GameContext context, int OwnerId)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("SavedMoveInput")).GetEntities(OwnerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithSavedStrokeInput(this GameContext context, int PlayerId)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("SavedStrokeInput")).GetEntities(PlayerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithSpectator(this GameContext context, int Id)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("Spectator")).GetEntities(Id);
    }

    public static HashSet<InputEntity> GetEntitiesWithStrokeInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("StrokeInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithStrokeInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("StrokeInput")).GetEntities(OwnerId);
    }

    public static HashSet<RemoteStateEntity> GetEntitiesWithStrokeInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("StrokeInput")).GetEntities(OwnerId);
    }

    public static HashSet<GameEntity> GetEntitiesWithTarget(this GameContext context, int OwnerId)
    {
        return ((EntityIndex<GameEntity, int>)context.GetEntityIndex("Target")).GetEntities(OwnerId);
    }

    /// <summary>
    /// This is the only lookup here keyed on Team rather than a number. The index must have been
    /// registered with Team as its key type, or the cast below throws.
    /// </summary>
    public static HashSet<GameEntity> GetEntitiesWithTeam(this GameContext context, Team Team)
    {
        return ((EntityIndex<GameEntity, Team>)context.GetEntityIndex("Team")).GetEntities(Team);
    }

    public static HashSet<InputEntity> GetEntitiesWithThrowInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("ThrowInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithThrowInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("ThrowInput")).GetEntities(OwnerId);
    }

    /// <summary>
    /// Each of the three ThrowInput overloads does the same string lookup, so renaming the index
    /// means changing all three strings together.
    /// </summary>
    public static HashSet<RemoteStateEntity> GetEntitiesWithThrowInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("ThrowInput")).GetEntities(OwnerId);
    }

    public static HashSet<InputEntity> GetEntitiesWithTimeToOpponentStrikeInput(this InputContext context, int OwnerId)
    {
        return ((EntityIndex<InputEntity, int>)context.GetEntityIndex("TimeToOpponentStrikeInput")).GetEntities(OwnerId);
    }

    public static HashSet<HistoryEntity> GetEntitiesWithTimeToOpponentStrikeInput(this HistoryContext context, int OwnerId)
    {
        return ((EntityIndex<HistoryEntity, int>)context.GetEntityIndex("TimeToOpponentStrikeInput")).GetEntities(OwnerId);
    }

    public static HashSet<RemoteStateEntity> GetEntitiesWithTimeToOpponentStrikeInput(this RemoteStateContext context, int OwnerId)
    {
        return ((EntityIndex<RemoteStateEntity, int>)context.GetEntityIndex("TimeToOpponentStrikeInput")).GetEntities(OwnerId);
    }

    /// <summary>
    /// WalkArea and InboundsArea are the only GameStateContext indices in this class, and both are
    /// keyed on int.
    /// </summary>
    public static HashSet<GameStateEntity> GetEntitiesWithWalkArea(this GameStateContext context, int PlayerId)
    {
        return ((EntityIndex<GameStateEntity, int>)context.GetEntityIndex("WalkArea")).GetEntities(PlayerId);
    }
}
