/*
 * Plays a scripted stroke animation on player visuals for entities that carry a fake-stroke
 * marker, matched to players by id and timed by the player's clock. On each tick, if any entity is
 * really stroking, every fake marker whose player is found is destroyed and that player's visual
 * is reset. The markers still left then drive the animator. At StartTick the animator gets
 * prepare, a forehand or backhand trigger, medium, optimal and swing. Ten ticks later prepare is
 * dropped. After EndTick the stroke parameters are reset and the marker is destroyed.
 */
using Entitas;
using UnityEngine;

public class FakeStrokeAnimationSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameEntity> _fakeStrokeAnimationGroup;
    private IGroup<GameEntity> _realStrokingGroup;

    public FakeStrokeAnimationSystem(GameContext gameContext)
    {
        _gameContext = gameContext;
        _fakeStrokeAnimationGroup = gameContext.GetGroup(GameMatcher.FakeStrokeAnimation);
        _realStrokingGroup = gameContext.GetGroup(GameMatcher.Stroking);
    }

    public void Execute()
    {
        // A real stroke takes priority, so any fake animation in progress is cancelled before it
        // can set animator parameters on this tick.
        if (_realStrokingGroup.count > 0 &&
            _fakeStrokeAnimationGroup.count > 0)
        {
            foreach (var fakeStrokeAnimationEntity in _fakeStrokeAnimationGroup.GetEntities())
            {
                foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(fakeStrokeAnimationEntity.fakeStrokeAnimation.Id))
                {
                    playerEntity.characterVisual.Visual.ResetStrokeParameters();
                    fakeStrokeAnimationEntity.Destroy();
                }
            }
        }

        // Matching uses tick equality on the player's clock, so a tick the clock skips is never
        // played. For example, StartTick 100 sets prepare at tick 100 and clears it at tick 110.
        foreach (var playerEntity in _fakeStrokeAnimationGroup.GetEntities())
        {
            foreach (var sameIdEntity in _gameContext.GetEntitiesWithPlayer(playerEntity.fakeStrokeAnimation.Id))
            {
                if (playerEntity.fakeStrokeAnimation.StartTick == sameIdEntity.clock.Tick)
                {
                    sameIdEntity.characterVisual.Visual.SetPrepare(true);
                    if (IsFakeBackhand(sameIdEntity))
                    {
                        sameIdEntity.characterVisual.Visual.TriggerBackhandGroundStroke();
                    }
                    else
                    {
                        sameIdEntity.characterVisual.Visual.TriggerForehandGroundStroke();
                    }
                    sameIdEntity.characterVisual.Visual.SetOptimal(true);
                    sameIdEntity.characterVisual.Visual.TriggerMedium();
                    sameIdEntity.characterVisual.Visual.SetSwing(true);
                }

                if (playerEntity.fakeStrokeAnimation.StartTick + 10 == sameIdEntity.clock.Tick)
                {
                    sameIdEntity.characterVisual.Visual.SetPrepare(false);
                }   

                // The comparison is strict, so with EndTick 150 the reset and destroy happen at
                // tick 151.
                if (playerEntity.fakeStrokeAnimation.EndTick < sameIdEntity.clock.Tick)
                {
                    sameIdEntity.characterVisual.Visual.ResetStrokeParameters();
                    playerEntity.Destroy();
                }
            }
        }
    }

    /// <summary>
    /// The y of the cross product reduces to the x of the movement direction times the sign of the
    /// start z. Start z = 5 with movement toward larger x gives a positive value, so backhand.
    /// Without a Movement component the result is always forehand.
    /// </summary>
    private bool IsFakeBackhand(GameEntity playerEntity)
    {
        return playerEntity.hasMovement && Vector3.Cross(
                   playerEntity.movement.TargetPosition - playerEntity.movement.ParametricInitialPosition,
                   -Vector3.forward * Mathf.Sign(playerEntity.movement.ParametricInitialPosition.z)).y > 0f;
    }
}
