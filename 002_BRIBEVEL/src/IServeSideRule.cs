/// <summary>
/// Picks the serve CourtSide from both team scores; Copy duplicates the rule.
/// </summary>
public interface IServeSideRule
{
    CourtSide GetServeSide(int scoreTeamA, int scoreTeamB);
    IServeSideRule Copy();
}
