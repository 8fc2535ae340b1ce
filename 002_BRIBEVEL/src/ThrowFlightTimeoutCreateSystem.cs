/*
 * After an approved pre-throw input, creates a short, strokable flight timeout for each ball with
 * stroke contact. It lasts the latency tolerance plus the stroke time tolerance and is destroyed
 * when it expires.
 */
using Entitas;

public class ThrowFlightTimeoutCreateSystem : IExecuteSystem
{
    readonly GameplayConfig _config;
    readonly GameContext _gameContext;
    readonly TimeoutContext _timeoutContext;
    readonly IGroup<InputEntity> _throwInputGroup;
    readonly IGroup<GameEntity> _ballGroup;
    readonly IGroup<TimeoutEntity> _timeoutGroup;

    public ThrowFlightTimeoutCreateSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _config = config;
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _throwInputGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.PreThrowInput, InputMatcher.Approved));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.StrokeContact));
        _timeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.FlightTimeout);
    }

    public void Execute()
    {
        foreach(InputEntity inputEntity in _throwInputGroup)
        {
            foreach (GameEntity ballEntity in _ballGroup) {
                // For example, 0.1 s of latency plus 0.3 s of stroke tolerance at a 0.02 s
                // unscaled fixed step gives 20 ticks; the cast truncates.
                int flightTimeoutDuration = (int) ((_config.Parameters.LatencyTolerance + _config.Parameters.StrokeTimeTolerance) / _gameContext.timeScale.unscaledFixedDeltaTime);

                TimeoutEntity timeoutEntity = _timeoutContext.CreateEntity();
                timeoutEntity.AddFlightTimeout(ballEntity.ball.Id, flightTimeoutDuration);
                timeoutEntity.AddFixedTimer(flightTimeoutDuration);
                // Strokable makes the entity eligible for StrokeTimeoutSystem, whose group also
                // requires Expired and StrokeContact, neither of which is set here.
                timeoutEntity.isStrokable = true;
                timeoutEntity.isDestroyWhenExpired = true;
            }
        }
    }
}
