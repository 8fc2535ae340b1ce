/*
 * Each frame, moves every visible serve-area visual to the center of the serve inbounds rectangle
 * that the rules give for the current score and the team of a server entity that is not yet
 * serving. Nothing moves while the game state carries a fault or point, or when no such server or
 * rules entity exists.
 */
using Entitas;

public class ServeAreaPositionSystem : IExecuteSystem
{
    readonly IGroup<GameEntity> _serveAreaVisibleGroup;
    readonly IGroup<GameEntity> _localPlayerServerGroup;
    readonly IGroup<GameStateEntity> _rulesGroup;
    public ServeAreaPositionSystem (GameContext gameContext, GameStateContext gameStateContext)
    {
        _localPlayerServerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Server,GameMatcher.Team).NoneOf(GameMatcher.Serving));
        _serveAreaVisibleGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.ServeAreaVisual, GameMatcher.RootTransform, GameMatcher.Visible));
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules, GameStateMatcher.Score).NoneOf(GameStateMatcher.Fault, GameStateMatcher.Point));
    }

    public void Execute ()
    {
        foreach (GameEntity gameEntity in _serveAreaVisibleGroup)
        {
            foreach (GameEntity localPlayerEntity in _localPlayerServerGroup)
            {
                foreach (var ruleEntity in _rulesGroup)
                {
                    // The rectangle depends on both teams' scores and the server's team, and To3d
                    // lifts its 2D center into 3D; with several servers or rules entities, the
                    // last one iterated sets the final position.
                    var serveInboundsRect = ruleEntity.rules.Rules.GetServeInboundsRect(ruleEntity.score.ScoreTeamA, 
                        ruleEntity.score.ScoreTeamB, localPlayerEntity.team.Team);
                    gameEntity.rootTransform.Transform.position = serveInboundsRect.center.To3d();
                }
            }
        }
    }
}
