/*
 * Keeps the time-trial practice view in step with game state. Each tick it re-enables the exit
 * button once any ball machine request timer has expired, shows zero time for ended practices, and
 * shows score and remaining time for running ones. The constructor also subscribes to the view's
 * exit button, turning a press into a practice exit event that carries elapsed time and score.
 */
using Entitas;

public class PracticeTimeTrialViewSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameEntity> _viewGroup;
    private IGroup<GameEntity> _endedPracticeGroup;
    private IGroup<GameEntity> _runningPracticeGroup;
    private IGroup<TimeoutEntity> _requestTimeoutGroup;

    public PracticeTimeTrialViewSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        // Subscribes only the views that exist when the system is constructed; a view entity
        // created later gets no callback from here.
        RegisterExitCallback(gameContext);

        _gameContext = gameContext;
        _viewGroup = gameContext.GetGroup(GameMatcher.PracticeTimeTrialView);

        _endedPracticeGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeEnded,
                GameMatcher.PracticeTimeTrialView,
                GameMatcher.PracticeScore
            )
        );

        _runningPracticeGroup = gameContext.GetGroup(
            GameMatcher
            .AllOf(
                GameMatcher.Clock,
                GameMatcher.PracticeTimeTrialView,
                GameMatcher.PracticeScore,
                GameMatcher.TimerDuration
            ).NoneOf(
                GameMatcher.PracticeEnded
            )
        );

        _requestTimeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.BallMachineRequest,
            TimeoutMatcher.Expired
        ));
    }

    public void Execute()
    {
        // Any expired request enables the button; the outer loop only tests that one exists.
        foreach (var _ in _requestTimeoutGroup)
        {
            foreach (var timeTrialEntity in _viewGroup)
            {
                timeTrialEntity.practiceTimeTrialView.View.SetExitButtonEnabled(true);
            }
        }

        foreach (var timeTrialEntity in _endedPracticeGroup)
        {
            timeTrialEntity.practiceTimeTrialView.View.SetupTime(0);
        }

        foreach (var practiceEntity in _runningPracticeGroup)
        {            
            var clock = practiceEntity.clock;
            var duration = practiceEntity.timerDuration;
            var view = practiceEntity.practiceTimeTrialView;
            var score = practiceEntity.practiceScore;
            view.View.SetupScore(score.Score);
            // Remaining seconds = (duration ticks − elapsed ticks) × unscaled step, so the time
            // scale doesn't affect it; e.g. (3000 − 1200) × 0.02 = 36.
            view.View.SetupTime((duration.Ticks - clock.Tick) * _gameContext.timeScale.unscaledFixedDeltaTime);
        }
    }

    void RegisterExitCallback(GameContext gameContext)
    {
        IGroup<GameEntity> viewGroup = gameContext.GetGroup(GameMatcher.PracticeTimeTrialView);
        foreach (var entity in viewGroup)
        {
            entity.practiceTimeTrialView.View.OnExitCallback += OnPressedExit;
        }
    }

    /// <summary>
    /// Runs from the view's callback, outside Execute, and emits one exit event per running
    /// practice, so a press after the practice has ended creates none.
    /// </summary>
    void OnPressedExit() 
    {
        foreach (var practiceEntity in _runningPracticeGroup)
        {
            // Elapsed seconds from the clock tick; the (long) cast below drops the fraction, e.g.
            // 1234 × 0.02 = 24.68 becomes 24.
            var timeSinceStart = practiceEntity.clock.Tick * _gameContext.timeScale.unscaledFixedDeltaTime;
            var replayEntity = _gameContext.CreateEntity();
            replayEntity.AddPracticeExitEvent(
                (long)timeSinceStart,
                practiceEntity.practiceScore.Score,
                practiceEntity.practiceScore.BallsIn,
                practiceEntity.practiceScore.BallsOut,
                "PressedExit"
            );
            replayEntity.isPracticeValidEvent = true;
        }
    }
}
