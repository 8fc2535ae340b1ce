/*
 * Sends point analytics when a Point component is added to a game-state entity. Each event pairs
 * the scoring team with the local player's team and whether the ball landed in bounds. Onboarding
 * matches use the tutorial variant.
 */
using System.Collections.Generic;
using Entitas;

public class PointAnalyticsSystem : ReactiveSystem<GameStateEntity>
{
    private ITennisAnalytics _analytics;
    readonly IGroup<GameEntity> _ballGroup;
    readonly IGroup<GameEntity> _localPlayerGroup;

    public PointAnalyticsSystem(GameContext gameContext, GameStateContext gameStateContext, ITennisAnalytics analytics) : base(gameStateContext)
    {
        _analytics = analytics;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball));
        _localPlayerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Team));
    }

    /// <summary>
    /// Point.Added collects an entity only when Point is newly added, so a point that stays present
    /// is not sent again on later ticks.
    /// </summary>
    protected override ICollector<GameStateEntity> GetTrigger(IContext<GameStateEntity> context) =>
        context.CreateCollector(GameStateMatcher.Point.Added());

    /// <summary>
    /// Checked at execute time, so only the entity flagged as the game state counts.
    /// </summary>
    protected override bool Filter(GameStateEntity entity) => entity.isGameState;

    protected override void Execute(List<GameStateEntity> entities)
    {
        foreach (var gameStateEntity in entities)
        {
            // One event goes out for each ball and local-player pair. If there is no ball, or no
            // local player with a team, the point is not reported.
            foreach (var ballEntity in _ballGroup)
            {
                // log statistics for the game (user clients)
                foreach (var localPlayerEntity in _localPlayerGroup)
                {
                    if(gameStateEntity.isOnboardShortMatch || gameStateEntity.isOnboardFullMatch)
                        _analytics.TutorialPointHappenedEvent(gameStateEntity.point.ScoringTeam, localPlayerEntity.team.Team, ballEntity.isLandInbounds);
                    else
                        _analytics.PointHappenedEvent(gameStateEntity.point.ScoringTeam, localPlayerEntity.team.Team, ballEntity.isLandInbounds);
                }
            }
        }
    }
}
