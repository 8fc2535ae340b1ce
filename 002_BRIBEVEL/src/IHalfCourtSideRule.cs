/// <summary>
/// Gives teams A and B each a HalfCourtSide; Copy duplicates the rule.
/// </summary>
public interface IHalfCourtSideRule
{
    HalfCourtSide GetTeamACourtSide();
    HalfCourtSide GetTeamBCourtSide();

    IHalfCourtSideRule Copy();
}
