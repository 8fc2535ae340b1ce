/*
 * Handles ball machine commands that BallMachineSystem has marked Expired. Commands also tagged
 * DestroyWhenExpired are destroyed. The rest have Expired cleared, which puts them back in the
 * group BallMachineSystem picks from.
 */
using Entitas;

public class BallMachineCommandExpiringSystem : IExecuteSystem
{
    private IGroup<GameEntity> _destroyGroup;
    private IGroup<GameEntity> _reusableGroup;

    public BallMachineCommandExpiringSystem(GameContext gameContext)
    {
        _destroyGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.BallMachineCommand, GameMatcher.Expired, GameMatcher.DestroyWhenExpired));
        _reusableGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.BallMachineCommand, GameMatcher.Expired).NoneOf(GameMatcher.DestroyWhenExpired));
    }

    public void Execute()
    {
        // GetEntities() takes a snapshot, so destroying or un-flagging members, which removes them
        // from the group, doesn't disturb the loop.
        foreach (var commandEntity in _destroyGroup.GetEntities())
        {
            commandEntity.Destroy();
        }

        foreach (var commandEntity in _reusableGroup.GetEntities())
        {
            commandEntity.isExpired = false;
        }
    }
}
