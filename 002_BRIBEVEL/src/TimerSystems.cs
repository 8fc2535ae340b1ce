/*
 * These are wall-clock timers on game entities. TimerSystem subtracts each frame's Time.deltaTime
 * and, at zero or below, marks the entity expired and drops its timer. TimerCleanupSystem runs
 * first in the feature, so the expired flag stays set until the next run. On that run, entities
 * marked DestroyWhenExpired are destroyed and the rest simply lose the flag.
 */
using Entitas;
using UnityEngine;

public class TimerCleanupSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _destroyGroup;
    private readonly IGroup<GameEntity> _group;

    public TimerCleanupSystem(GameContext gameContext)
    {
        _destroyGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Expired,
            GameMatcher.DestroyWhenExpired
            ));
        _group = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Expired).NoneOf(
            GameMatcher.DestroyWhenExpired));
    }

    public void Execute()
    {
        foreach (var e in _destroyGroup.GetEntities())
        {
            e.Destroy();
        }
        foreach (var e in _group.GetEntities())
        {
            e.isExpired = false;
        }
    }
}

public class TimerSystem : IExecuteSystem
{
    private IGroup<GameEntity> _group;

    public TimerSystem(GameContext gameContext)
    {
        _group = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Timer).NoneOf(
            GameMatcher.Expired));
    }

    public void Execute()
    {
        foreach (var e in _group.GetEntities())
        {
            // For example, 0.05 with a deltaTime of 0.016 falls to 0.002 after three frames and
            // expires on the fourth, at -0.014.
            e.timer.Time = e.timer.Time - Time.deltaTime;
            if (e.timer.Time <= 0)
            {
                e.isExpired = true;
                e.RemoveTimer();
            }
        }
    }
}

public class TimerSystems : Feature
{
    public TimerSystems(Contexts contexts) : base("Timer Systems")
    {
        Add(new TimerCleanupSystem(contexts.game));
        Add(new TimerSystem(contexts.game));
    }
}
