/*
 * Creates the timeouts that later release a receiving player's locked movement. For each
 * ReceiveBallInput it adds one self-destroying timer per flying, scored ball, and each timer
 * carries ResumeLockedMovement for the input's owner. A ball that still has a StrokeContact gets
 * its contact ticks plus a tolerance. A ball with no contact gets the time to its second bounce.
 * The two ball groups split on StrokeContact, so each ball falls in only one of them.
 */
using Entitas;

public class LockedMovementTimeoutCreateSystem : IExecuteSystem
{
    private GameplayConfig _config;
    private GameContext _gameContext;
    private TimeoutContext _timeoutContext;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _unstrokableBallGroup;
    private IGroup<InputEntity> _receiveBallInputGroup;

    public LockedMovementTimeoutCreateSystem(GameplayConfig config, GameContext gameContext,
        InputContext inputContext, TimeoutContext timeoutContext)
    {
        _config = config;
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState,
            GameMatcher.BallScore, GameMatcher.StrokeContact));
        _unstrokableBallGroup  = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState,
            GameMatcher.BallScore).NoneOf(GameMatcher.StrokeContact));
        _receiveBallInputGroup = inputContext.GetGroup(InputMatcher.ReceiveBallInput);
    }

    public void Execute()
    {
        foreach (var inputEntity in _receiveBallInputGroup)
        {
            foreach (var ballEntity in _ballGroup)
            {
                // The tolerance in seconds becomes ticks and is added to the ball's contact ticks:
                // for example, 40 ticks plus 0.1 / 0.02 = 5 gives a 45-tick timer.
                var timeTillBallArrives = ballEntity.strokeContact.TicksFromInitialPosition +
                    (int)(_config.Parameters.StrokeTimeTolerance / _gameContext.timeScale.unscaledFixedDeltaTime);
                var stolenEntity = _timeoutContext.CreateEntity();
                stolenEntity.AddFixedTimer(timeTillBallArrives);
                // The timeout removes itself once it expires, so no other system has to delete it
                // after the unlock.
                stolenEntity.isDestroyWhenExpired = true;
                stolenEntity.AddResumeLockedMovement(inputEntity.receiveBallInput.OwnerId);
            }

            foreach (var ballEntity in _unstrokableBallGroup)
            {
                // Without a contact point, the timer runs to the second bounce: for example, 1.25
                // s / 0.02 truncates to 62 ticks.
                var timeTillBallArrives = (int) (ballEntity.flightState.Trajectory().TimeTillNthBounce(2) /
                    _gameContext.timeScale.unscaledFixedDeltaTime);
                var stolenEntity = _timeoutContext.CreateEntity();
                stolenEntity.AddFixedTimer(timeTillBallArrives);
                stolenEntity.isDestroyWhenExpired = true;
                stolenEntity.AddResumeLockedMovement(inputEntity.receiveBallInput.OwnerId);
            }
        }
    }
}
