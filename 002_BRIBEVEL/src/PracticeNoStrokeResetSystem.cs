/*
 * Sets every no-stroke streak back to zero on any frame that has at least one stroke input entity.
 */
using Entitas;

/// <summary>
/// Reset no stroke streak if there is input from the user
/// </summary>
public class PracticeNoStrokeResetSystem : IExecuteSystem
{
    private IGroup<InputEntity> _strokeGroup;
    private IGroup<GameEntity> _strokeStreakGroup;

    public PracticeNoStrokeResetSystem(GameContext gameContext, InputContext inputContext)
    {
        _strokeGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
        _strokeStreakGroup = gameContext.GetGroup(GameMatcher.PracticeNoStrokeStreak);
    }

    public void Execute()
    {
        foreach (var strokeEntity in _strokeGroup)
        {
            foreach (var streakEntity in _strokeStreakGroup)
            {
                // Because this system is added after PracticeNoStrokeCountSystem, a frame with
                // both a failed-stroke timeout and a stroke ends with the streak at zero.
                streakEntity.practiceNoStrokeStreak.Streak = 0;
            }
        }
    }
}
