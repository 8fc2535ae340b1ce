/*
 * Recomputes each player's inbounds and walk area rectangles on every execution from the rules and
 * the current score, so the areas follow score changes and whoever holds the serve. For each
 * scores entity and each player with a team, it finds the player's area entities by player id and
 * overwrites their rect in place.
 */
using UnityEngine;
using Entitas;

public class InboundsUpdateSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private GameStateContext _gameStateContext;
    private IGroup<GameEntity> _playerGroup;
    private IGroup<GameStateEntity> _scoresGroup;

    public InboundsUpdateSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _gameStateContext = gameStateContext;

        _scoresGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.Rules, GameStateMatcher.Score));
        _playerGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Player, GameMatcher.Team));
    }

    public void Execute()
    {
        foreach (var scoresEntity in _scoresGroup)
        {
            foreach (var playerEntity in _playerGroup)
            {
                // Several area entities for one id all get the same rect, and a player with none
                // is simply skipped.
                foreach (var inboundAreaEntity in _gameStateContext.GetEntitiesWithInboundsArea(playerEntity.player.Id))
                    inboundAreaEntity.rect.Value = GetInboundsArea(scoresEntity, playerEntity);

                foreach (var walkAreaEntity in _gameStateContext.GetEntitiesWithWalkArea(playerEntity.player.Id))
                    walkAreaEntity.rect.Value = GetWalkableArea(scoresEntity, playerEntity);
            }
        }
    }

    Rect GetWalkableArea(GameStateEntity gameStateEntity, GameEntity ownerEntity)
    {
        var rulesComponent = gameStateEntity.rules;
        var scoreComponent = gameStateEntity.score;

        Rect walkableArea;
        // There are three cases. The server gets the serve area, a player whose opponents are
        // serving gets the receiver area, and everyone else gets the rally area, which depends
        // only on team and not on score.
        if (ownerEntity.hasServer)
            walkableArea = rulesComponent.Rules.GetServerWalkableArea(scoreComponent.ScoreTeamA, scoreComponent.ScoreTeamB, ownerEntity.team.Team);
        else if (_gameContext.TeamIsServing(ownerEntity.team.GetOpponentTeam()))
            walkableArea = rulesComponent.Rules.GetServiceReceiverWalkableArea(scoreComponent.ScoreTeamA, scoreComponent.ScoreTeamB, ownerEntity.team.Team);
        else
            walkableArea = rulesComponent.Rules.GetRallyWalkableArea(ownerEntity.team.Team);
        return walkableArea;
    }

    Rect GetInboundsArea(GameStateEntity gameStateEntity, GameEntity ownerEntity)
    {
        // The rally rect is the default, and for a server it is replaced by the serve rect for the
        // same score and team.
        var inboundsArea = gameStateEntity.rules.Rules.GetRallyInboundsRect(gameStateEntity.score.ScoreTeamA,
            gameStateEntity.score.ScoreTeamB, ownerEntity.team.Team);
        if (ownerEntity.hasServer)
        {
            inboundsArea = gameStateEntity.rules.Rules.GetServeInboundsRect(gameStateEntity.score.ScoreTeamA,
                gameStateEntity.score.ScoreTeamB, ownerEntity.team.Team);
        }

        return inboundsArea;
    }
}
