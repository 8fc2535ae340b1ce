/*
 * Sends the end-of-match packet for a live match once it ends normally or by forfeit. The packet
 * carries both team scores, the forfeiting ids (empty for a normal end) and every recorded input
 * rebuilt in tick order as a replay. Setting MatchEndPacketSent excludes the entity from both
 * groups, so it is sent once. Replay matches are excluded here.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine.Networking;

public class MatchEndServerSystem : IExecuteSystem {
    private IGameplayMatchServer _server;
    private HistoryContext _historyContext;

    private IGroup<GameStateEntity> _gameStateGroup;
    private IGroup<GameStateEntity> _forfeitStateGroup;
    private IGroup<GameStateEntity> _scoreStateGroup;

    public MatchEndServerSystem(IGameplayMatchServer server, GameStateContext gameStateContext, HistoryContext historyContext) {
        _server = server;
        _historyContext = historyContext;
        _gameStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState, GameStateMatcher.EndGame, GameStateMatcher.Score).NoneOf(GameStateMatcher.MatchEndPacketSent, GameStateMatcher.Replay));
        _forfeitStateGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.GameState, GameStateMatcher.Forfeit, GameStateMatcher.Score).NoneOf(GameStateMatcher.MatchEndPacketSent, GameStateMatcher.Replay));
    }

    public void Execute() {
        // Forfeits are handled first. An entity matching both groups is already flagged by the
        // time the second GetEntities runs, so only the forfeit packet is sent.
        foreach (GameStateEntity e in _forfeitStateGroup.GetEntities()) {
            Dictionary<Team, int> scores = new Dictionary<Team, int>();
            ScoreComponent scoreComponent = e.score;
            scores[Team.A] = scoreComponent.ScoreTeamA;
            scores[Team.B] = scoreComponent.ScoreTeamB;

            // The whole history context is sent, not only inputs since some tick.
            var inputHistory = CreateReplay(_historyContext.GetEntities());

            _server.SendMatchEnd(scores, e.forfeit.publicId, inputHistory);
            e.isMatchEndPacketSent = true;           
        }

        foreach (GameStateEntity e in _gameStateGroup.GetEntities()) {
            Dictionary<Team, int> scores = new Dictionary<Team, int>();
            ScoreComponent scoreComponent = e.score;
            scores[Team.A] = scoreComponent.ScoreTeamA;
            scores[Team.B] = scoreComponent.ScoreTeamB;

            var all = _historyContext.GetEntities();
            var inputHistory = CreateReplay(_historyContext.GetEntities());

            _server.SendMatchEnd(scores, new List<int>(), inputHistory);
            e.isMatchEndPacketSent = true;
        }
    }

    private Replay.Input[] CreateReplay(HistoryEntity[] historyEntities) {
        // Sorts the array in place by ascending clock tick through a three-way comparison.
        historyEntities.Sort((entityA, entityB) => entityA.clock.Tick == entityB.clock.Tick ? 0 : (entityA.clock.Tick < entityB.clock.Tick ? -1 : 1));

        Replay.Input[] inputHistory = new Replay.Input[historyEntities.Length];
        for (int i = 0; i < historyEntities.Length; ++i) {
            HistoryEntity historyEntity = historyEntities[i];

            // An entity carrying none of the input components is recorded as InvalidInput with a
            // null message.
            InputMessageType messageType = InputMessageType.InvalidInput;
            MessageBase message = null;
            // The checks are not exclusive, so a later match overrides an earlier one. An entity
            // with both move and stroke inputs is recorded as StrokeInput, and forfeit wins over
            // all the others.
            if (historyEntity.hasMoveInput) {
                messageType = InputMessageType.MoveInput;
                message = historyEntity.moveInput;
            }
            if (historyEntity.hasReceiveBallInput) {
                messageType = InputMessageType.ReceiveBallInput;
                message = historyEntity.receiveBallInput;
            }
            if (historyEntity.hasStrokeInput) {
                messageType = InputMessageType.StrokeInput;
                message = historyEntity.strokeInput;
            }
            if (historyEntity.hasThrowInput) {
                messageType = InputMessageType.ThrowInput;
                message = historyEntity.throwInput;
            }
            if (historyEntity.hasTimeToOpponentStrikeInput) {
                messageType = InputMessageType.TimeToOpponentStrikeInput;
                message = historyEntity.timeToOpponentStrikeInput;
            }
            if (historyEntity.hasEmojiInput) {
                messageType = InputMessageType.EmojiInput;
                message = historyEntity.emojiInput;
            }
            if (historyEntity.hasForfeitInput) {
                messageType = InputMessageType.ForfeitInput;
                message = historyEntity.forfeitInput;
            }

            inputHistory[i] = new Replay.Input(historyEntities[i].clock.Tick, messageType, message);
        }

        return inputHistory;
    }
}
