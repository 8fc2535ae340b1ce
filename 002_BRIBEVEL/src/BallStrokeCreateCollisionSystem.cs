/*
 * For every ball with a StrokeContact, and every stroking player that has a clock, is clockable
 * and is not Remote, works out the tick on which that stroke reaches contact. On exactly that tick
 * it tags the ball with StrokeCollision and StrokeCollisionHolder, each carrying the player id and
 * the ball id.
 */
using Entitas;

public class BallStrokeCreateCollisionSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<GameEntity> _ballGroup;
    readonly IGroup<GameEntity> _strokingGroup;

    public BallStrokeCreateCollisionSystem(GameContext gameContext)
    {
        _gameContext = gameContext;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.StrokeContact));
        _strokingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Stroking, GameMatcher.Clock, GameMatcher.Clockable).NoneOf(GameMatcher.Remote));
    }

    public void Execute()
    {
        foreach (var ballEntity in _ballGroup.GetEntities())
        {
            var ballComponent = ballEntity.ball;
            foreach (var playerEntity in _strokingGroup.GetEntities())
            {
                var strokingComponent = playerEntity.stroking;
                // The contact tick is the stroke's start tick plus the stroke type's contact
                // duration in ticks. For example, a start tick of 100 and a 12-tick duration give
                // 112.
                int strokeContact = (strokingComponent.StartTick + StrokeDurationCalculator.GetStrokeContactTickDuration(strokingComponent.StrokeType, _gameContext.timeScale.unscaledFixedDeltaTime));
                // Equality is required, so the collision is added only on the single tick that
                // matches.
                if (playerEntity.clock.Tick == strokeContact)
                {
                    ballEntity.AddStrokeCollision(playerEntity.player.Id, ballComponent.Id);
                    ballEntity.AddStrokeCollisionHolder(playerEntity.player.Id, ballComponent.Id);
                }
            }
        }
    }
}
