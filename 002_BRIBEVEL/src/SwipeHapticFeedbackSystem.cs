/*
 * Triggers a medium haptic pulse for each pair of a positioned player and a StrokeCollision entity
 * present this frame, so two players and one collision give two pulses.
 */
using Entitas;
using UnityEngine;

public class SwipeHapticFeedbackSystem : IExecuteSystem
{
    InputContext _inputContext;
    readonly IGroup<GameEntity> _cameraShakeTriggerGroup;
    readonly IGroup<GameEntity> _playerGroup;

    public SwipeHapticFeedbackSystem (GameContext gameContext, InputContext inputContext)
    {
        _playerGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.Player, GameMatcher.Position));
        _cameraShakeTriggerGroup = gameContext.GetGroup (GameMatcher.AllOf (GameMatcher.StrokeCollision));
    }

    public void Execute ()
    {
        // Nothing fires when either group is empty.
        foreach (GameEntity entity in _playerGroup)
        {
            foreach (GameEntity gameEntity in _cameraShakeTriggerGroup)
            {
                GenerateHapticFeedback ();   
            }
        }
    }

	void GenerateHapticFeedback ()
	{
	    HapticPlugin.TriggerFeedback(HapticPlugin.HapticFeedbackKind.Medium);
    }
}
