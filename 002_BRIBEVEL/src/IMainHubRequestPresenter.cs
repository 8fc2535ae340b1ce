/*
 * Presenter given one callback per request kind through SetCallbacks; PresentRequest presents a
 * request through them.
 */
using System;

public interface IMainHubRequestPresenter
{
    void SetCallbacks(
        Action presentRating,
        Action presentChangeLeague,
        Action<string> presentDoubleLossOffer,
        Action<LeagueRanking, int, int> presentLeagueRankUp,
        Action<int, string> presentOpenPendingChest);
    void PresentRequest();
}
