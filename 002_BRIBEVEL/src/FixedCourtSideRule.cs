/// <summary>
/// Assigns team A to the negative half of the court and team B to the positive half, never
/// switching; Copy returns a fresh instance.
/// </summary>
public class FixedCourtSideRule : IHalfCourtSideRule
{
	public HalfCourtSide GetTeamACourtSide()
	{
		return HalfCourtSide.Negative;
	}

	public HalfCourtSide GetTeamBCourtSide()
	{
		return HalfCourtSide.Positive;
	}

	public IHalfCourtSideRule Copy()
	{
		return new FixedCourtSideRule();
	}
}
