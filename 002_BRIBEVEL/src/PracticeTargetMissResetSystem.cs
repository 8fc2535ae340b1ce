/*
 * Sets every practice miss streak back to 0 when at least one target hit event exists this tick;
 * extra hit events only repeat the reset.
 */
using Entitas;

public class PracticeTargetMissResetSystem : IExecuteSystem
{
    private IGroup<GameEntity> _targetHitGroup;
    private IGroup<GameEntity> _missStreakGroup;

    public PracticeTargetMissResetSystem(GameContext gameContext)
    {
        _targetHitGroup = gameContext.GetGroup(GameMatcher.TargetHitEvent);
        _missStreakGroup = gameContext.GetGroup(GameMatcher.PracticeTargetMissStreak);
    }

    public void Execute()
    {
        foreach (var startEntity in _targetHitGroup)
        {
            foreach (var missEntity in _missStreakGroup)
            {
                missEntity.practiceTargetMissStreak.Streak = 0;
            }
        }
    }
}
