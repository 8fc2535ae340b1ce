/// <summary>
/// Bundles the stroke, point and tap-to-move analytics systems into one feature; all three get the
/// same analytics sink and run in the order they are added.
/// </summary>
public class AnalyticsSystems : Feature
{
    public AnalyticsSystems(Contexts contexts, ITennisAnalytics analytics, GameplayParameters gameplayParameters) : base("Analytics Systems")
    {
        Add(new HitBallAnalyticsSystem(contexts.game, contexts.gameState, contexts.input, analytics, gameplayParameters));
        Add(new PointAnalyticsSystem(contexts.game, contexts.gameState, analytics));
        Add(new MovementAnalyticsSystem(contexts.game, contexts.input, analytics));
    }
}
