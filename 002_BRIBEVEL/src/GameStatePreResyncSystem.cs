/*
 * Queues a game state resync for each approved pre-resync input. Every execution creates one
 * remote state entity per input in the group, flagged ResyncGameState and addressed to the input's
 * owner.
 */
using Entitas;

public class GameStatePreResyncSystem : IExecuteSystem
{
    private readonly RemoteStateContext _remoteContext;
    private readonly IGroup<InputEntity> _preResyncGroup;

    public GameStatePreResyncSystem(InputContext inputContext, RemoteStateContext remoteContext)
    {
        _remoteContext = remoteContext;
        _preResyncGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Approved, InputMatcher.PreResyncInput));
    }

    public void Execute()
    {
        foreach (var input in _preResyncGroup)
        {
            var entity = _remoteContext.CreateEntity();
            entity.isResyncGameState = true;
            entity.AddResyncRecipient(input.preResyncInput.OwnerId);
        }
    }
}
