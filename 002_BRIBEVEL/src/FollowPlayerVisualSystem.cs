/*
 * Each frame, places every follow-player visual at its followed player's position plus an offset
 * whose x and z parts are mirrored by the signs of that player's x and z. The player entity is
 * found through the player-id index and its position is read directly. Only the visual's transform
 * is written; no entity data changes.
 */
using Entitas;
using UnityEngine;

public class FollowPlayerVisualSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _followGroup;

    public FollowPlayerVisualSystem(GameContext gameContext)
    {
        _gameContext = gameContext;
        _followGroup =
            gameContext.GetGroup(GameMatcher.FollowPlayer);
    }

    public void Execute()
    {
        foreach (GameEntity followPlayerEntity in _followGroup)
        {
            FollowPlayerComponent followPlayerComponent =
                followPlayerEntity.followPlayer;
            // The lookup by player id expects exactly one matching entity; SingleEntity rejects
            // zero or several.
            PositionComponent playerPositionComponent =
                _gameContext.GetEntitiesWithPlayer(
                        followPlayerComponent.PlayerId)
                    .SingleEntity()
                    .position;
            Vector3 playerCenterPosition =
                playerPositionComponent.Position;
            // Mathf.Sign returns 1 for zero. Example: player at (2, 0, -5) with Offset (1, 2, 3)
            // gives x = (-1)(-1)(1) = 1, y = 2 and z = (-1)(3) = -3, so the visual lands at (3, 2,
            // -8).
            Vector3 desiredVisualFinalOffset = new Vector3(
                Mathf.Sign(playerCenterPosition.z)
                * Mathf.Sign(-playerCenterPosition.x)
                * followPlayerComponent.Offset.x,
                followPlayerComponent.Offset.y,
                Mathf.Sign(playerCenterPosition.z)
                * followPlayerComponent.Offset.z);
            followPlayerComponent.Visual.gameObject.transform.position =
                playerCenterPosition + desiredVisualFinalOffset;
        }
    }
}
