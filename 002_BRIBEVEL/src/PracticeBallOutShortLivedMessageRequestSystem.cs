/*
 * Raises a timed hint for a practice shot that is not flagged to land in bounds. Execute pairs
 * each running target-hit or strong-stroke practice with each such flying ball and with the
 * inbounds rectangle stored for the ball's owner. On one fixed tick late in the flight it asks
 * GetHint to choose among five localized strings, which are looked up once when the system is
 * built.
 */
using Entitas;
using BRIBEVEL.Modules;
using UnityEngine;

public class PracticeBallOutShortLivedMessageRequestSystem : IExecuteSystem
{
    private readonly string _swipeShorterMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_shorter");
    private readonly string _swipeAimFurtherRightMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_aim_further_right");
    private readonly string _swipeAimFurtgerLeftMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_aim_further_left");
    private readonly string _swipeFartherMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_farther");
    private readonly string _swipeUpwardsMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_upwards");

    private GameContext _gameContext;
    private GameStateContext _gameStateContext;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _scoreOnStrongStrokeGroup;

    public PracticeBallOutShortLivedMessageRequestSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _gameStateContext = gameStateContext;
        _ballGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.Ball,
                GameMatcher.FlightState).NoneOf(
                GameMatcher.LandInbounds)
                );

        _scoreOnStrongStrokeGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeScore)
                .AnyOf(
                GameMatcher.PracticeScoreOnTargetHit,
                GameMatcher.PracticeScoreOnStrongStroke)
                .NoneOf(
                GameMatcher.PracticeEnded
                ));
    }

    public void Execute()
    {
        foreach (var gamePlay in _scoreOnStrongStrokeGroup)
        {
            foreach (var ball in _ballGroup)
            {
                foreach (var gameState in _gameStateContext.GetEntitiesWithInboundsArea(ball.owner.Id))
                {
                    // Both times become whole fixed ticks so they can be compared exactly.
                    // Example: a 0.02 s step and a first bounce at 1.0 s give a target of
                    // round(0.8 / 0.02) = 40, which matches when ParametricTime lies roughly
                    // between 0.79 and 0.81 s.
                    int currentTimeTicks = Mathf.RoundToInt(ball.ball.ParametricTime / _gameContext.timeScale.unscaledFixedDeltaTime);
                    int targetTimeTicks = Mathf.RoundToInt(0.8f  * ball.flightState.Trajectory().TimeTillNthBounce(1) / _gameContext.timeScale.unscaledFixedDeltaTime);

                    // Equality, not greater-or-equal, keeps the request to that one tick of the
                    // flight.
                    if (currentTimeTicks == targetTimeTicks)
                    {
                        var requestEntity = _gameContext.CreateEntity();
                        requestEntity.AddGameplayShortLivedMessageRequest(GetHint(ball, gameState.rect.Value));
                        requestEntity.AddFixedTimer(1);
                    }
                }
            }
        }
    }

    private string GetHint(GameEntity ballEntity, Rect inbounds)
    {
        string message = string.Empty;

        NewTennisBallTrajectory trajectory = ballEntity.flightState.Trajectory();
        Vector2 landPoint = trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1)).To2d();
        Vector2 hitPoint = trajectory.PositionAtTime(0).To2d();
        Vector2 ballVelocityVector = landPoint - hitPoint;
        Vector2 expectedTarget = inbounds.center - hitPoint;

        // Opposite or zero y directions of the shot and the target give the upwards hint. Example:
        // a target y of 10 and a shot y of -3 multiply to -30, which is not above 0.
        if (expectedTarget.y * ballVelocityVector.y > 0)
        {
            // A landing point on the other side of y = 0 from the inbounds centre gives the
            // farther hint.
            if (landPoint.y * inbounds.center.y > 0)
            {
                // A circle round the start point, with the shot length as its radius, is tested
                // against the rectangle. Fewer than two crossings give the shorter hint, exactly
                // two give a sideways hint, and any other count returns an empty message.
                int circleInterceptionCount = GeometryUtil.RectCircleIntersectionCount(hitPoint, ballVelocityVector.magnitude, inbounds);
                bool isReversing = circleInterceptionCount == 2;
                if (circleInterceptionCount < 2)
                {
                    message = _swipeShorterMessage;
                }
                else if (isReversing)
                {
                    // The y component of the cross product of the shot and target vectors shows
                    // which way the target turns from the shot; a positive value picks the right
                    // hint.
                    if (Vector3.Cross(ballVelocityVector.To3d(), expectedTarget.To3d()).y > 0)
                    {
                        message = _swipeAimFurtherRightMessage;
                    }
                    else
                    {
                        message = _swipeAimFurtgerLeftMessage;
                    }
                }
            }
            else
            {
                message = _swipeFartherMessage;
            }
        }
        else
        {
            message = _swipeUpwardsMessage;
        }

        return message;
    }
}
