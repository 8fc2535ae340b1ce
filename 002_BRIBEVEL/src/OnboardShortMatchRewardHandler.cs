/*
 * Sends the analytics for a short onboarding match after the base class has updated the caches:
 * the tutorial win-screen event, the coin and trophy changes, and the standard new-bag event when
 * a bag was won.
 */
using UnityEngine;

public class OnboardShortMatchRewardHandler : MatchRewardHandler
{
    public OnboardShortMatchRewardHandler(MetagamePlayerCache playerCache, MetagameOneTimeOfferCache oneTimeOfferCache, MetagameBagCache bagCache, MetagameTourConfig tourConfig, VictoryBagConfig victoryBagConfig, MetagamePlayerShopCache shopCache, ITennisAnalytics analytics) : base(playerCache, oneTimeOfferCache, bagCache, tourConfig, victoryBagConfig, shopCache, analytics)
    {
    }

    protected override void SendAnalytics(EndMatchPlayerResult playerResult, int coinsVariation, int opponentScore, bool playerWonGame)
    {
        // Sent before the result is checked, so a loss also reports the win screen.
        _analytics.TutorialWinScreen();

        _analytics.CoinsVariation(coinsVariation, playerWonGame ? "MatchWon" : "MatchLost");
        _analytics.TrophiesVariation((int)playerResult.TrophiesAbsolute, (int)playerResult.TrophiesDiff);

        if (HasBagPrize(playerResult))
        {
            _analytics.NewBag(playerResult.Prize.BagType, playerResult.Prize.TourId);
        }
    }
}
