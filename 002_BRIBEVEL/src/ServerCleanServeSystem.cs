using Entitas;

/// <summary>
/// This system transforms a server into a common player. <para />
/// The transformation occurs when a Player reacts to a Ball, meaning that the game has started.
/// </summary>
public class ServerCleanServeSystem : IExecuteSystem{
    /// <summary>
    /// Removes the server role once the server has a pre-stroke input while any ball has a valid
    /// trajectory.
    /// </summary>
    private InputContext _inputContext;
    private IGroup<GameEntity> _serverGroup;
    private IGroup<GameEntity> _validBallGroup;

    public ServerCleanServeSystem(GameContext gameContext, InputContext inputContext) {
        _inputContext = inputContext;
        _serverGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Player, GameMatcher.Server));
        _validBallGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Ball, GameMatcher.ValidTrajectory));
    }

    public void Execute() {
        foreach (var serverEntity in _serverGroup.GetEntities()) {
            // The ball check is not tied to this player; any valid ball counts.
            if (_inputContext.GetEntitiesWithPreStrokeInput(serverEntity.player.Id).Count > 0 &&
                _validBallGroup.count > 0) {
                serverEntity.RemoveServer();
            }
        }
    }
}
