using UnityEngine;
using Xunit;

public class GameSystemTests {
  [Fact]
  public void PracticeScoreAddsTargetHitPointsAndStrongStrokeBonus() {
    var game = new GameContext();
    var keeper = game.CreateEntity();
    keeper.AddPracticeScore(10, 0, 0);
    keeper.isPracticeScoreOnTargetHit = true;
    keeper.isPracticeScoreOnStrongStroke = true;
    var other = game.CreateEntity();
    other.AddPracticeScore(10, 0, 0);
    game.CreateEntity().ReplacePracticeStroke(0.9f);
    game.CreateEntity().AddTargetHitEvent(Vector3.zero, 50, 3);

    new PracticeScoreSystem(game).Execute();

    Assert.Equal(10 + 150 + 1, keeper.practiceScore.Score);
    Assert.Equal(10, other.practiceScore.Score);
  }

  [Fact]
  public void FixedTimerCountsDownThenExpires() {
    var game = new GameContext();
    var entity = game.CreateEntity();
    entity.AddFixedTimer(2);
    var system = new FixedTimerSystem(game, new GameStateContext(), new TimeoutContext());

    system.Execute();
    Assert.Equal(1, entity.fixedTimer.Ticks);
    Assert.False(entity.isExpired);

    system.Execute();
    Assert.True(entity.isExpired);
    Assert.False(entity.hasFixedTimer);
  }

  // Two emoji taps before the next tick leave two emoji inputs for the player: the frame's emoji
  // system shows one of them instead of throwing.
  [Fact]
  public void TwoEmojiInputsInOneTickShowOneEmoji() {
    var contexts = new Contexts();
    var player = contexts.game.CreateEntity();
    player.AddPlayer(1, Vector3.zero);
    contexts.input.CreateEntity().AddEmojiInput(5, 1, "emoji_laugh");
    contexts.input.CreateEntity().AddEmojiInput(5, 1, "emoji_thumbs_up");

    new EmojiSystem(contexts.game, contexts.input).Execute();

    Assert.True(player.emoji.ShowEmoji);
    Assert.Contains(player.emoji.EmojiId, new[] { "emoji_laugh", "emoji_thumbs_up" });
  }

  // Two approved receives for a ball in flight (a resent one, or two in a frame): each shortens
  // the flight timeout, the second replacing the stroke contact the first gave it.
  [Fact]
  public void FlightTimeoutUpdateTakesASecondApprovedReceive() {
    var contexts = new Contexts();
    contexts.game.SetTimeScale(1f);
    var ball = contexts.game.CreateEntity();
    ball.AddBall(1, 0f, 0.1f);
    ball.AddStrokeContact(30, 130, Vector3.one, new BallScoreCalculator.ScoreVariables());
    var timeout = contexts.timeout.CreateEntity();
    timeout.AddFlightTimeout(1, 100);
    timeout.AddFixedTimer(90);
    for (int owner = 1; owner <= 2; owner++) {
      var input = contexts.input.CreateEntity();
      input.AddPreReceiveBallInput(100, owner);
      input.isApproved = true;
    }

    new FlightTimeoutUpdateSystem(new GameplayConfig(null, ScriptableObject.CreateInstance<GameplayParameters>(), null, ScriptableObject.CreateInstance<SwipeParametersCollection>(), null, null),
      contexts.game, contexts.input, contexts.timeout).Execute();

    Assert.True(timeout.isStrokable);
    Assert.Equal(Vector3.one, timeout.strokeContact.StrokePoint);
  }

  // A server snapshot without stamina, compared with the client's history at its tick, which has
  // none either: the player is in sync.
  [Fact]
  public void ASnapshotWithoutStaminaMatchesTheHistoryWithoutIt() {
    var contexts = new Contexts();
    var player = contexts.game.CreateEntity();
    player.AddPlayer(1, Vector3.zero);
    player.AddClock(40);
    var history = contexts.history.CreateEntity();
    history.AddHistory(1, 40);
    history.AddSpeed(3f);
    var system = new PlayerStateClientSystem(new GameplayClient("match-1", "localhost", 0, new GameClient()), contexts.game, contexts.remoteState, contexts.history);
    var remote = contexts.remoteState.CreateEntity();
    remote.AddComponent(RemoteStateComponentsLookup.PlayerRemoteState, new PlayerRemoteStateComponent { Id = 1, SimulationTick = 40, Speed = 3f });

    system.Execute();

    Assert.True(remote.isProcessed);
    Assert.True(history.isExpired);
    Assert.False(player.hasFastForward);
  }
}
