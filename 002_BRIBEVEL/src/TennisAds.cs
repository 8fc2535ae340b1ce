/*
 * Grants free coins for watching a rewarded video. Once the ad completes, it reports the view to
 * the server, adds the returned soft currency to the cached coin count and passes that amount to
 * the success callback.
 */
using System;
using UnityEngine;
using BRIBEVEL.Modules;
using SimpleJson;

public class TennisAds
{
    private const string FreeCoinsMainMenuPlacement = "FreeCoinsMainMenu";
    
    public bool HasAvailableIncentivized => Ads.HasAvailableVideos();

    private MetagameClient client;
    private MetagamePlayerCache _playerCache;

    public TennisAds(MetagameClient client, MetagamePlayerCache playerCache)
    {
        this.client = client;
        this._playerCache = playerCache;
    }

    public void GetFreeCoins(Action<int> success,Action<string> error)
    {
        Ads.Show(Ads.Ad.Video, FreeCoinsMainMenuPlacement, completed =>
        {
            // An ad that did not complete ends here, and neither callback is called.
            if (!completed) return;
            client.Request("metagame.gameAdsHandler.videoWatched", new JsonObject(), successJson =>
            {
                // The delta is cast to long first and then narrowed to int for the cache and the
                // callback.
                long softCurrencyDelta = (long)successJson["softCurrencyDelta"];
                _playerCache.SetCoins(_playerCache.Coins + (int)softCurrencyDelta);
                success((int)softCurrencyDelta);
            }, (msg, code, errorJson) =>
            {
                error(msg);
            });
        });
    }
}
