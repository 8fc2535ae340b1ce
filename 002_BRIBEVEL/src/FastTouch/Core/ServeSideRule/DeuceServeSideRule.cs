/*
 * Picks the deuce court whatever the score, and Copy returns a new stateless instance.
 */
namespace FastTouch.Core.ServeSideRule {
  public class DeuceServeSideRule : IServeSideRule {
    public CourtSide GetServeSide(int scoreTeamA, int scoreTeamB) {
      return CourtSide.DeuceCourt;
    }

    public IServeSideRule Copy() {
      return new DeuceServeSideRule();
    }
  }
}
