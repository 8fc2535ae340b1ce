/*
 * For balls without a valid trajectory that are in play or have a stroke contact, finds the owning
 * player's referee message view. It plays that view's out animation on the tick the ball's
 * parametric time passes the first bounce. A server whose ball is an inbounds let is excluded.
 */
using Entitas;

public class RefereeMessageSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameEntity> _invalidBallGroup;

    public RefereeMessageSystem(GameContext gameContext)
    {
        _gameContext = gameContext;

        _invalidBallGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Ball,
                GameMatcher.FlightState,
                GameMatcher.Owner,
                GameMatcher.WarpedParametricTime)
                .AnyOf(
                    GameMatcher.StrokeContact,
                    GameMatcher.InGame)
                .NoneOf(
                    GameMatcher.ValidTrajectory));
    }

    public void Execute()
    {
        foreach (var ballEntity in _invalidBallGroup)
        {
            var ownerComponent = ballEntity.owner;
            var playerEntities = _gameContext.GetEntitiesWithPlayer(ownerComponent.Id);

            foreach (var playerEntity in playerEntities)
            {
                if (playerEntity.hasRefereeMessageViewVisual)
                {
                    var flightState = ballEntity.flightState;
                    var trajectory = flightState.Trajectory();
                    // Estimates the parametric advance for this tick as step times time-scale
                    // factor times trajectory power, for example 0.02 × 1 × 2 = 0.04.
                    float ballDistanceCoveredThisTick = _gameContext.timeScale.unscaledFixedDeltaTime *
                                                        _gameContext.timeScale.Factor *
                                                        flightState.Constants.Power;
                    // This is true only while the first bounce lies in [t - advance, t). With the
                    // bounce at 1.00 and an advance of 0.04, it holds at t = 1.02 but not at 1.06,
                    // so the animation plays once.
                    bool invalidBallInPreviousTick = (ballEntity.warpedParametricTime.ParametricTime - ballDistanceCoveredThisTick <= trajectory.TimeTillNthBounce(1)) &&
                                                     (trajectory.TimeTillNthBounce(1) < ballEntity.warpedParametricTime.ParametricTime);
                    // Exempts a server when the ball is an inbounds let, so no out message plays
                    // for that player.
                    bool playerIsServer = playerEntity.hasServer &&
                                          ballEntity.isLandInbounds &&
                                          ballEntity.flightState.Trajectory().IsLet();
                    if (invalidBallInPreviousTick && !playerIsServer)
                    {
                        playerEntity.refereeMessageViewVisual.refereeMessageView.PlayOutAnimation();
                    }
                }

            }
        }
    }
}
