/*
 * Counts down FixedTimer by one tick per execution on every unexpired entity in the game, game
 * state and timeout contexts. At zero or below, the entity is marked Expired and loses its
 * FixedTimer, which is the signal the cleanup and outcome systems use.
 */
using UnityEngine;
using Entitas;

public class FixedTimerSystem : IExecuteSystem
{
    private IGroup<GameEntity> _gameTimerGroup;
    private IGroup<GameStateEntity> _gameStateTimerGroup;
    private IGroup<TimeoutEntity> _timeoutTimerGroup;

    public FixedTimerSystem(GameContext gameContext, GameStateContext gameStateContext, TimeoutContext timeoutContext)
    {
        _gameTimerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.FixedTimer).NoneOf(GameMatcher.Expired));
        _gameStateTimerGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.FixedTimer).NoneOf(GameStateMatcher.Expired));
        _timeoutTimerGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.FixedTimer).NoneOf(TimeoutMatcher.Expired));

    }

    public void Execute()
    {
        foreach (var timerGameEntity in _gameTimerGroup.GetEntities())
        {
            var timer = timerGameEntity.fixedTimer;
            // Ticks is changed in place on the component, so only the Expired flag and the removal
            // raise group changes. A timer set to 3 reads 2, 1, then 0 and expires on its third
            // execution, and a timer set to 0 expires on its first.
            timer.Ticks--;
            if (timer.Ticks <= 0)
            {
                timerGameEntity.isExpired = true;
                timerGameEntity.RemoveFixedTimer();
            }
        }

        foreach (var timerGameStateEntity in _gameStateTimerGroup.GetEntities())
        {
            var timer = timerGameStateEntity.fixedTimer;
            timer.Ticks--;
            if (timer.Ticks <= 0)
            {
                timerGameStateEntity.isExpired = true;
                timerGameStateEntity.RemoveFixedTimer();
            }
        }

        foreach (var timerTimeoutEntity in _timeoutTimerGroup.GetEntities())
        {
            var timer = timerTimeoutEntity.fixedTimer;
            timer.Ticks--;
            if (timer.Ticks <= 0)
            {
                timerTimeoutEntity.isExpired = true;
                timerTimeoutEntity.RemoveFixedTimer();
            }
        }
    }

}
