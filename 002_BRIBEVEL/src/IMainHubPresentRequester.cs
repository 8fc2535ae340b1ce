/// <summary>
/// Asks the main hub to present a rating, a league change, a double-offer loss for a tour, a league
/// rank-up from an old to a new position, or a pending chest; one request kind can be forgotten.
/// </summary>
public interface IMainHubPresentRequester
{
    void RequestPresentRating();
    void RequestPresentChangeLeague();
    void RequestPresentDoubleOfferLoss(string tourId);
    void RequestPresentLeagueRankUp(
		LeagueRanking ranking,
		int oldPos,
		int newPos);
    void ForgetPresentLeagueRankUpRequest();
    void RequestOpenPendingChest(int index, string bagType);
}
