/*
 * Answers each ball resync request by snapshotting the requested ball into a new remote-state
 * entity addressed to the same recipient. InputAckSystem creates these requests as ResyncRecipient
 * plus ResyncBall pairs. This system collects an entity once both components are present and looks
 * the ball up by its id.
 */
using System.Collections.Generic;
using Entitas;

public class ResyncBallSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly RemoteStateContext _remoteContext;
    private readonly GameContext _gameContext;
    
    private readonly IGroup<GameEntity> _ballGroup;
    
    public ResyncBallSystem(RemoteStateContext remoteContext, 
        GameContext gameContext)
        : base(remoteContext)
    {
        _remoteContext = remoteContext;
        _gameContext = gameContext;
        
        _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context)
    {
        // Added() fires when an entity enters the AllOf group, that is, once both components are
        // present, whichever was added first.
        return context.CreateCollector(RemoteStateMatcher
            .AllOf(RemoteStateMatcher.ResyncBall, 
                RemoteStateMatcher.ResyncRecipient)
            .Added());
    }

    protected override bool Filter(RemoteStateEntity entity)
    {
        // The collector holds entities until Execute runs, and either component may have been
        // removed in between, so both are checked again.
        return entity.hasResyncBall && entity.hasResyncRecipient;
    }

    protected override void Execute(List<RemoteStateEntity> entities)
    {
        foreach (var resyncBall in entities)
        {
            // The requested id must match exactly one ball entity.
            var ballRemoteState = RemoteStateUtil.CreateBallRemoteState(
                _gameContext.GetEntitiesWithBall(resyncBall.resyncBall.Id).SingleEntity());
            
            // The snapshot gets the request's recipient but no ResyncBall. It therefore does not
            // retrigger this system and does not count as pending in ScheduleBallStateChange.
            CreateBallRemoteState(ballRemoteState)
                .AddResyncRecipient(resyncBall.resyncRecipient.RecipientId);    
        }
    }

    private RemoteStateEntity CreateBallRemoteState(BallRemoteStateComponent remoteState)
    {
        // Copies every field of the snapshot into a fresh entity. The arguments are positional, so
        // their order must match AddBallRemoteState's parameters.
        var ballRemoteStateEntity = _remoteContext.CreateEntity();
        
        ballRemoteStateEntity.AddBallRemoteState(remoteState.Id, remoteState.HasOwner, remoteState.OwnerId, 
            remoteState.SimulationTick, remoteState.IsInGame, remoteState.HasFlightState, remoteState.Flying, 
            remoteState.ServeThrowing, remoteState.Serving, remoteState.ValidTrajectory, remoteState.LandInbounds, 
            remoteState.InitialVelocity, remoteState.InitialPosition, 
            remoteState.ParametricTime, remoteState.TimeSinceStrokeBegin, remoteState.Gravity, remoteState.Power, 
            remoteState.Restitution, remoteState.TerminalVelocity, remoteState.StrokeContact,  
            remoteState.TicksFromInitialPosition, remoteState.StrokeTick, remoteState.StrokePoint,
            remoteState.ScoreVariables,remoteState.Score, remoteState.ScoreSpeed, remoteState.ScoreDistance, 
            remoteState.ScoreHeight, remoteState.ScoreHandicapTime, remoteState.StrokeCollision,
            remoteState.CollisionPlayerId, remoteState.CollisionBallId);
        
        return ballRemoteStateEntity;
    }
}
