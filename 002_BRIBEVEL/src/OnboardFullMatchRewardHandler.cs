/*
 * Sends the analytics for a full onboarding match after the base class has updated the caches: a
 * tutorial win or loss event, the coin and trophy changes, and a tutorial bag event only when a
 * bag was won.
 */
using UnityEngine;

public class OnboardFullMatchRewardHandler : MatchRewardHandler
{
    public OnboardFullMatchRewardHandler(MetagamePlayerCache playerCache, MetagameOneTimeOfferCache oneTimeOfferCache, MetagameBagCache bagCache, MetagameTourConfig tourConfig, VictoryBagConfig victoryBagConfig, MetagamePlayerShopCache shopCache, ITennisAnalytics analytics) : base(playerCache, oneTimeOfferCache, bagCache, tourConfig, victoryBagConfig, shopCache, analytics)
    {
    }

    protected override void SendAnalytics(EndMatchPlayerResult playerResult, int coinsVariation, int opponentScore, bool playerWonGame)
    {
        // A win reports the opponent's score and a loss reports the player's own score. Unlike the
        // tour handler, nothing is sent when there is no bag.
        if (playerWonGame)
        {
            _analytics.TutorialWonMatch(opponentScore);
        }
        else
        {
            _analytics.TutorialLostMatch(playerResult.Score);
        }

        _analytics.CoinsVariation(coinsVariation, playerWonGame ? "MatchWon" : "MatchLost");
        _analytics.TrophiesVariation((int)playerResult.TrophiesAbsolute, (int)playerResult.TrophiesDiff);

        if (HasBagPrize(playerResult))
        {
            _analytics.TutorialNewBag(playerResult.Prize.BagType, playerResult.Prize.TourId);
        }
    }
}
