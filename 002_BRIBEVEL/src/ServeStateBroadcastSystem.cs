/*
 * On a serve-related state (retry serve, start rally or missed throw), queues resync requests in
 * the remote-state context. Every player and spectator is a recipient of each player's and each
 * ball's state. Each request is its own entity with one recipient and one subject.
 */
using Entitas;

public class ServeStateBroadcastSystem : IExecuteSystem {
    private GameContext _gameContext;
    private RemoteStateContext _remoteContext;
    private IGroup<GameStateEntity> _serveGroup;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameEntity> _spectatorGroup;
    private IGroup<GameEntity> _ballGroup;

    public ServeStateBroadcastSystem(GameContext gameContext, GameStateContext gameStateContext, RemoteStateContext remoteContext) {
        _gameContext = gameContext;
        _remoteContext = remoteContext;
        _serveGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState).AnyOf(GameStateMatcher.RetryServe, GameStateMatcher.StartRally, GameStateMatcher.ThrowMissed));
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _spectatorGroup = gameContext.GetGroup(GameMatcher.Spectator);
        _ballGroup = gameContext.GetGroup(GameMatcher.Ball);
    }

    public void Execute() {
        // Groups are iterated directly, because the new entities go into another context and
        // cannot change these groups.
        foreach (GameStateEntity gameState in _serveGroup) {
            // Players receive their own state as well. With 2 players, 1 ball and 3 spectators,
            // (2+3)×(2+1) = 15 requests are created per matching state entity.
            foreach (GameEntity player in _playerGroup) {
                foreach (GameEntity resyncPlayer in _playerGroup) {
                    RemoteStateEntity playerResyncEntity = _remoteContext.CreateEntity();
                    playerResyncEntity.AddResyncRecipient(player.player.Id);
                    playerResyncEntity.AddResyncPlayer(resyncPlayer.player.Id);
                }
                foreach (GameEntity resyncBall in _ballGroup) {
                    RemoteStateEntity ballResyncEntity = _remoteContext.CreateEntity();
                    ballResyncEntity.AddResyncRecipient(player.player.Id);
                    ballResyncEntity.AddResyncBall(resyncBall.ball.Id);
                }
            }
            foreach (GameEntity spectator in _spectatorGroup) {
                foreach (GameEntity player in _playerGroup) {
                    RemoteStateEntity playerResyncEntity = _remoteContext.CreateEntity();
                    playerResyncEntity.AddResyncRecipient(spectator.spectator.Id);
                    playerResyncEntity.AddResyncPlayer(player.player.Id);
                }
                foreach (GameEntity ball in _ballGroup) {
                    RemoteStateEntity ballResyncEntity = _remoteContext.CreateEntity();
                    ballResyncEntity.AddResyncRecipient(spectator.spectator.Id);
                    ballResyncEntity.AddResyncBall(ball.ball.Id);
                }
            }
        }
    }
}
