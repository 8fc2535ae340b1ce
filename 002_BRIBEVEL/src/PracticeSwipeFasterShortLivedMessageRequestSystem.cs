/*
 * Asks the player to swipe faster after a stroke in a strong-stroke practice. Each time an entity
 * gains SavedStrokeInput, every saved practice stroke whose speed earns a points multiplier under
 * 3 yields one timed message request per player. The wording depends on the player's swipe mode.
 * Nothing is raised once the practice has ended or when it lacks PracticeScoreOnStrongStroke.
 */
using System.Collections.Generic;
using Entitas;
using BRIBEVEL.Modules;
using UnityEngine;

public class PracticeSwipeFasterShortLivedMessageRequestSystem : ReactiveSystem<GameEntity>
{
    private readonly string _swipeRegionsFasterMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_regions_faster");
    private readonly string _swipeTimeFasterMessage = LocalizationManager.Instance.GetLocalizedString("gameplay_hint_swipe_time_faster");

    private GameContext _gameContext;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameEntity> _practiceStrokeGroup;
    private IGroup<GameEntity> _scoreOnStrongStrokeGroup;

    public PracticeSwipeFasterShortLivedMessageRequestSystem(GameContext gameContext) : base(gameContext)
    {
        _gameContext = gameContext;
        _playerGroup = gameContext.GetGroup(GameMatcher.Player);
        _practiceStrokeGroup = gameContext.GetGroup(GameMatcher.PracticeStroke);
        _scoreOnStrongStrokeGroup = gameContext.GetGroup(
            GameMatcher.AllOf(
                GameMatcher.PracticeScore,
                GameMatcher.PracticeScoreOnStrongStroke)
                .NoneOf(
                GameMatcher.PracticeEnded
                ));
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        // Collects entities when SavedStrokeInput is added, the collector's default event, and
        // Filter lets them all through.
        return context.CreateCollector(
            GameMatcher.AllOf(
                GameMatcher.SavedStrokeInput
                )
            );
    }

    protected override bool Filter(GameEntity entity)
    {
        return true;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        // The loops nest, so several collected entities in one batch each repeat the same requests
        // for the same strokes and players.
        foreach (var gameState in entities)
        {
            foreach (var gamePlay in _scoreOnStrongStrokeGroup)
            {
                foreach (var savedStroke in _practiceStrokeGroup)
                {
                    if (PracticeUtil.GetPointsMultiplier(savedStroke.practiceStroke.NormalizedSpeed) < 3)
                    {
                        foreach (var player in _playerGroup)
                        {
                            var requestEntity = _gameContext.CreateEntity();
                            requestEntity.AddGameplayShortLivedMessageRequest(GetSwipeFasterMessage(player));
                            // RoundToInt(10f) is simply 10.
                            requestEntity.AddFixedTimer(Mathf.RoundToInt(10f));
                        }
                    }
                }
            }
        }
    }
    
    private string GetSwipeFasterMessage(GameEntity playerEntity)
    {
        var message = string.Empty;

        // Both flags are checked in turn, so a player with both gets the time message; with
        // neither, the message stays empty.
        if (playerEntity.isSwipeRegions)
        {
            message = _swipeRegionsFasterMessage;
        }
        if (playerEntity.isSwipeTime)
        {
            message = _swipeTimeFasterMessage;
        }

        return message;
    }
}
