/*
 * Builds a league modal from serialized scene views, queues a last-week ranking popup and a league
 * divisions popup on it, fills both with hard-coded players and leagues, and then starts showing
 * them. Each popup's callback calls DisplayNext on the modal controller, so finishing one popup
 * moves the modal on. Both popups get their data before the single DisplayNext call at the end of
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;

public class LeagueChangeViewTest : MonoBehaviour
{
    [SerializeField]
    CanvasView leagueModalView;

    [SerializeField]
    LeagueRankingPopupView leagueRankingPopupView;

    [SerializeField]
    LeagueDivisionsPopupView leagueDivisionsPopupView;

    private LeagueModalViewController leagueModalVc;

	void Start ()
    {
        leagueModalVc = new LeagueModalViewController(leagueModalView);
        // The serialized scene instance is destroyed after the controller has been built from it.
        // The field is then pointed at the view that the controller returns.
        Object.Destroy(leagueModalView.gameObject);
        leagueModalView = leagueModalVc.View();

        LeagueLastWeekPopupViewController lastWeekVc = new LeagueLastWeekPopupViewController(leagueRankingPopupView);
        LeagueDivisionsPopupViewController divisionsVc = new LeagueDivisionsPopupViewController(leagueDivisionsPopupView);

        leagueModalVc.EnqueueViewController(lastWeekVc);
        leagueModalVc.EnqueueViewController(divisionsVc);

        // Setups
        IList<LeaguePlayerEntry> mockPlayerEntries = new List<LeaguePlayerEntry>(new LeaguePlayerEntry[]
        {
            new LeaguePlayerEntry("2", "nightrider", 1, 200000, false, null),
            new LeaguePlayerEntry("1", "Dude", 2, 150000, false, null),
            new LeaguePlayerEntry("4", "Avenger122", 3, 13000, false, null),
            new LeaguePlayerEntry("3", "Rookie", 4, 110, false, null)
        });

        lastWeekVc.Setup("Very Hard", mockPlayerEntries, 1, 2);
        // Without this callback the modal would stay on this popup, because nothing else calls
        // DisplayNext after the first call.
        lastWeekVc.SetupCallback(() => leagueModalVc.DisplayNext());

        IList<LeagueInfoHolder> mockInfoList = new List<LeagueInfoHolder>(new LeagueInfoHolder[]
        {
            new LeagueInfoHolder(50, 1, 1f, "Piece of Cake", "pieace_league_title", new List<LeagueRewardInfo>()),
            new LeagueInfoHolder(50, 2, 1f, "Easy", "easy_league_title", new List<LeagueRewardInfo>()),
            new LeagueInfoHolder(50, 3, 1f, "Very Hard", "very_league_title", new List<LeagueRewardInfo>()),
            new LeagueInfoHolder(50, 4, 1f, "Ultra Hard", "ultra_league_title", new List<LeagueRewardInfo>())
        });

        divisionsVc.SetupChangeLeague(mockInfoList, "Easy", "Easy");
        divisionsVc.SetupCallback(() => leagueModalVc.DisplayNext());

        // This runs only after both popups have their data and callbacks, so the first popup shown
        // is already filled.
        leagueModalVc.DisplayNext();
    }
}
