/*
 * Shows or hides the serve-area visuals each frame. Showing happens while the local player is the
 * server, is not yet serving, and a serve countdown is running. Hidden areas are then made visible
 * if more than four seconds of ticks remain, the match is an onboarding full match, or the
 * server's TimesTried is above zero. The hide steps run afterwards in the same frame, whenever the
 * local player is not the server or the game state records a point or fault, so they override a
 * show from earlier in that frame.
 */
using Entitas;

public class ServeAreaVisibilitySystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<GameEntity> _serveAreaNotVisibleGroup;
    readonly IGroup<GameEntity> _serveAreaVisibleGroup;
    readonly IGroup<GameEntity> _localPlayerServerGroup;
    readonly IGroup<GameEntity> _localPlayerNonServerGroup;
    readonly IGroup<GameStateEntity> _serveCountdownGroup;
    readonly IGroup<GameStateEntity> _finishRallyGroup;

    public ServeAreaVisibilitySystem (GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _localPlayerServerGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.LocalPlayer, GameMatcher.Server)
            .NoneOf(GameMatcher.Serving));
        _serveAreaNotVisibleGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.ServeAreaVisual, GameMatcher.Visibility).NoneOf(GameMatcher.Visible));         
        _localPlayerNonServerGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.LocalPlayer).NoneOf(GameMatcher.Server)); 
        _serveAreaVisibleGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.ServeAreaVisual, GameMatcher.Visibility, GameMatcher.Visible));
        _serveCountdownGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Serve, GameStateMatcher.FixedTimer));
        _finishRallyGroup = gameStateContext.GetGroup (
            GameStateMatcher.AllOf (GameStateMatcher.Score).AnyOf (GameStateMatcher.Point, GameStateMatcher.Fault));
    }

    public void Execute ()
    {
        foreach (GameEntity localPlayerEntity in _localPlayerServerGroup)
        {
            foreach (var gameStateEntity in _serveCountdownGroup)
            {
                // Remaining ticks are compared with the tick count of four seconds; with an
                // unscaled fixed step of 0.02 that count is 200, so this condition holds only
                // while more than 200 ticks are left.
                var timeInAdvance = (gameStateEntity.serve.TicksDuration - gameStateEntity.fixedTimer.Ticks)
                                 
                                    > 4.0f / _gameContext.timeScale.unscaledFixedDeltaTime;
                var isOnboardFullMatch = gameStateEntity.isOnboardFullMatch;
                var isFirstServeOnMatch = localPlayerEntity.server.TimesTried > 0;
                if (timeInAdvance
                    || isOnboardFullMatch
                    || isFirstServeOnMatch)
                {
                    // Both the Visibility value and the Visible flag are set, so each entity
                    // leaves the not-visible group; GetEntities gives an array snapshot, which
                    // keeps the loop stable while the group changes.
                    foreach (GameEntity notVisibleGameEntity in _serveAreaNotVisibleGroup.GetEntities ())
                    {
                        notVisibleGameEntity.visibility.Visible = true;
                        notVisibleGameEntity.isVisible = true;
                    }
                }
            }
        }

        foreach (GameEntity localPlayerEntity in _localPlayerNonServerGroup)
        {
            HideServeAreas ();
        }
        
        foreach (var finishRallyEntity in _finishRallyGroup)
        {
            HideServeAreas();
        }
    }

    /// <summary>
    /// Clears both the Visibility value and the Visible flag, moving each entity back into the
    /// not-visible group; it iterates a snapshot for the same reason as the show loop.
    /// </summary>
    void HideServeAreas()
    {
        foreach (GameEntity entity in _serveAreaVisibleGroup.GetEntities ())
        {
            entity.visibility.Visible = false;
            entity.isVisible = false;
        }
    }
}
