/*
 * Holds the seed, time scale and both gameplay profiles of a match, and translates between a
 * player's public PlayerId and the short in-match Id. Because this is a struct, every lookup
 * method builds a new two-entry dictionary on each call. When both players share a key, the
 * indexer assignment lets P2 overwrite P1.
 */
using System;
using System.Collections.Generic;

public struct MatchData {
  public int Seed;
  public string MatchId;
  public float TimeScale;
  public string TourId;

  public PlayerGameplayProfile P1;
  public PlayerGameplayProfile P2;

  public MatchData(string matchId, string tourId, int seed, float timeScale, PlayerGameplayProfile p1, PlayerGameplayProfile p2) {
    MatchId = matchId;
    TourId = tourId;

    Seed = seed;
    TimeScale = timeScale;
    P1 = p1;
    P2 = p2;
  }

  /// <summary>
  /// Goes from public id to short game id to profile. An unknown publicId throws
  /// KeyNotFoundException.
  /// </summary>
  public PlayerGameplayProfile GetPlayerGameplayProfile(string publicId) {
    short gameId = GameIds()[publicId];

    return Profiles()[gameId];
  }

  public IDictionary<String, short> GameIds() {
    Dictionary<String, short> profiles = new Dictionary<String, short>(2);

    profiles[P1.PlayerId] = P1.Id;
    profiles[P2.PlayerId] = P2.Id;

    return profiles;
  }

  public IDictionary<Team, short> GameIdsByTeam() {
    Dictionary<Team, short> profiles = new Dictionary<Team, short>(2);

    profiles[P1.Team] = P1.Id;
    profiles[P2.Team] = P2.Id;

    return profiles;
  }

  public IDictionary<short, String> MetagameIds() {
    Dictionary<short, String> profiles = new Dictionary<short,string>(2);

    profiles[P1.Id] = P1.PlayerId;
    profiles[P2.Id] = P2.PlayerId;

    return profiles;
  }

  public IDictionary<short, PlayerGameplayProfile> Profiles() {
    Dictionary<short, PlayerGameplayProfile> profiles = new Dictionary<short, PlayerGameplayProfile>(2);

    profiles[P1.Id] = P1;
    profiles[P2.Id] = P2;

    return profiles;
  }

  /// <summary>
  /// True if either PlayerId equals the string form of Guid.Empty. A null PlayerId throws
  /// NullReferenceException.
  /// </summary>
  public bool IsBotMatch()
  {
    return (P1.PlayerId.Equals(Guid.Empty.ToString()) || P2.PlayerId.Equals(Guid.Empty.ToString()));
  }
}
