/*
 * Fills the ranking-up popup from the old ranking and starts its animation; Present and Dismiss
 * add nothing here.
 */
using System;
using UI;

public class LeagueRankingUpViewController : ViewControllerImplementation<LeagueRankingUpView>
{
    private MetagamePlayerLeagueCache _leagueCache;

    public LeagueRankingUpViewController(LeagueRankingUpView viewPrefab, MetagamePlayerLeagueCache leagueCache) : base(viewPrefab)
    {
        _leagueCache = leagueCache;
    }

    public override void Present() { }

    public override void Dismiss() { }

    /// <summary>
    /// newPos comes before previousPos in this signature but is passed after it to SetRankingInfo.
    /// The data is set before the animation starts, as the view needs.
    /// </summary>
    public void Setup(LeagueRanking oldRanking, int newPos, int previousPos, Action exitAction)
    {
        cwb.SetupCurrentRanking(exitAction);
        cwb.SetRankingInfo(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(_leagueCache.GetCurrentLeague().NameKey),
            oldRanking.Entries, oldRanking.Promotion, oldRanking.Demotion, previousPos, newPos);
        cwb.StartSwapAnimation();
    }
}
