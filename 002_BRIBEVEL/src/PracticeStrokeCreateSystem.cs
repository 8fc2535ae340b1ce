/*
 * Copies the normalized speed of each aim entity into a single practice stroke entity, creating it
 * the first time and replacing its value afterwards. With several aim entities in one tick, the
 * last one iterated wins.
 */
using Entitas;
using Pitaya;
using UnityEngine;

public class PracticeStrokeCreateSystem : IExecuteSystem
{
    private IGroup<GameEntity> _swipeSpeedGroup;
    private IGroup<GameEntity> _timeTrialStrokeGroup;
    private GameContext _gameContext;

    public PracticeStrokeCreateSystem(GameContext gameContext)
    {
        _gameContext = gameContext;
        _swipeSpeedGroup = gameContext.GetGroup(GameMatcher.Aim);
        _timeTrialStrokeGroup = gameContext.GetGroup(GameMatcher.PracticeStroke);
    }

    public void Execute()
    {
        foreach (var swipeEntity in _swipeSpeedGroup)
        {
            GameEntity targetEntity;

            // After the first ReplacePracticeStroke the new entity joins the group, so a later aim
            // in the same loop reuses it. This keeps at most one practice stroke, which
            // GetSingleEntity requires.
            if (_timeTrialStrokeGroup.count == 0)
            {
                targetEntity = _gameContext.CreateEntity();
            }
            else
            {
                targetEntity = _timeTrialStrokeGroup.GetSingleEntity();
            }
            
            targetEntity.ReplacePracticeStroke(swipeEntity.aim.NormalizedSpeed);
        }
    }
}
