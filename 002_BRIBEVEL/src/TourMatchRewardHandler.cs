/*
 * Sends the analytics for a regular tour match after the base class has updated the caches: a won
 * event with the opponent's score or a lost event with the player's own score, the coin and trophy
 * changes, and then a bag event.
 */
using UnityEngine;

public class TourMatchRewardHandler : MatchRewardHandler
{
    public TourMatchRewardHandler(MetagamePlayerCache playerCache, MetagameOneTimeOfferCache oneTimeOfferCache, MetagameBagCache bagCache, MetagameTourConfig tourConfig, VictoryBagConfig victoryBagConfig, MetagamePlayerShopCache shopCache, ITennisAnalytics analytics) : base(playerCache, oneTimeOfferCache, bagCache, tourConfig, victoryBagConfig, shopCache, analytics)
    {
    }

    protected override void SendAnalytics(EndMatchPlayerResult playerResult, int coinsVariation, int opponentScore, bool playerWonGame)
    {
        if (playerWonGame)
        {
            _analytics.WonMatchEvent(opponentScore);
        }
        else
        {
            _analytics.LostMatchEvent(playerResult.Score);
        }

        _analytics.CoinsVariation(coinsVariation, playerWonGame ? "MatchWon" : "MatchLost");
        _analytics.TrophiesVariation((int)playerResult.TrophiesAbsolute, (int)playerResult.TrophiesDiff);

        // A result with no bag prize is reported as full bag slots, since no other reason for the
        // missing bag is checked here.
        if (HasBagPrize(playerResult))
        {
            _analytics.NewBag(playerResult.Prize.BagType, playerResult.Prize.TourId);
        }
        else
        {
            _analytics.BagSlotsAreFull();
        }
    }
}
