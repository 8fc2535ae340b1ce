/*
 * Sends the match end for replayed matches, which carry the Replay flag, with only the two team
 * scores. Forfeits are handled first, and the MatchEndPacketSent flag drops the entity from both
 * groups. This keeps the packet to one per entity.
 */
using Entitas;
using System.Collections.Generic;

public class ReplayMatchEndServerSystem : IExecuteSystem {
    private IGameplayMatchServer _server;

    private IGroup<GameStateEntity> _gameStateGroup;
    private IGroup<GameStateEntity> _forfeitGroup;
    private IGroup<GameStateEntity> _scoreGroup;

    public ReplayMatchEndServerSystem(IGameplayMatchServer server, GameStateContext gameStateContext) {
        _server = server;
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState, GameStateMatcher.EndGame, GameStateMatcher.Score, GameStateMatcher.Replay).NoneOf(GameStateMatcher.MatchEndPacketSent));
        _forfeitGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState, GameStateMatcher.Forfeit, GameStateMatcher.Score, GameStateMatcher.Replay).NoneOf(GameStateMatcher.MatchEndPacketSent));
    }

    public void Execute() {
        foreach (GameStateEntity e in _forfeitGroup.GetEntities()) {
            Dictionary<Team, int> scores = new Dictionary<Team, int>();
            ScoreComponent scoreComponent = e.score;
            scores[Team.A] = scoreComponent.ScoreTeamA;
            scores[Team.B] = scoreComponent.ScoreTeamB;
            _server.SendReplayMatchEnd(scores);
            e.isMatchEndPacketSent = true;
        }

        // An entity flagged in the forfeit loop no longer matches this group by the time
        // GetEntities runs, so it is not sent a second time.
        foreach (GameStateEntity e in _gameStateGroup.GetEntities()) {
            Dictionary<Team, int> scores = new Dictionary<Team, int>();
            ScoreComponent scoreComponent = e.score;
            scores[Team.A] = scoreComponent.ScoreTeamA;
            scores[Team.B] = scoreComponent.ScoreTeamB;
            _server.SendReplayMatchEnd(scores);
            e.isMatchEndPacketSent = true;
        }
    }
}
