/*
 * Records a forfeit on the game state when a player's forfeit input is due this tick. For every
 * player, the forfeit inputs indexed by that player's id are checked against the player's clock.
 * Each GameState entity with a Score and no forfeit yet then gets a list holding that player's id.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class ForfeitSystem : IExecuteSystem
{
    private readonly GameStateContext _stateContext;
    private readonly InputContext _inputContext;

    private readonly IGroup<GameEntity> _playerGroup;
    private readonly IGroup<GameStateEntity> _gameStateGroup;
    
    public ForfeitSystem(GameContext gameContext, GameStateContext stateContext, InputContext inputContext)
    {
        _stateContext = stateContext;
        _inputContext = inputContext;

        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _gameStateGroup = stateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState, GameStateMatcher.Score));
    }

    public void Execute()
    {
        foreach(GameEntity player in _playerGroup)
        {
            foreach (InputEntity forfeitEntity in _inputContext.GetEntitiesWithForfeitInput(player.player.Id))
            {
                // Only an input stamped with the player's current tick counts; inputs for other
                // ticks are ignored here.
                if(forfeitEntity.forfeitInput.SimulationTick == player.clock.Tick)
                {
                    foreach(GameStateEntity gameState in _gameStateGroup)
                    {
                        // The first recorded forfeit stays, and a later forfeiting player is not
                        // added to its list.
                        if(!gameState.hasForfeit)
                        {
                            gameState.AddForfeit(new List<int>{player.player.Id});
                        }
                    }
                }
            }
        }
    }
}
