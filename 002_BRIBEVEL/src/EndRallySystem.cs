/*
 * Turns an expired intermission after a point into the next step of the game. The game state
 * entity loses Point and Intermission, then gets either EndGame with the winning team or
 * StartRally with the server the rules pick for the new score. Entities that already have EndGame
 * are skipped, so a finished game is not restarted.
 */
using Entitas;

public class EndRallySystem : IExecuteSystem {
    IGroup<GameStateEntity> _startRallyTriggerGroup;

    public EndRallySystem(GameStateContext gameStateContext) {
        _startRallyTriggerGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(
                GameStateMatcher.Score,
                GameStateMatcher.Rules,
                GameStateMatcher.Point,
                GameStateMatcher.Intermission,
                GameStateMatcher.Expired)
            .NoneOf(GameStateMatcher.EndGame));
    }

    public void Execute() {
        // Loops over an array snapshot because removing Point and Intermission takes the entity
        // out of the group mid-loop.
        foreach (var gameStateEntity in _startRallyTriggerGroup.GetEntities()) {
            CleanGameStateEntity(gameStateEntity);
            AddStartRally(gameStateEntity);
        }
    }

    void CleanGameStateEntity(GameStateEntity gameStateEntity) {
        gameStateEntity.RemovePoint();
        gameStateEntity.isIntermission = false;
    }

    void AddStartRally(GameStateEntity gameStateEntity) {

        var pointsToWinGame = gameStateEntity.rules.Rules.PointsToWinGame;
        var score = gameStateEntity.score;

        if (MatchEnded(pointsToWinGame, score)) {
            var winner = score.ScoreTeamA > score.ScoreTeamB ? Team.A : Team.B;
            gameStateEntity.AddEndGame(winner);
        } else {
            var server = gameStateEntity.rules.Rules.GetServer(score.ScoreTeamA, score.ScoreTeamB);
            gameStateEntity.AddStartRally(server);
        }
    }

    bool MatchEnded(int pointsToWinGame, ScoreComponent score) {
        int difference;
        var scoreA = score.ScoreTeamA;
        var scoreB = score.ScoreTeamB;
        // With pointsToWinGame 11, a score of 11-9 ends with a two-point lead, 11-10 continues,
        // and 12-11 ends by reaching 12.
        var pointsForGameBall = pointsToWinGame + 1;

        var gameBall = (scoreA == pointsForGameBall ||
                       scoreB == pointsForGameBall);

        var winningWithNoDifference = ((scoreA == pointsToWinGame ||
                                       scoreB == pointsToWinGame) &&
                                       (difference = UnityEngine.Mathf.Abs(scoreB - scoreA)) > 1);

        return gameBall || winningWithNoDifference;
    }
}
