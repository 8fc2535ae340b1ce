/*
 * When any expired ball machine request timer exists this tick, removes StrokeContact from every
 * player that has one. The outer loop only tests for existence: with several expired requests the
 * inner loop runs again but finds no players left to change.
 */
using Entitas;

public class BallMachinePlayerStrokeFailSystem : IExecuteSystem
{
    IGroup<GameEntity> _playerGroup;
    private IGroup<TimeoutEntity> _requestTimeoutGroup;

    public BallMachinePlayerStrokeFailSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        _requestTimeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.BallMachineRequest,
            TimeoutMatcher.Expired
        ));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.StrokeContact));
    }

    public void Execute()
    {
        foreach (var _ in _requestTimeoutGroup)
        {
            foreach (var playerEntity in _playerGroup.GetEntities())
            {
                playerEntity.RemoveStrokeContact();
            }
        }
    }
}
