/*
 * Turns matchmaking data into MatchData by giving each profile the short game id looked up by
 * PlayerId. gameIds must contain both PlayerIds, or KeyNotFoundException is thrown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class MatchDataFactory {
  public static MatchData CreateMatchData(MatchmakingData matchmakingData, IDictionary<string, short> gameIds, int seed) {
    PlayerMatchmakingProfile P1 = matchmakingData.P1;
    PlayerMatchmakingProfile P2 = matchmakingData.P2;

    PlayerGameplayProfile p1 = new PlayerGameplayProfile(gameIds[P1.PlayerId], P1);
    PlayerGameplayProfile p2 = new PlayerGameplayProfile(gameIds[P2.PlayerId], P2);

    return new MatchData(matchmakingData.MatchId, matchmakingData.TourId, seed, matchmakingData.TimeScale, p1, p2);
  }
}
