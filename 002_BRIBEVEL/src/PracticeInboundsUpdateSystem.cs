/*
 * On each Execute, rewrites for every player the inbounds and walkable rectangles kept in the
 * game-state context under that player's id, taking both from the rules entity's rally areas for
 * Team.A.
 */
using Entitas;
using UnityEngine;

public class PracticeInboundsUpdateSystem : IExecuteSystem
{
    private GameStateContext _gameStateContext;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameStateEntity> _rulesGroup;

    public PracticeInboundsUpdateSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameStateContext = gameStateContext;
        _rulesGroup = gameStateContext.GetGroup(GameStateMatcher.Rules);
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
    }

    public void Execute()
    {
        // With several rules entities the last one iterated wins, because each pass overwrites the
        // same rectangles; with none, nothing changes.
        foreach (var rulesEntity in _rulesGroup)
        {
            foreach (var playerEntity in _playerGroup)
            {
                foreach (var gameState in _gameStateContext.GetEntitiesWithInboundsArea(playerEntity.player.Id))
                {
                    gameState.rect.Value = rulesEntity.rules.Rules.GetRallyInboundsRect(0, 0, Team.A);
                }

                foreach (var gameState in _gameStateContext.GetEntitiesWithWalkArea(playerEntity.player.Id))
                {
                    gameState.rect.Value = rulesEntity.rules.Rules.GetRallyWalkableArea(Team.A);
                }
            }
        }
    }
}
