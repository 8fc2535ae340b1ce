/*
 * Resets animator state on every character visual in response to rules entities. A rally start or
 * a serve retry resets all animator parameters, while a point resets only the stroke parameters.
 */
using Entitas;
using UnityEngine;

public class ResetAnimationSystem : IExecuteSystem
{
    private readonly IGroup<GameEntity> _characterVisualGroup;
    private readonly IGroup<GameStateEntity> _gameRulesResetGroup;
    private readonly IGroup<GameStateEntity> _gameRulesPointGroup;
        
    public ResetAnimationSystem(GameContext gameContext, GameStateContext gameStateContext){
        _characterVisualGroup = gameContext.GetGroup(GameMatcher.CharacterVisual);
        _gameRulesResetGroup = gameStateContext.GetGroup(
            GameStateMatcher.AllOf(GameStateMatcher.Rules)
                .AnyOf(GameStateMatcher.StartRally, GameStateMatcher.RetryServe));
        _gameRulesPointGroup = gameStateContext.GetGroup(
            GameStateMatcher.AllOf(GameStateMatcher.Point, GameStateMatcher.Rules));
    }
        
    public void Execute()
    {
        // The outer loop over rules entities acts as a condition. When several rules entities
        // match, the reset simply runs again for each one.
        foreach (var rulesEntity in _gameRulesResetGroup)
        {
            foreach (var playerEntity in _characterVisualGroup)
            {
                playerEntity.characterVisual.Visual.ResetAnimatorParameters();
            }
        }
            
        foreach (var rulesEntity in _gameRulesPointGroup)
        {
            foreach (var playerEntity in _characterVisualGroup)
            {
                playerEntity.characterVisual.Visual.ResetStrokeParameters();
            }
        }
    }
}
