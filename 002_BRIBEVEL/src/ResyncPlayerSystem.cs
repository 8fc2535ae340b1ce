/*
 * Turns each player resync request from InputAckSystem into a snapshot of that player's full
 * state, addressed to the request's recipient. The collector fires once an entity has both
 * ResyncPlayer and ResyncRecipient. Execute then resolves the player by id, builds the snapshot
 * through RemoteStateUtil and copies it into a fresh remote-state entity. Requests for the same
 * player with different recipients each produce a separate snapshot.
 */
using System.Collections.Generic;
using Entitas;

public class ResyncPlayerSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly RemoteStateContext _remoteContext;
    private readonly GameContext _gameContext;
    
    private readonly IGroup<GameEntity> _playerGroup;

    public ResyncPlayerSystem(RemoteStateContext remoteContext, 
        GameContext gameContext) 
        : base(remoteContext)
    {
        _remoteContext = remoteContext;
        _gameContext = gameContext;
        
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(
        IContext<RemoteStateEntity> context)
    {
        // Added() triggers when an entity enters the AllOf group, once both components are
        // present.
        return context.CreateCollector(RemoteStateMatcher
            .AllOf(RemoteStateMatcher.ResyncPlayer, 
                RemoteStateMatcher.ResyncRecipient)
            .Added());
    }

    protected override bool Filter(RemoteStateEntity entity)
    {
        // Components can be removed between collection and Execute, so both are checked again
        // before the entity is used.
        return entity.hasResyncPlayer && entity.hasResyncRecipient;
    }

    protected override void Execute(List<RemoteStateEntity> entities)
    {
        foreach (var resyncPlayer in entities)
        {
            var resyncPlayerComponent = resyncPlayer.resyncPlayer;
            // Expects exactly one player entity with the requested id; RemoteStateUtil receives
            // the whole game context as well as that entity.
            var playerRemoteState = RemoteStateUtil.CreatePlayerRemoteState(_gameContext, 
                _gameContext.GetEntitiesWithPlayer(resyncPlayerComponent.Id).SingleEntity());
            
            // The snapshot has a ResyncRecipient but no ResyncPlayer, so it neither retriggers
            // this system nor counts as pending in SchedulePlayerStateChange.
            CreatePlayerRemoteState(playerRemoteState)
                .AddResyncRecipient(resyncPlayer.resyncRecipient.RecipientId);    
        }
    }
    
    private RemoteStateEntity CreatePlayerRemoteState(PlayerRemoteStateComponent remoteState)
    {
        // The argument list copies the snapshot positionally, so its order must match
        // AddPlayerRemoteState's parameters exactly.
        var playerRemoteStateEntity = _remoteContext.CreateEntity();
        
        playerRemoteStateEntity.AddPlayerRemoteState(remoteState.Id, remoteState.LastInputPosition, 
            remoteState.SimulationTick, remoteState.Team, 
            remoteState.Moving,  
            remoteState.ParametricInitialPosition, remoteState.ParametricTime,  
            remoteState.MovementTargetPosition, remoteState.MovementSpeed,
            remoteState.Position, remoteState.Speed,
            remoteState.BallReception, remoteState.ReceivePosition, remoteState.LetReception, 
            remoteState.LetReceptionTimeLeft, remoteState.LetReceptionPosition, remoteState.TimeSurplus,
            remoteState.WaitingResponseTime, remoteState.InitialResponseTime, remoteState.ResponseTimeLeft, 
            remoteState.WaitingRecoverTime, remoteState.InitialRecoverTime, remoteState.RecoverTimeLeft,
            remoteState.Jogging, remoteState.MovementHandicap, remoteState.MovementHandicapValue,
            remoteState.Stamina, remoteState.StaminaMaxValue, remoteState.StaminaCurrentValue, 
            remoteState.StaminaRallyValue, remoteState.LockedMovement, remoteState.Stroker, remoteState.Receiver, 
            remoteState.Serving, remoteState.Server, remoteState.ServeCount, remoteState.Score,
            remoteState.Stroking, remoteState.StrokeStartTick, remoteState.StrokeType, 
            remoteState.StrokeInitialVelocity, remoteState.Stroked,
            remoteState.TimeToOpponentStrike, remoteState.TimeToOpponentStrikeValue,
            remoteState.IsFastAutomaticWalker, remoteState.HandicappedReach, remoteState.PowerDump,
            remoteState.StrokeContact, remoteState.TicksFromInitialPosition, remoteState.StrokeTick, remoteState.StrokePoint, 
            remoteState.ScoreVariables, 
            remoteState.ShowEmoji, remoteState.EmojiId);

        return playerRemoteStateEntity;
    }
}
