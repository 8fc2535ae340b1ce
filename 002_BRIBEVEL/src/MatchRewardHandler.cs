/*
 * Applies a finished match to the local caches and reports it. HandleReward takes the local
 * player's result and one other result from the message, counts a win only when the player's score
 * is higher, then updates the victory bag count, one-time offers, bag slots, player metagame data
 * and arena offers. It calls the subclass's SendAnalytics last. The subclasses differ only in
 * which analytics events they send.
 */
using System.Linq;
using BRIBEVEL.Modules;
using UnityEngine;

public abstract class MatchRewardHandler
{
    private MetagamePlayerCache _playerCache;
    private MetagameOneTimeOfferCache _oneTimeOfferCache;
    private MetagameBagCache _bagCache;
    private MetagameTourConfig _tourConfig;
    private VictoryBagConfig _victoryBagConfig;
    private MetagamePlayerShopCache _shopCache;
    protected ITennisAnalytics _analytics;

    /// <summary>
    /// Called after every cache update, with the coin change measured against the cached balance
    /// from before the update.
    /// </summary>
    protected abstract void SendAnalytics(EndMatchPlayerResult playerResult, int coinsVariation, int opponentScore, bool playerWonGame);

    public MatchRewardHandler(MetagamePlayerCache playerCache, MetagameOneTimeOfferCache oneTimeOfferCache, MetagameBagCache bagCache, MetagameTourConfig tourConfig, VictoryBagConfig victoryBagConfig, MetagamePlayerShopCache shopCache, ITennisAnalytics analytics)
    {
        _playerCache = playerCache;
        _oneTimeOfferCache = oneTimeOfferCache;
        _tourConfig = tourConfig;
        _bagCache = bagCache;
        _victoryBagConfig = victoryBagConfig;
        _shopCache = shopCache;
        _analytics = analytics;
    }

    public void HandleReward(MatchEndedMessage message)
    {

        EndMatchPlayerResult playerResult = message.result[_playerCache.PublicId];
        // Takes the first entry whose key is not the player's id. With several such entries the
        // dictionary's order decides, and with none First throws.
        EndMatchPlayerResult opponentResult = message.result.First(kv => !kv.Key.Equals(_playerCache.PublicId)).Value;

        // A tie counts as a loss.
        bool playerWonMatch = playerResult.Score > opponentResult.Score;

        // For example, 1500 absolute coins with 1200 cached gives a prize of 300. The cache is
        // read here, before UpdatePlayerMetagame receives the new absolute value.
        int matchPrize = (int)playerResult.CoinsAbsolute - _playerCache.Coins;
        int playerCurrentTrophies = _playerCache.TrophiesInTour(playerResult.TourId);
        // Clamped at zero: 30 trophies with a diff of -50 gives 0, not -20.
        int playerNewTrophies = (int)Mathf.Max(0f, playerCurrentTrophies + playerResult.TrophiesDiff);

        IncrementVictoryChest(playerWonMatch);
        UpdateOneTimeOfferCache(playerResult);
        UpdateBagCache(playerResult);
        // The second argument is true when the result's tour id equals the empty Guid's string
        // form.
        _playerCache.UpdatePlayerMetagame(playerWonMatch, playerResult.TourId.Equals(System.Guid.Empty.ToString()), playerResult.TourId, (int)playerResult.CoinsAbsolute, (int)playerResult.TrophiesAbsolute, playerNewTrophies);

        UpdateArenaOffer(playerResult.ArenaOffer, playerResult);

        SendAnalytics(playerResult, matchPrize, opponentResult.Score, playerWonMatch);
    }

    private void UpdateArenaOffer(MatchEndArenaOfferMessage offer, EndMatchPlayerResult playerResult)
    {
        // Acts only when the result carries an arena offer. The unlock event fires only when
        // AddTourUnlocked returns true.
        if (offer != null)
        {
            _shopCache.AddArenaOffer(new ShopArenaOfferPackData(offer));
            TourInfoHolder tourInfo = _tourConfig.GetTourById(offer.TourID);
            if (_playerCache.AddTourUnlocked(offer.TourID))
            {
                _analytics.TourUnlocked(tourInfo.TourNumber, tourInfo.MinTrophies, (int)playerResult.TrophiesAbsolute);
            }
        }
    }

    private void UpdateOneTimeOfferCache(EndMatchPlayerResult playerResult)
    {
        if (playerResult.Offer != null && playerResult.Offer.HasOffer)
        {
            _oneTimeOfferCache.AddOneTimeOffer(playerResult.Offer);
        }
    }

    private void UpdateBagCache(EndMatchPlayerResult playerResult)
    {
        if (HasBagPrize(playerResult))
        {
            _bagCache.AddBagAtIndex(playerResult.Prize.BagSlot, playerResult.Prize.BagType, playerResult.Prize.TourId);
        }
    }

    private void IncrementVictoryChest(bool playerWon)
    {
        MetagameVictoryBag victoryBag = null;
        if (playerWon)
        {
            // Only wins count, and IncrementVictories may return null, in which case no event is
            // sent.
            victoryBag = _bagCache.IncrementVictories();
            if (victoryBag != null)
            {
                TourInfoHolder tourInfo = _tourConfig.GetTourById(victoryBag.TourId);
                // Reports the victories still needed: for example, 5 to unlock with 3 so far gives
                // 2.
                _analytics.IncrementVictoryBag(tourInfo.TourNumber, _victoryBagConfig.VictoriesToUnlock - victoryBag.Victories);
            }
        }
    }

    /// <summary>
    /// Expects Prize to be present, because it calls IsEmpty on it directly.
    /// </summary>
    protected bool HasBagPrize(EndMatchPlayerResult result)
    {
        return !result.Prize.IsEmpty();
    }
}
