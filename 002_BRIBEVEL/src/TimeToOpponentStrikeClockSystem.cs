/*
 * For clockable entities, this counts down the time to the opponent's strike by the scaled fixed
 * step. When the value drops below zero, the component is removed and stamina speed is set to the
 * entity's current speed. Clockable entities with locked movement simply lose the component.
 */
using Entitas;

public class TimeToOpponentStrikeClockSystem : IExecuteSystem
{
    GameContext _gameContext;

    IGroup<GameEntity> _group;
    IGroup<GameEntity> _dirtyGroup;

    public TimeToOpponentStrikeClockSystem(GameContext context)
    {
        _gameContext = context;

        _group = context.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clockable,
            GameMatcher.TimeToOpponentStrike,
            GameMatcher.Speed));

        _dirtyGroup = context.GetGroup(GameMatcher.AllOf(
            GameMatcher.Clockable,
            GameMatcher.TimeToOpponentStrike,
            GameMatcher.LockedMovement));
    }

    public void Execute()
    {
        foreach (var e in _group.GetEntities())
        {
            // For example, 0.05 with a 0.02 step becomes 0.03, then 0.01, then -0.01, and is
            // removed on that third step.
            e.timeToOpponentStrike.Value -= _gameContext.timeScale.scaledFixedDeltaTime;

            if (e.timeToOpponentStrike.Value < 0)
            {
                e.RemoveTimeToOpponentStrike();
                e.ReplaceStaminaSpeed(e.speed.Value);
            }
        }

        foreach (var e in _dirtyGroup.GetEntities())
        {
            e.RemoveTimeToOpponentStrike();
        }
    }
}
