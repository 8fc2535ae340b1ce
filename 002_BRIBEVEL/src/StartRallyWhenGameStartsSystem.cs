/*
 * When the game starts, asks the rules which player serves at the current score and requests a
 * rally with that server.
 */
using Entitas;
using UnityEngine;

public class StartRallyWhenGameStartsSystem : IExecuteSystem {
    private IGroup<GameStateEntity> _startGameGroup;

    public StartRallyWhenGameStartsSystem(GameStateContext gameStateContext) {
        _startGameGroup = gameStateContext.GetGroup(GameStateMatcher.StartGame);
    }

    public void Execute() {
        foreach (GameStateEntity entity in _startGameGroup) {
            ScoreComponent scores = entity.score;
            int startServerId = entity.rules.Rules.GetServer(scores.ScoreTeamA, scores.ScoreTeamB);
            // Add requires that no StartRally is already present on the entity.
            entity.AddStartRally(startServerId);
        }
    }
}
