/*
 * For every target miss event present this tick, adds 1 to each practice miss streak; e.g. two
 * miss events in one tick raise a streak from 3 to 5.
 */
using Entitas;
using UnityEngine;

public class PracticeTargetMissCountSystem : IExecuteSystem
{
    private IGroup<GameEntity> _targetMissGroup;
    private IGroup<GameEntity> _missStreakGroup;

    public PracticeTargetMissCountSystem(GameContext gameContext)
    {
        _targetMissGroup = gameContext.GetGroup(GameMatcher.TargetMissEvent);
        _missStreakGroup = gameContext.GetGroup(GameMatcher.PracticeTargetMissStreak);
    }

    public void Execute()
    {
        foreach (var targetEntity in _targetMissGroup)
        {
            foreach (var missEntity in _missStreakGroup)
            {
                missEntity.practiceTargetMissStreak.Streak += 1;
            }
        }
    }
}
