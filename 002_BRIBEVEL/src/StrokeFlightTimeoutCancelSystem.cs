/*
 * Cancels flight timeouts on an approved pre-stroke input. When one is present and at least one
 * in-game ball is in flight, every flight timeout entity is destroyed, regardless of which ball it
 * tracks.
 */
using Entitas;

public class StrokeFlightTimeoutCancelSystem : IExecuteSystem {
    private IGroup<InputEntity> _strokeInputGroup;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<TimeoutEntity> _timeoutGroup;

    public StrokeFlightTimeoutCancelSystem(GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext) {
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.PreStrokeInput, InputMatcher.Approved));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.InGame));
        _timeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.FlightTimeout);
    }

    public void Execute() {
        foreach (InputEntity receiveBallInput in _strokeInputGroup) {
            foreach (GameEntity ball in _ballGroup) {
                // The array from GetEntities is iterated, so destroying entities does not alter
                // the collection being enumerated.
                foreach (TimeoutEntity timeoutEntity in _timeoutGroup.GetEntities()) {
                    timeoutEntity.Destroy();
                }
            }
        }
    }
}
