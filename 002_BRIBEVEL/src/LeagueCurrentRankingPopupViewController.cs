/*
 * Shows the current league ranking in a popup. Setup wires the exit action, then asks the leagues
 * client for the top of the league; when it answers, the view gets the localized current league
 * name, the entries and the promotion and demotion values. Profile pictures load on demand through
 * the picture callback, and Present and Dismiss do nothing.
 */
using System;
using UnityEngine;
using BRIBEVEL.Modules;

public class LeagueCurrentRankingPopupViewController : UI.ViewControllerImplementation<LeagueRankingPopupView>
{
    private MetagameLeaguesClient _leaguesClient;
    private MetagamePlayerLeagueCache _leagueCache;
    private MetagamePictureClient _pictureClient;

    public LeagueCurrentRankingPopupViewController(
        LeagueRankingPopupView viewPrefab,
        MetagameLeaguesClient leaguesClient,
        MetagamePictureClient pictureClient,
        MetagamePlayerLeagueCache leagueCache
    ) : base(viewPrefab)
    {
        _leagueCache = leagueCache;
        _leaguesClient = leaguesClient;
        _pictureClient = pictureClient;
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void Setup(Action exitAction)
    {
        cwb.SetupCurrentRanking(exitAction);

        // The league name is read from the cache when the answer arrives, not when the request is
        // made.
        _leaguesClient.GetTopnLeague(ranking => {
            cwb.SetRankingInfo(LocalizationManager.Instance.GetLocalizedString(_leagueCache.GetCurrentLeague().NameKey), ranking.Entries, ranking.Promotion, ranking.Demotion);
        });
        cwb.SetupPictureCallback(PictureCallback);
    }

    private void PictureCallback(string url, Action<Texture2D> callback)
    {
        // A null or empty URL leaves the callback uncalled, and load errors are only logged.
        if(string.IsNullOrEmpty(url))
        {
            return;
        }

        _pictureClient.GetPicture(url, callback, error => {
            Logger.LogError("Failed to update league ranking popup with profile picture - " + error);
        });
    }
}
