/*
 * Destroys the saved stroke inputs of players who are aiming and of players who are neither
 * serving nor receiving. Entities flagged destroy-when-expired are kept.
 */
using System.Collections.Generic;
using Entitas;

public class SavedStrokeInputCleanupSystem : IExecuteSystem
{
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _aimingGroup;
    private readonly IGroup<GameEntity> _notStrokableGroup;

    public SavedStrokeInputCleanupSystem(GameContext gameContext, InputContext inputContext)
    {
        _gameContext = gameContext;
        _aimingGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Aim));
        _notStrokableGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player)
            .NoneOf(GameMatcher.Serving, GameMatcher.Receiver));
    }

    public void Execute()
    {
        foreach(var p in _aimingGroup)
        {
            // A player matching both groups is processed twice, and the second pass finds only the
            // entities the first pass kept.
            DestroySavedStrokeInputs(p.player.Id);
        }

        foreach (var player in _notStrokableGroup)
        {
            DestroySavedStrokeInputs(player.player.Id);
        }
    }

    private void DestroySavedStrokeInputs(int playerId)
    {
        foreach (var saveStroke in 
            new List<GameEntity>(_gameContext.GetEntitiesWithSavedStrokeInput(playerId)))
        {
            if (!saveStroke.isDestroyWhenExpired)
            {
                saveStroke.Destroy();    
            }
        }
    }
}
