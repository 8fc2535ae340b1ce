/*
 * Shakes the camera when an anchored player has stroke input. It sends one impulse per impulse
 * source at the player's position along world up, with an amplitude stepped on the aim's
 * normalized speed.
 */
using Entitas;
using UnityEngine;

public class CameraShakeSystem : IExecuteSystem
{
    private InputContext _inputContext;
    private IGroup<InputEntity> _strokeInputGroup;
    private IGroup<GameEntity> _cameraShakeTriggerGroup;
    private IGroup<GameEntity> _cameraImpulseSourceGroup;

    public CameraShakeSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputContext = inputContext;
        _cameraImpulseSourceGroup = gameContext.GetGroup(GameMatcher.CameraImpulseSource);
        _cameraShakeTriggerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.CameraAnchor, GameMatcher.Player, GameMatcher.Position, GameMatcher.Aim));
    }

    public void Execute()
    {
        foreach (var playerEntity in _cameraShakeTriggerGroup)
        {
            // Runs once per stroke input entity for this player, so the loop body only fires on
            // frames with input.
            foreach (var _ in _inputContext.GetEntitiesWithStrokeInput(playerEntity.player.Id))
            {
                foreach (var shakeEntity in _cameraImpulseSourceGroup)
                {
                    var impact = GetAmplitudeGainWithSpeed(playerEntity.aim.NormalizedSpeed);
                    shakeEntity.cameraImpulseSource.Source.GenerateImpulseAt(impact, playerEntity.position.Position, Vector3.up);
                }
            }
        }
    }

    /// <summary>
    /// Steps, not interpolation: above 0.95 gives 0.8, above 0.6 gives 0.3, anything else 0.01;
    /// exactly 0.95 still gives 0.3.
    /// </summary>
    private float GetAmplitudeGainWithSpeed(float swipeNormalizedSpeed)
    {
        var amplitudeGain = 0.01f;
        if (swipeNormalizedSpeed > 0.95f)
        {
            amplitudeGain = 0.8f;
        } else if (swipeNormalizedSpeed > 0.6)
        {
            amplitudeGain = 0.3f;
        }

        return amplitudeGain;
    }
}
