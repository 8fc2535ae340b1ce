/*
 * Serves from the deuce court when the combined score is even, for example 1–1, and from the ad
 * court otherwise.
 */
namespace FastTouch.Core.ServeSideRule {
  public class AdDeuceServeSideRule : IServeSideRule {
    public CourtSide GetServeSide(int scoreTeamA, int scoreTeamB) {
      return (scoreTeamA + scoreTeamB) % 2 == 0 ? CourtSide.DeuceCourt : CourtSide.AdCourt;
    }

    public IServeSideRule Copy() {
      return new AdDeuceServeSideRule();
    }
  }
}
