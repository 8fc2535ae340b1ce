/*
 * Turns approved pre-input entities into resync requests every frame. For each approved emoji,
 * forfeit, stroke, throw, move, receive-ball or time-to-opponent-strike input, it schedules the
 * owner's player state for every player and spectator. Throws and expired stroke-delay timeouts
 * also schedule every ball's state. Scheduling means creating a remote-state entity that pairs a
 * ResyncRecipient with a ResyncPlayer or ResyncBall id, and the Resync systems react to those
 * pairs by building the snapshots. Identity inputs send the owner only its own state, receive-ball
 * inputs send ball state only to the ball's owner, and resync inputs only refresh the owner's
 * ReceivedInputServerTimestamp, which every input branch sets to the global clock tick.
 */
using Entitas;
using Pitaya.Serialization;

public class InputAckSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly RemoteStateContext _remoteContext;
    readonly InputContext _inputContext;
    /// <summary>
    /// Every input group requires the Approved flag as well as the pre-input component, so
    /// unapproved inputs are never acknowledged here; ServerReplayInputSystem creates its inputs
    /// already approved.
    /// </summary>
    readonly IGroup<InputEntity> _emojiGroup;
    readonly IGroup<InputEntity> _forfeitGroup;
    readonly IGroup<InputEntity> _strokeGroup;
    readonly IGroup<InputEntity> _throwGroup;
    readonly IGroup<InputEntity> _moveGroup;
    readonly IGroup<InputEntity> _receiveBallGroup;
    readonly IGroup<InputEntity> _timeToOpponentStrokeGroup;
    readonly IGroup<InputEntity> _identityGroup;
    readonly IGroup<InputEntity> _resyncGroup;
    /// <summary>
    /// Each expired stroke-delay timeout present in a frame triggers one ball broadcast,
    /// deduplicated per recipient by ScheduleBallStateChange.
    /// </summary>
    readonly IGroup<TimeoutEntity> _expiredStrokeDelayGroup;
    /// <summary>
    /// Players and spectators together form the broadcast audience; their player.Id and
    /// spectator.Id values serve as recipient ids.
    /// </summary>
    readonly IGroup<GameEntity> _playerGroup;
    readonly IGroup<GameEntity> _spectatorGroup;
    readonly IGroup<GameEntity> _ballGroup;

    public InputAckSystem(
        GameContext gameContext,
        InputContext inputContext,
        RemoteStateContext remoteContext,
        TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _remoteContext = remoteContext;
        _inputContext = inputContext;
        _emojiGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreEmojiInput,
                InputMatcher.Approved));
        
        _forfeitGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreForfeitInput,
                InputMatcher.Approved));

        _strokeGroup = inputContext.GetGroup(
            InputMatcher.AllOf( 
                InputMatcher.PreStrokeInput, 
                InputMatcher.Approved));

        _throwGroup = inputContext.GetGroup(
            InputMatcher.AllOf( 
                InputMatcher.PreThrowInput, 
                InputMatcher.Approved));

        _moveGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreMoveInput,  
                InputMatcher.Approved));

        _timeToOpponentStrokeGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreTimeToOpponentStrikeInput, 
                InputMatcher.Approved));

        _receiveBallGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreReceiveBallInput,  
                InputMatcher.Approved));

        _identityGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreIdentityInput, 
                InputMatcher.Approved));
        
        _resyncGroup = inputContext.GetGroup(
            InputMatcher.AllOf(
                InputMatcher.PreResyncInput,
                InputMatcher.Approved));
        
        _expiredStrokeDelayGroup = timeoutContext.GetGroup(
            TimeoutMatcher
                .AllOf(TimeoutMatcher.StrokeDelay, TimeoutMatcher.Expired));

        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _spectatorGroup = gameContext.GetGroup(GameMatcher.Spectator);
        _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
    }

    /// <summary>
    /// Groups are read fresh on every call, so an input entity that keeps its Pre* and Approved
    /// components is acknowledged again each frame. Scheduling skips pairs that are already
    /// pending, so several inputs from one owner in the same frame still yield one player-state
    /// request per recipient.
    /// </summary>
    public void Execute()
    {
        foreach (var inputEntity in _emojiGroup)
        {
            var input = inputEntity.preEmojiInput;
            // The log resolves the owner's player entity by id and expects exactly one; the tick
            // it prints is that entity's own clock, not the global clock.
            Logger.Log($"Broadcast player {input.OwnerId} state on emoji at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            // Replace overwrites any earlier stamp, so the player entity keeps only the global
            // tick of the latest acknowledged input from this owner.
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }
        foreach (var inputEntity in _forfeitGroup)
        {
        
            var input = inputEntity.preForfeitInput;
            Logger.Log($"Broadcast player {input.OwnerId} state on forfeit at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }
        
        foreach (var inputEntity in _strokeGroup)
        {
            var input = inputEntity.preStrokeInput;
            Logger.Log($"Broadcast player {input.OwnerId} state on stroke at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }

        foreach (var inputEntity in _throwGroup)
        {
            var input = inputEntity.preThrowInput;
            Logger.Log($"Broadcast player {input.OwnerId} and ball state on throw at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            // Throws also schedule every ball for every player and spectator, not just for the
            // thrower.
            BroadcastBallStateChange();
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }

        foreach (var inputEntity in _moveGroup)
        {
            var input = inputEntity.preMoveInput;
            Logger.Log($"Broadcast player {input.OwnerId} state on move at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }

        foreach (var inputEntity in _receiveBallGroup)
        {
            var input = inputEntity.preReceiveBallInput;
            Logger.Log($"Broadcast player {input.OwnerId} and ball state on receiveBall at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            // Ball state here goes only to each ball's current owner, so other recipients get only
            // the player update.
            SendBallStateChangeToOwner();
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }

        foreach (var inputEntity in _timeToOpponentStrokeGroup)
        {
            var input = inputEntity.preTimeToOpponentStrikeInput;
            Logger.Log($"Broadcast player {input.OwnerId} state on timeToOpponentStrike at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            BroadcastPlayerStateChange(input.OwnerId);
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }

        foreach (var inputEntity in _identityGroup)
        {
            var input = inputEntity.preIdentityInput;
            Logger.Log($"Return player {input.OwnerId} state on identity at tick {input.SimulationTick}, state tick: {_gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity().clock.Tick}");
            
            // The owner is both the player whose state is sent and the recipient, so no other
            // player or spectator receives anything.
            SchedulePlayerStateChange(input.OwnerId, input.OwnerId);
            _gameContext.GetEntitiesWithPlayer(input.OwnerId).SingleEntity()
                .ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
        }
        
        // Expired stroke delays carry no input owner, so nothing is stamped; the log expects
        // exactly one ball with id 0 and one player with the delay's PlayerId.
        foreach(var strokeDelay in _expiredStrokeDelayGroup)
        {
            Logger.Log($"Broadcast ball state on stroke collision at tick {_gameContext.GetEntitiesWithBall(0).SingleEntity().clock.Tick}, player tick: {_gameContext.GetEntitiesWithPlayer(strokeDelay.strokeDelay.PlayerId).SingleEntity().clock.Tick}");
            
            BroadcastBallStateChange();
        }

        // Resync inputs schedule nothing. Iterating the index result instead of calling
        // SingleEntity tolerates zero or several player entities with the owner's id.
        foreach (var inputEntity in _resyncGroup)
        {
            var input = inputEntity.preResyncInput;
            foreach (var gameEntity in 
                _gameContext.GetEntitiesWithPlayer(input.OwnerId))
            {
                gameEntity.ReplaceReceivedInputServerTimestamp(
                    _gameContext.globalClockEntity.clock.Tick);
            }
        }
    }

    /// <summary>
    /// The owner also receives its own state, because the player group includes it.
    /// </summary>
    void BroadcastPlayerStateChange(int playerId)
    {
        foreach (var receiverPlayerEntity in _playerGroup)
        {
            SchedulePlayerStateChange(playerId, receiverPlayerEntity.player.Id);    
        }

        foreach (var nonPlayerEntity in _spectatorGroup)
        {
            SchedulePlayerStateChange(playerId, nonPlayerEntity.spectator.Id);
        }
    }

    /// <summary>
    /// Each ball gets one request per player and spectator; with 2 balls, 2 players and 1 spectator
    /// that is at most 6 requests, fewer if some are already pending.
    /// </summary>
    void BroadcastBallStateChange()
    {
        foreach (var ballEntity in _ballGroup)
        {
            foreach (var receiverPlayerEntity in _playerGroup)
            {
                ScheduleBallStateChange(ballEntity, receiverPlayerEntity.player.Id);
            }

            foreach (var nonPlayerEntity in _spectatorGroup)
            {
                ScheduleBallStateChange(ballEntity, nonPlayerEntity.spectator.Id);
            }
        }
    }

    /// <summary>
    /// Reads owner.Id from each ball, so every ball must carry an owner component whenever a
    /// receive-ball input is acknowledged.
    /// </summary>
    void SendBallStateChangeToOwner()
    {
        foreach (var ballEntity in _ballGroup)
        {
            ScheduleBallStateChange(ballEntity, ballEntity.owner.Id);
        }
    }

    /// <summary>
    /// Scans the remote-state entities indexed under recipientId and creates a request only if none
    /// has a ResyncPlayer equal to playerId. Snapshots made by ResyncPlayerSystem carry a
    /// ResyncRecipient but no ResyncPlayer, so they never block a request. For example, if player 3
    /// moves twice in one frame with players 3 and 4 present, the first move creates requests for
    /// recipients 3 and 4 and the second creates none.
    /// </summary>
    void SchedulePlayerStateChange(int playerId, int recipientId)
    {
        var isRemoteStateScheduled = false;
        foreach (var remoteStateEntity in
            _remoteContext.GetEntitiesWithResyncRecipient(recipientId))
        {
            // The flag is OR-accumulated over all entities rather than breaking early; the result
            // is true if any entity matches.
            isRemoteStateScheduled |= remoteStateEntity.hasResyncPlayer
                                      && remoteStateEntity.resyncPlayer.Id == playerId;
        }

        if (!isRemoteStateScheduled)
        {
            // Adding both components completes the AllOf match that ResyncPlayerSystem's collector
            // waits for.
            var remoteStateEntity = _remoteContext.CreateEntity();

            remoteStateEntity.AddResyncRecipient(recipientId);
            remoteStateEntity.AddResyncPlayer(playerId);
        }
    }

    /// <summary>
    /// Works like SchedulePlayerStateChange but matches on the ResyncBall id, so a pending player
    /// request for the same recipient does not block a ball request.
    /// </summary>
    void ScheduleBallStateChange(GameEntity ballEntity, int recipientId)
    {
        var isRemoteStateScheduled = false;
        
        foreach (var remoteStateEntity in
            _remoteContext.GetEntitiesWithResyncRecipient(recipientId))
        {
            isRemoteStateScheduled |= remoteStateEntity.hasResyncBall
                                      && remoteStateEntity.resyncBall.Id == ballEntity.ball.Id;
        }

        if (!isRemoteStateScheduled)
        {
            // The ResyncRecipient and ResyncBall pair is what ResyncBallSystem collects.
            var remoteStateEntity = _remoteContext.CreateEntity();

            remoteStateEntity.AddResyncRecipient(recipientId);
            remoteStateEntity.AddResyncBall(ballEntity.ball.Id);
        }
    }
}
