/*
 * Reacts to TeleportVisual being added: it moves the character visual's transform straight to the
 * stored position and removes the component, so each request applies once.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;

public class TeleportPlayerSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext _gameContext;

    public TeleportPlayerSystem(GameContext gameContext) : base((IContext<GameEntity>) gameContext)
    {
        _gameContext = gameContext;
    }

    protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context)
    {
        return context.CreateCollector (GameMatcher.TeleportVisual.Added ());
    }

    protected override bool Filter (GameEntity entity)
    {
        // An entity without a character visual is skipped and keeps its TeleportVisual component.
        return entity.hasTeleportVisual
               && entity.hasCharacterVisual;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        // ToArray copies the list before the components are removed.
        foreach (GameEntity entity in entities.ToArray ())
        {
            entity.characterVisual.Visual.transform.position = entity.teleportVisual.Position;

            entity.RemoveTeleportVisual ();
        }
    }
}
