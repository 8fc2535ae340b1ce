/*
 * Each frame, checks every stroke collision against every player that still holds the Server
 * component. When the player in a collision is a server and the collided ball is on a valid
 * trajectory, Server is removed from the server entity being visited, which need not be the player
 * in the collision.
 */
using Entitas;
using UnityEngine;

/// <summary>
/// This system transforms a server into a common player. <para />
/// The transformation occurs when a Player reacts to a Ball, meaning that the game has started.
/// </summary>
public class CleanServeSystem : IExecuteSystem{
    private GameContext _gameContext;
    private InputContext _inputContext;

    private IGroup<GameEntity> _serverGroup;
    private IGroup<GameEntity> _validBallGroup;
    private IGroup<GameEntity> _collisionGroup;

    public CleanServeSystem(GameContext gameContext, InputContext inputContext) {
        _gameContext = gameContext;
        _inputContext = inputContext;
        _serverGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Player, GameMatcher.Server));
        _collisionGroup = gameContext.GetGroup(GameMatcher.StrokeCollision);
        _validBallGroup = gameContext.GetGroup(GameMatcher
            .AllOf(GameMatcher.Ball, GameMatcher.ValidTrajectory));
    }

    public void Execute() {
        // GetEntities takes a copy, since RemoveServer drops the entity from the server group
        // while it is being looped over.
        foreach (var serverEntity in _serverGroup.GetEntities()) {
            foreach (var collisionEntity in _collisionGroup) {
                // The player and ball named by the collision are looked up by ID, and the lookup
                // assumes one entity per ID.
                var playerWhoReactToBallEntity = _gameContext.GetEntitiesWithPlayer(collisionEntity.strokeCollision.PlayerId).SingleEntity();
                var ballCollided = _gameContext.GetEntitiesWithBall(collisionEntity.strokeCollision.BallId).SingleEntity();
                if (playerWhoReactToBallEntity.hasServer && ballCollided.isValidTrajectory) {
                    serverEntity.RemoveServer();
                }
            }
        }
    }
}
