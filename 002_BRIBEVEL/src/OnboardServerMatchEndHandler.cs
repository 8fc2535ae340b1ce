/*
 * Builds a two-player end-of-match result on the client from match data, the local player cache
 * and an optional reward JSON, without calling a server. Parse first works out which profile
 * belongs to the local player and creates zeroed results for both sides that carry their scores.
 * It then reads reward amounts from a "reward" object when one is present, falling back to 500
 * coins and 5 trophies. Finally it writes currency, trophy and prize values into the winner's
 * result through SetupWinner. UploadReplay uploads nothing and returns an empty string.
 */
using System.Collections.Generic;
using CustomExtensions;
using UnityEngine;

public class OnboardServerMatchEndHandler : IMatchServerEndMatchHandler
{
    private MatchData _matchData;
    private IMetagamePlayerCacheReadonly _playerCache;
    
    public OnboardServerMatchEndHandler(MatchData matchData, IMetagamePlayerCacheReadonly playerCache)
    {
        _matchData = matchData;
        _playerCache = playerCache;
    }
    
    public string UploadReplay(string matchId, Replay replay)
    {
        return string.Empty;
    }
    public MatchEndedMessage Parse(SimpleJson.JsonObject rewardJson, IDictionary<Team, int> scores)
    {
        // Any public id other than P1's makes P2 the local profile, and both lines use the same
        // test, so one profile is always "mine" and the other the enemy's.
        PlayerGameplayProfile myProfile = _playerCache.PublicId.Equals(_matchData.P1.PlayerId) ? _matchData.P1 : _matchData.P2;
        PlayerGameplayProfile enemyProfile = _playerCache.PublicId.Equals(_matchData.P1.PlayerId) ? _matchData.P2 : _matchData.P1;

        var myPlayerResult = new EndMatchPlayerResult(
            myProfile.PlayerId,
            myProfile.Name,
            0,
            0,
            0,
            0,
            (short)scores[myProfile.Team],
            _matchData.TourId,
            new EndMatchPrize(),
            new MatchEndOfferMessage(),
            new MatchEndArenaOfferMessage(),false);

        var enemyPlayerResult = new EndMatchPlayerResult(
            enemyProfile.PlayerId,
            enemyProfile.Name,
            0,
            0,
            0,
            0,
            (short)scores[enemyProfile.Team],
            _matchData.TourId,
            new EndMatchPrize(),
            new MatchEndOfferMessage(),
            new MatchEndArenaOfferMessage(),false);
        
        // These defaults apply only when no reward object is present; a reward object overrides
        // both values.
        long softCurrencyDelta = 500;
        long trophiesDelta = 5;
        EndMatchPrize prize = new EndMatchPrize();

        if (rewardJson != null && rewardJson.ContainsKey("reward")) {
            
            rewardJson = rewardJson.Get<SimpleJson.JsonObject>("reward");
            
            trophiesDelta = rewardJson.Get<int>("trophies");
            softCurrencyDelta = rewardJson.Get<int>("softCurrency");

            SimpleJson.JsonObject chest = rewardJson.Get<SimpleJson.JsonObject>("chest");
            prize.BagSlot = chest.Get<short>("Position");
            prize.BagType = chest.Get<string>("subType");
            prize.TourId = "Tour1";
        }

        // A tie falls through to the else branch, so the enemy is set up as the winner. Its
        // before-values are 0, so its totals equal the deltas, for example 5 trophies.
        if (scores[myProfile.Team] > scores[enemyProfile.Team]) {
            SetupWinner(
                ref myPlayerResult,
                softCurrencyDelta,
                trophiesDelta,
                _playerCache.Coins,
                _playerCache.Trophies,
                prize);
        }
        else {
            SetupWinner(
                ref enemyPlayerResult,
                softCurrencyDelta,
                trophiesDelta,
                0,
                0,
                prize);
        }
        
        return new MatchEndedMessage(new List<EndMatchPlayerResult>(2) {myPlayerResult, enemyPlayerResult}.ToArray());
    }
    
    /// <summary>
    /// Copies the prize into the result and sets each total as the before-value plus the delta, for
    /// example 1200 coins before plus a 500 delta gives 1700.
    /// </summary>
    private void SetupWinner(
        ref EndMatchPlayerResult winner,
        long softCurrencyDelta,
        long trophiesDelta,
        long softCurrencyBefore, 
        long trophiesBefore,
        EndMatchPrize prize
    )
    {
        winner.Prize = prize;
        winner.CoinsAbsolute = softCurrencyBefore + softCurrencyDelta;
        winner.CoinsDiff = softCurrencyDelta;
        winner.TrophiesAbsolute = trophiesBefore + trophiesDelta;
        winner.TrophiesDiff = trophiesDelta;
    }

    private void SetupLoser(
        ref EndMatchPlayerResult loser,
        long softCurrencyDelta,
        long trophiesDelta,
        long softCurrencyBefore, 
        long trophiesBefore
        )
    {
        // Totals are clamped at zero after the int cast, so 3 trophies minus 5 gives 0, while the
        // diff keeps the full negative delta.
        loser.CoinsAbsolute = Mathf.Max(0, (int)(softCurrencyBefore - softCurrencyDelta));
        loser.CoinsDiff = - softCurrencyDelta;
        loser.TrophiesAbsolute = Mathf.Max(0, (int)(trophiesBefore - trophiesDelta));
        loser.TrophiesDiff = - trophiesDelta;
    }
}
