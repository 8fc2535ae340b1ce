/*
 * Reacts to newly added TeleportCamera entities. It copies their LookAt, Follow and mode onto
 * every gameplay camera at once, bypassing the easing in the regular camera system, and marks each
 * request for late destruction.
 */
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using UnityEngine;

public class TeleportCameraSystem : ReactiveSystem<GameEntity>
{
    private readonly IGroup<GameEntity> _cameraGroup;

    public TeleportCameraSystem(GameContext gameContext) : base(gameContext)
    {
        _cameraGroup = gameContext.GetGroup(GameMatcher.GameplayCamera);
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.TeleportCamera.Added());
    }

    /// <summary>
    /// Filters out entities whose TeleportCamera was removed after being collected.
    /// </summary>
    protected override bool Filter(GameEntity entity)
    {
        return entity.hasTeleportCamera;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // Copies the list to an array before iterating it.
        foreach (var teleportEntity in entities.ToArray())
        {
            foreach (var cameraEntity in _cameraGroup)
            {
                cameraEntity.gameplayCamera.LookAt = teleportEntity.teleportCamera.LookAt;
                cameraEntity.gameplayCamera.Follow = teleportEntity.teleportCamera.Follow;
                cameraEntity.gameplayCamera.Mode = teleportEntity.teleportCamera.Mode;
                // Set inside the camera loop, so with no gameplay camera the request is left
                // unflagged.
                teleportEntity.isLateDestroy = true;
            }
        }
    }
}
