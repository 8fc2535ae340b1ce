/*
 * Collects requests for popups on the main hub. Each PresentRequest call shows at most one of
 * them, in a fixed priority: rating, pending chest, change league, double loss offer, then league
 * rank-up. Persistent requests wait until they are shown. The fire-and-forget pool is emptied on
 * every PresentRequest call, so a rank-up request is lost whenever a higher-priority popup wins
 * that call. Setup and SetCallbacks must run before PresentRequest, because a branch that reaches
 * a null callback or client throws.
 */
using System.Collections.Generic;
using UnityEngine;
using BRIBEVEL;
using BRIBEVEL.Modules;

public class MainHubPresentRequestPool : IMainHubRequestPresenter, IMainHubPresentRequester
{
    private MetagameBagsClient _bagsClient;
    /// <summary>
    /// The presence of a key marks a pending request. The value holds its payload: null for rating
    /// and change league, the tour id for the double loss offer.
    /// </summary>
    private IDictionary<string, object> _persistentPool;
    /// <summary>
    /// Entries here live only until the next PresentRequest call.
    /// </summary>
    private IDictionary<string, object> _fireAndForgetPool;

    private System.Action _presentRating;
    private System.Action _presentChangeLeague;
    private System.Action<string> _presentDoubleLossOffer;
    private System.Action<LeagueRanking, int, int> _presentLeagueRankUp;
    private System.Action<int, string> _presentOpenPendingChest;

    public MainHubPresentRequestPool()
    {
        _persistentPool = new Dictionary<string, object>();
        _fireAndForgetPool = new Dictionary<string, object>();
    }

    public void Setup(MetagameBagsClient bagsClient)
    {
        _bagsClient = bagsClient;
    }

    public void SetCallbacks(
        System.Action presentRating,
        System.Action presentChangeLeague,
        System.Action<string> presentDoubleLossOffer,
        System.Action<LeagueRanking, int, int> presentLeagueRankUp,
        System.Action<int, string> presentOpenPendingChest
    )
    {
        _presentRating = presentRating;
        _presentChangeLeague = presentChangeLeague;
        _presentDoubleLossOffer = presentDoubleLossOffer;
        _presentLeagueRankUp = presentLeagueRankUp;
        _presentOpenPendingChest = presentOpenPendingChest;
	}

    public void ClearCallbacks()
    {
        _presentRating = null;
        _presentChangeLeague = null;
        _presentDoubleLossOffer = null;
        _presentLeagueRankUp = null;
		_presentOpenPendingChest = null;
	}

    /// <summary>
    /// Example: with both rating and change league pending, the first call shows the rating and
    /// removes it, and the second call shows change league.
    /// </summary>
    public void PresentRequest()
    {
        if (_persistentPool.ContainsKey("rating"))
        {
            _presentRating();
            _persistentPool.Remove("rating");
        }
        else if (_bagsClient.HasPendingChest())
        {
            _presentOpenPendingChest(0, _bagsClient.PeekNextPendingChestType());
        }
        else if (_persistentPool.ContainsKey("changeLeague"))
        {
            Logger.Log("CHANGE LEAGUE");
            _presentChangeLeague();
            Logger.Log("CHANGE LEAGUE END");
            _persistentPool.Remove("changeLeague");
        }
        else if (_persistentPool.ContainsKey("doubleLossOffer"))
        {
            string tourId = _persistentPool["doubleLossOffer"] as string;
            _presentDoubleLossOffer(tourId);
            _persistentPool.Remove("doubleLossOffer");
        }
        else if (_fireAndForgetPool.ContainsKey("leagueRankUp"))
        {
            // The payload values were boxed when stored, so the ranking and both positions are
            // cast back out of the dictionary.
            Dictionary<string, object> data = _fireAndForgetPool["leagueRankUp"] as Dictionary<string, object>;
            _presentLeagueRankUp((LeagueRanking)data["ranking"], (int)data["oldPos"], (int)data["newPos"]);
            _fireAndForgetPool.Remove("leagueRankUp");
        }

        // Drops every fire-and-forget entry that was not shown on this call.
        _fireAndForgetPool.Clear();
    }

    public void RequestPresentRating()
    {
        Logger.Log("MainHubPresentRequestPool::RequestPresentRating");
        // Requesting again only sets the same key, so repeated rating requests collapse into one
        // popup.
        _persistentPool["rating"] = null;
    }

    public void RequestPresentChangeLeague()
    {
        Logger.Log("MainHubPresentRequestPool::RequestPresentChangeLeague");
        _persistentPool["changeLeague"] = null;
    }

    public void RequestPresentDoubleOfferLoss(string tourId)
    {
        Logger.Log("MainHubPresentRequestPool::RequestPresentDoubleOfferLoss. " + tourId);
        // A newer request replaces the tour id of an earlier one that has not been shown yet.
        _persistentPool["doubleLossOffer"] = tourId;
    }

    public void RequestPresentLeagueRankUp(LeagueRanking ranking, int oldPos, int newPos)
    {
        Logger.Log("MainHubPresentRequestPool::RequestPresentLeagueRankUp");
        var data = new Dictionary<string, object>(2);
        data["ranking"] = ranking;
        data["oldPos"] = oldPos;
        data["newPos"] = newPos;

        _fireAndForgetPool["leagueRankUp"] = data;
    }

    /// <summary>
    /// Cancels a pending rank-up so the next PresentRequest call does not show it.
    /// </summary>
    public void ForgetPresentLeagueRankUpRequest()
    {
        if (_fireAndForgetPool.ContainsKey("leagueRankUp"))
        {
            _fireAndForgetPool.Remove("leagueRankUp");
        }
    }

	public void RequestOpenPendingChest(int index, string bagType)
    {
        var data = new Dictionary<string, object>(2);
        data["index"] = index;
        data["bagType"] = bagType;

        _fireAndForgetPool["pendingChest"] = data;
    }
}
