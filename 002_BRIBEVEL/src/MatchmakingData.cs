/// <summary>
/// Stores a match's id, tour, time scale and two player profiles as read-only values.
/// MatchmakingData adds lookups by player id, and the server subclass reuses the same fields with
/// its own profile type.
/// </summary>
public class MatchmakingDataBase <T> where T : PlayerMatchmakingProfile {
  protected string _matchId; public string MatchId          { get { return _matchId; } }
  protected string _tourId;  public string TourId           { get { return _tourId; } }
  protected float _timeScale; public float TimeScale           { get { return _timeScale; } }
  protected T _p1;            public T P1                     { get { return _p1; } }
  protected T _p2;            public T P2                     { get { return _p2; } }

  public MatchmakingDataBase(string matchId, string tourId, float timeScale, T p1, T p2) {
    _matchId = matchId;
    _tourId = tourId;
    _timeScale = timeScale;
    _p1 = p1;
    _p2 = p2;
  }
}

public class MatchmakingData : MatchmakingDataBase<PlayerMatchmakingProfile> {
  public MatchmakingData(string matchId, string tourId, float timeScale, PlayerMatchmakingProfile p1, PlayerMatchmakingProfile p2) : base(matchId, tourId, timeScale, p1, p2) {}

  /// <summary>
  /// Any id that is not P1's, including one unknown to the match, returns P1.
  /// </summary>
  public PlayerMatchmakingProfile GetOpponentProfile(string myId) {
    if (myId.Equals(_p1.PlayerId)) {
      return _p2;
    }

    return _p1;
  }

  /// <summary>
  /// Any id that is not P1's returns P2, so an unknown id yields P2 rather than null.
  /// </summary>
  public PlayerMatchmakingProfile GetPlayerProfile(string myId) {
    if (myId.Equals(_p1.PlayerId)) {
      return _p1;
    }

    return _p2;
  }
}
