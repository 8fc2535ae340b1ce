/*
 * Server-side matchmaking data that adds bot profiles and a room index to the shared match fields.
 * It can also produce the plain MatchmakingData used by gameplay.
 */
using System.Collections;
using System.Collections.Generic;
using CustomExtensions;

public class ServerMatchmakingData : MatchmakingDataBase<PlayerServerMatchmakingProfile> {
  IList<BotProfile> _botProfiles;
  public IList<BotProfile> BotProfiles { get { return _botProfiles; } }

  public int RoomIndex;

  public ServerMatchmakingData(string matchId, string tourId,
    float timeScale,
    PlayerServerMatchmakingProfile p1, PlayerServerMatchmakingProfile p2,
    IList<BotProfile> botProfiles, int roomIndex) : base(matchId, tourId, timeScale, p1, p2) {
    _botProfiles = botProfiles;
    RoomIndex = roomIndex;
  }

  /// <summary>
  /// Keys are access tokens and values are player ids. If both players share a token, P2's id
  /// overwrites P1's.
  /// </summary>
  public IDictionary<string, string> GetAccessTokens() {
    IDictionary<string, string> playerIdByAccessToken = new Dictionary<string, string>(2);

    playerIdByAccessToken[P1.AccessToken] = P1.PlayerId;
    playerIdByAccessToken[P2.AccessToken] = P2.PlayerId;

    return playerIdByAccessToken;
  }

  /// <summary>
  /// Leaves out the bot profiles and the room index. The server profiles are passed as the base
  /// PlayerMatchmakingProfile type.
  /// </summary>
  public MatchmakingData MatchmakingData() {
    return new MatchmakingData(_matchId, _tourId, _timeScale, _p1, _p2);
  }
}
