/*
 * Applies authoritative game-state snapshots from the gameplay client to the local game-state
 * entities. The OnGameStateChange callback stores each snapshot as a GameStateRemoteState entity.
 * Each Execute takes the one with the lowest SimulationTick, overwrites every entity that has both
 * GameState and Score with it, and marks it processed. Unlike the ball system, nothing is
 * compared, so the server state always wins. Most flags map to a component that is replaced when
 * the flag is set and removed when it is clear.
 */
using Entitas;

public class GameStateClientSystem : IExecuteSystem
{
    private IGameplayClient _client;
    private readonly RemoteStateContext _remoteContext;
    private readonly IGroup<RemoteStateEntity> _remoteGameStateGroup;
    private readonly IGroup<GameStateEntity> _gameStateGroup;

    public GameStateClientSystem(IGameplayClient client, GameStateContext gameStateContext,
        RemoteStateContext remoteContext)
    {
        _client = client;
        _remoteContext = remoteContext;
        _remoteGameStateGroup = remoteContext.GetGroup(RemoteStateMatcher.GameStateRemoteState);
        _gameStateGroup =
            gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState, GameStateMatcher.Score));
        _client.OnGameStateChange(CreateGameState);
    }

    ~GameStateClientSystem()
    {
        _client.ResetHandlers();
    }

    public void Execute()
    {
        // Selects the lowest-tick snapshot so snapshots are applied in tick order; a null result
        // skips the frame.
        RemoteStateEntity minRemoteEntity =
            _remoteGameStateGroup.GetEntities().Min(entity => entity.gameStateRemoteState.SimulationTick);
        if (minRemoteEntity == null) return;
        // Every matching entity gets the same snapshot; when none match, the snapshot is still
        // marked processed.
        foreach (GameStateEntity gameStateEntity in _gameStateGroup)
        {
            Logger.Log("OverwriteGameState");
            OverwriteGameState(gameStateEntity, minRemoteEntity.gameStateRemoteState);
        }
        
        minRemoteEntity.isProcessed = true;
    }

    private void OverwriteGameState(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        // Sets the clock first, then syncs serve, fixed timer, per-frame flags, one-frame events
        // and score, each step touching its own components.
        gameStateEntity.clock.Tick = remote.SimulationTick;
        SyncServeComponent(gameStateEntity, remote);
        SyncFixedTimerComponent(gameStateEntity, remote);
        SyncFramePersistenComponents(gameStateEntity, remote);
        SyncOneFrameComponents(gameStateEntity, remote);
        SyncPersistentComponents(gameStateEntity, remote);
    }

    private void SyncFramePersistenComponents(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        SyncPointComponent(gameStateEntity, remote);

        gameStateEntity.isFault = remote.Fault;
        // Let shows as a plain flag only when no retry serve follows; with RetryServe set, the let
        // value travels in the RetryServe component instead. Example: Let true and RetryServe true
        // give isLet false and RetryServe(tries, true).
        gameStateEntity.isLet = remote.Let && !remote.RetryServe;
        gameStateEntity.isOfficialReview = remote.OfficialReview;
        gameStateEntity.isIntermission = remote.Intermission;
        gameStateEntity.isCleared = remote.Cleared;
        // The rally counter is replaced on every snapshot; it has no presence flag.
        gameStateEntity.ReplaceRallyCounter(remote.Rally);
    }

    private void SyncOneFrameComponents(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        SyncStartRallyComponent(gameStateEntity, remote);
        SyncRetryServeComponent(gameStateEntity, remote);
    }

    private void SyncPersistentComponents(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        SyncScoreComponent(gameStateEntity, remote);
    }

    /// <summary>
    /// Each Sync helper follows the same pattern: Replace adds or overwrites the component when the
    /// flag is set; otherwise the has-check keeps Remove from running on a component the entity
    /// lacks.
    /// </summary>
    private void SyncServeComponent(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        if (remote.Serve)
        {
            gameStateEntity.ReplaceServe(remote.ServeServerId, remote.ServeDuration);
        }
        else
        {
            if (gameStateEntity.hasServe)
            {
                gameStateEntity.RemoveServe();
            }
        }
    }

    private void SyncFixedTimerComponent(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        if (remote.FixedTimer)
        {
            gameStateEntity.ReplaceFixedTimer(remote.TimerTicks);
        }
        else
        {
            if (gameStateEntity.hasFixedTimer)
            {
                gameStateEntity.RemoveFixedTimer();
            }
        }
    }

    private void SyncPointComponent(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        if (remote.Point)
        {
            gameStateEntity.ReplacePoint(remote.ScoringTeam);
        }
        else
        {
            if (gameStateEntity.hasPoint)
            {
                gameStateEntity.RemovePoint();
            }
        }
    }

    private void SyncStartRallyComponent(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        if (remote.StartRally)
        {
            gameStateEntity.ReplaceStartRally(remote.ServerId);
        }
        else
        {
            if (gameStateEntity.hasStartRally)
            {
                gameStateEntity.RemoveStartRally();
            }
        }
    }

    private void SyncRetryServeComponent(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        if (remote.RetryServe)
        {
            // Carries remote.Let, the let value that was kept out of isLet above.
            gameStateEntity.ReplaceRetryServe(remote.ServingTimesTried, remote.Let);
        }
        else
        {
            if (gameStateEntity.hasRetryServe)
            {
                gameStateEntity.RemoveRetryServe();
            }
        }
    }

    private void SyncScoreComponent(GameStateEntity gameStateEntity, GameStateRemoteStateComponent remote)
    {
        // Scores are written in place into the existing Score component; the group ensures every
        // processed entity has one.
        gameStateEntity.score.ScoreTeamA = remote.ScoreTeamA;
        gameStateEntity.score.ScoreTeamB = remote.ScoreTeamB;
    }

    private void CreateGameState(GameStateRemoteStateComponent remoteState)
    {
        // Snapshot callback: copies the fields into a new remote-state entity, which Execute
        // applies later.
        _remoteContext.CreateEntity().AddGameStateRemoteState(remoteState.SimulationTick,
            remoteState.Serve, remoteState.ServeServerId, remoteState.ServeDuration, remoteState.Point,
            remoteState.ScoringTeam, remoteState.Fault, remoteState.Let, remoteState.OfficialReview,
            remoteState.Intermission, remoteState.Cleared, remoteState.GameEnded, remoteState.WinnerTeam,
            remoteState.Rally, remoteState.RetryServe, remoteState.StartRally, remoteState.ServerId,
            remoteState.ServingTimesTried, remoteState.ScoreTeamA, remoteState.ScoreTeamB, remoteState.FixedTimer,
            remoteState.TimerTicks);
    }
}
