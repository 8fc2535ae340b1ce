/*
 * Answers game-state resync requests, which are entities flagged ResyncGameState that also carry a
 * ResyncRecipient. Each request snapshots every game-state entity into a new remote-state entity
 * for that recipient. Unlike the player and ball systems, it resolves nothing by id and walks the
 * whole GameState group instead.
 */
using System.Collections.Generic;
using Entitas;

public class ResyncGameStateSystem : ReactiveSystem<RemoteStateEntity>
{
    private readonly GameStateContext _gameStateContext;
    private readonly RemoteStateContext _remoteContext;
    private readonly IGroup<GameStateEntity> _gameStateGroup;
    
    public ResyncGameStateSystem(GameStateContext gameStateContext,
        RemoteStateContext remoteContext)
        : base(remoteContext)
    {
        _gameStateContext = gameStateContext;
        _remoteContext = remoteContext;
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.GameState);
    }

    protected override ICollector<RemoteStateEntity> GetTrigger(IContext<RemoteStateEntity> context)
    {
        return context.CreateCollector(RemoteStateMatcher
            .AllOf(RemoteStateMatcher.ResyncGameState, 
                RemoteStateMatcher.ResyncRecipient)
            .Added());
    }

    protected override bool Filter(RemoteStateEntity entity)
    {
        // ResyncGameState is a flag component, tested with the is property rather than has.
        return entity.isResyncGameState && entity.hasResyncRecipient;
    }

    protected override void Execute(List<RemoteStateEntity> entities)
    {
        foreach (var resyncGameState in entities)
        {
            // With no game-state entity, a request yields no snapshot; with several, the recipient
            // gets one snapshot for each.
            foreach (var gameStateEntity in _gameStateGroup)
            {
                var gameStateRemoteState = 
                    RemoteStateUtil.CreateGameStateRemoteState(gameStateEntity);

                // The snapshot carries a ResyncRecipient but not the ResyncGameState flag, so it
                // does not retrigger this system.
                CreateGameStateRemoteState(gameStateRemoteState)
                    .AddResyncRecipient(resyncGameState.resyncRecipient.RecipientId);    
            }
        }
    }

    private RemoteStateEntity CreateGameStateRemoteState(GameStateRemoteStateComponent remoteState)
    {
        // This is a positional copy of every field, so the argument order must follow
        // AddGameStateRemoteState's parameters.
        var gameStateRemoteStateEntity = _remoteContext.CreateEntity();

        gameStateRemoteStateEntity.AddGameStateRemoteState(
            remoteState.SimulationTick, remoteState.Serve, remoteState.ServeServerId,
            remoteState.ServeDuration, remoteState.Point, 
            remoteState.ScoringTeam, remoteState.Fault, remoteState.Let, remoteState.OfficialReview, 
            remoteState.Intermission, remoteState.Cleared, remoteState.GameEnded, 
            remoteState.WinnerTeam, remoteState.Rally, remoteState.RetryServe, remoteState.StartRally, 
            remoteState.ServerId, remoteState.ServingTimesTried, remoteState.ScoreTeamA, 
            remoteState.ScoreTeamB, remoteState.FixedTimer, remoteState.TimerTicks);
        
        return gameStateRemoteStateEntity;
    }
}
