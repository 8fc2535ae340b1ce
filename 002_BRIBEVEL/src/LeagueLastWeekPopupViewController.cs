/// <summary>
/// Controller that reuses the ranking popup view for last week's results. Its constructor switches
/// the view into last-week mode. Setup passes the league name, entries and promotion and demotion
/// zone sizes, and SetupCallback forwards the exit action. Present and Dismiss do nothing.
/// </summary>
public class LeagueLastWeekPopupViewController : UI.ViewControllerImplementation<LeagueRankingPopupView>
{
    public LeagueLastWeekPopupViewController(LeagueRankingPopupView viewPrefab) : base(viewPrefab)
    {
        _view.SetupLastWeekRanking();
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void Setup(string leagueName, System.Collections.Generic.IList<LeaguePlayerEntry> entries, int promotionZoneSize, int demotionZoneSize)
    {
        _view.SetRankingInfo(leagueName, entries, promotionZoneSize, demotionZoneSize);
    }

    public void SetupCallback(System.Action exitAction)
    {
        _view.SetupCallback(exitAction);
    }
}
