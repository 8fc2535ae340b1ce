/*
 * Each frame sets the bounce flag on every character visual: true only when the entity has
 * ServeIdle and more than two seconds of ticks have passed since it was tagged, false otherwise.
 */
using Entitas;
using UnityEngine;

public class ServeBounceSystem : IExecuteSystem
{
    readonly GameContext _gameContext;
    readonly IGroup<GameEntity> _serverGroup;

    public ServeBounceSystem (GameContext gameContext)
    {
        _gameContext = gameContext;
        _serverGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.Position, GameMatcher.CharacterVisual, GameMatcher.Clock));
    }

    public void Execute ()
    {

        foreach (GameEntity entity in _serverGroup) {

            var serveBounce = false;

            if (entity.hasServeIdle) {
                // With 0.02 seconds per fixed tick the offset is 100 ticks, so bouncing starts at
                // InitialTick + 101.
                serveBounce = entity.clock.Tick > entity.serveIdle.InitialTick + (int)(2.0f / _gameContext.timeScale.unscaledFixedDeltaTime);
            }

            entity.characterVisual.Visual.SetServeBounce (serveBounce);
        }
    }
}
