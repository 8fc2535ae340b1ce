/*
 * Starts a practice in two steps. First, a practice with a score but no clock is marked as
 * beginning, a ball machine request with a two-second timer is queued for each ball, and a valid
 * enter event is raised. While beginning, the practice waits until any ball machine request has
 * expired, then gets a clock at tick zero and becomes clockable.
 */
using Entitas;

public class PracticeBeginSystem : IExecuteSystem{
    private TimeoutContext _timeoutContext;
    private IGroup<GameEntity> _notInitializedPractice;
    private IGroup<GameEntity> _ballGroup;
    private GameContext _gameContext;
    private IGroup<TimeoutEntity> _requestTimeoutGroup;
    private IGroup<GameEntity> _frozenPractise;

    public PracticeBeginSystem(GameContext gameContext, TimeoutContext timeoutContext) {
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _notInitializedPractice = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeScore).NoneOf(GameMatcher.Clock, GameMatcher.PracticeBeginning));
        _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
        _requestTimeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.BallMachineRequest, TimeoutMatcher.Expired));
        _frozenPractise = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeBeginning, GameMatcher.PracticeScore).NoneOf(GameMatcher.Clock));
    }

    public void Execute() {
        foreach (var practiceEntity in _notInitializedPractice.GetEntities()) {
            // Setting this flag removes the entity from the not-initialized group, so setup runs
            // only once; GetEntities copies the group for that reason.
            practiceEntity.isPracticeBeginning = true;
            foreach (var ball in _ballGroup) {
                var timeoutEntity = _timeoutContext.CreateEntity();
                timeoutEntity.AddBallMachineRequest(ball.ball.Id);
                // Two seconds in fixed ticks, which is 100 at a 0.02 s step.
                timeoutEntity.AddFixedTimer((int)(2f / _gameContext.timeScale.unscaledFixedDeltaTime));
                timeoutEntity.isDestroyWhenExpired = true;
            }

            var enterEvent = _gameContext.CreateEntity();
            enterEvent.isPracticeEnterEvent = true;
            enterEvent.isPracticeValidEvent = true;
        }

        foreach (var e in _frozenPractise.GetEntities()) {
            foreach (var timeoutEntity in _requestTimeoutGroup) {
                e.isPracticeBeginning = false;
                // AddClock throws if a clock already exists, so only the first expired request in
                // a frame starts the clock.
                e.AddClock(0);
                e.isClockable = true;
                break;
            }
        }
    }
}
