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
}
