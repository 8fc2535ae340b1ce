/*
 * On each receive-ball input, schedules a ball machine request timer for every scored ball in
 * flight. Balls with a StrokeContact get a timer measured from their contact tick plus a tolerance
 * and are flagged BallMachineStrokeFail. Balls without one get a timer reaching their second
 * bounce. A stroke input in a later tick lets BallMachineStrokeFailCancelSystem destroy these
 * timers before they expire.
 */
using Entitas;

public class BallMachineStrokeFailRequestCreateSystem : IExecuteSystem
{
    private GameplayConfig _config;
    private GameContext _gameContext;
    private TimeoutContext _timeoutContext;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _unstrokableBallGroup;
    private IGroup<InputEntity> _receiveBallInputGroup;

    public BallMachineStrokeFailRequestCreateSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _config = config;
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.BallScore,
            GameMatcher.StrokeContact));

        _unstrokableBallGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.BallScore).NoneOf(GameMatcher.StrokeContact));
        
        _receiveBallInputGroup = inputContext.GetGroup(InputMatcher.ReceiveBallInput);
    }

    public void Execute()
    {
        foreach (var receiveInput in _receiveBallInputGroup)
        {
            foreach (var ballEntity in _ballGroup)
            {
                // Division binds tighter than addition, so this is TicksFromInitialPosition +
                // (int)(StrokeTimeTolerance + 1 / 2 / unscaledFixedDeltaTime); e.g. contact tick
                // 40, tolerance 5 and step 0.02 give 40 + (int)(5 + 25) = 70.
                int timeoutTicks = ballEntity.strokeContact.TicksFromInitialPosition + (int)(_config.Parameters.StrokeTimeTolerance + 1f / 2f / _gameContext.timeScale.unscaledFixedDeltaTime);
                var timeoutEntity = _timeoutContext.CreateEntity();
                timeoutEntity.AddBallMachineRequest(ballEntity.ball.Id);
                timeoutEntity.AddFixedTimer(timeoutTicks);
                timeoutEntity.isDestroyWhenExpired = true;
                // Only this branch sets BallMachineStrokeFail, which marks the timer as coming
                // from a stroked ball rather than an unstroked one.
                timeoutEntity.isBallMachineStrokeFail = true;
            }

            foreach (var ballEntity in _unstrokableBallGroup)
            {
                // Uses unscaledFixedDeltaTime without Power, unlike
                // BallMachineRequestCreateSystem; e.g. 1.5 to the second bounce at step 0.02 gives
                // 75 ticks.
                int timeoutTicks = (int)(ballEntity.flightState.Trajectory().TimeTillNthBounce(2) / _gameContext.timeScale.unscaledFixedDeltaTime);
                var timeoutEntity = _timeoutContext.CreateEntity();
                timeoutEntity.AddBallMachineRequest(ballEntity.ball.Id);
                timeoutEntity.AddFixedTimer(timeoutTicks);
                timeoutEntity.isDestroyWhenExpired = true;
            }
        }
    }
}
