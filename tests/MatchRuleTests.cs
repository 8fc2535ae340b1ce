/*
 * Checks that a copy of AdDeuceServeSideRule picks the serve side from the total points: totals 0
 * and 6 give the deuce court, 3 the ad court.
 */
using FastTouch.Core.ServeSideRule;
using Xunit;

public class MatchRuleTests {
  [Theory]
  [InlineData(0, 0, CourtSide.DeuceCourt)]
  [InlineData(2, 1, CourtSide.AdCourt)]
  [InlineData(3, 3, CourtSide.DeuceCourt)]
  public void AdDeuceServeSideFollowsTotalPoints(int a, int b, CourtSide expected) {
    IServeSideRule rule = new AdDeuceServeSideRule().Copy();
    Assert.Equal(expected, rule.GetServeSide(a, b));
  }
}
