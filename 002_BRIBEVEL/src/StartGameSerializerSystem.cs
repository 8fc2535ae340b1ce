/*
 * Sends the start-game message once for each StartGame entity, then clears the flag.
 */
using Entitas;

public class StartGameSerializerSystem : IExecuteSystem {
    private IGroup<GameStateEntity> _startGameGroup;
    private IGameplayMatchServer _server;

    public StartGameSerializerSystem(IGameplayMatchServer server, GameStateContext gameStateContext) {
        _server = server;
        _startGameGroup = gameStateContext.GetGroup(GameStateMatcher.StartGame);
    }

    public void Execute() {
        foreach (GameStateEntity entity in _startGameGroup.GetEntities()) {
            _server.SendStartGame();

            // StartRallyWhenGameStartsSystem matches the same flag, so it sees the entity only if
            // it runs before this line.
            entity.isStartGame = false;
        }
    }
}
