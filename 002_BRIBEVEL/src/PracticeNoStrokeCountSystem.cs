using Entitas;

/// <summary>
/// Increments stroke failed streak count if there is no input on time
/// It uses the ball machine to decide that stroke needs to be fired
/// If there is indeed a stroke it does not increment the streak
/// </summary>
public class PracticeNoStrokeCountSystem : IExecuteSystem
{
    private IGroup<TimeoutEntity> _strokeFailedGroup;
    private IGroup<GameEntity> _strokeStreakGroup;

    public PracticeNoStrokeCountSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        _strokeFailedGroup = timeoutContext.GetGroup(
            TimeoutMatcher.AllOf(
                TimeoutMatcher.BallMachineRequest,
                TimeoutMatcher.BallMachineStrokeFail,
                TimeoutMatcher.Expired
                ));
        _strokeStreakGroup = gameContext.GetGroup(GameMatcher.PracticeNoStrokeStreak);
    }

    public void Execute()
    {
        // Every expired failed request adds one to every streak. Two such requests expiring in the
        // same frame add two.
        foreach (var strokeFailedEntity in _strokeFailedGroup)
        {
            foreach (var streakEntity in _strokeStreakGroup)
            {
                streakEntity.practiceNoStrokeStreak.Streak++;
            }
        }
    }
}
