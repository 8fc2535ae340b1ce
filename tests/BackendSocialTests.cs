using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using Pitaya;
using SimpleJson;
using UnityEngine;
using Xunit;

// The backend stand-in's leagues, rankings, battle log, friends, ads and accounts routes, taken
// through the project's own clients after a startup that created the player. The other players
// are those of Data/Backend/players.json.
[Collection("PlayerLoop")]
public class BackendSocialTests : IDisposable {
  readonly string _temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
  MetagameClient _client;
  MetagameClientQueue _queue;
  MetagameCacheCollection _caches;

  public BackendSocialTests() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    PlayerLoop.Reset();
    Application.dataPath = Path.Combine(root, "002_BRIBEVEL", "Data");
    Application.persistentDataPath = Path.Combine(_temp, "persistent");
    Application.temporaryCachePath = Path.Combine(_temp, "cache");
    LocalBackend.StatePath = null;
    Start();
  }

  public void Dispose() {
    _client.Disconnect();
    _client.Destroy();
    PlayerLoop.Reset();
    if (Directory.Exists(_temp)) Directory.Delete(_temp, true);
  }

  // The new player (no coins earned yet, no trophies) is last of the eight beginner players in its
  // league, which ranks by earnings, and last of all in the global ranking, which ranks by trophies.
  [Fact]
  public void LeagueAndGlobalRankingsPlaceThePlayerAmongTheOtherPlayers() {
    var leagues = new MetagameLeaguesClient(_client, _caches.LeagueCache, _caches.PlayerCache, _caches.BagCache);
    LeagueRanking league = default;
    bool got = false;
    leagues.GetTopnLeague(r => { league = r; got = true; });
    Assert.True(PlayerLoop.RunUntil(() => got, 0.02f, 10));
    Assert.Equal(9, league.Entries.Count);
    Assert.Equal((3, 0), (league.Promotion, league.Demotion));
    Assert.Equal(new[] { "Dario", "Greta", "Bruno" }, league.Entries.Take(3).Select(e => e.Name));
    Assert.Equal(Enumerable.Range(1, 9), league.Entries.Select(e => e.Rank));
    Assert.True(league.Entries[8].IsPlayer);
    Assert.Equal(9, _caches.LeagueCache.PlayerCurrentPosition());

    var ranking = new MetagameRankingClient(_queue, _caches.PlayerCache);
    List<RankingEntry> top = null, around = null;
    ranking.GetGlobalRanking(r => top = r, (m, d) => Assert.Fail(m));
    ranking.GetGlobalRankingAroundPlayer(r => around = r, (m, d) => Assert.Fail(m));
    Assert.True(PlayerLoop.RunUntil(() => top != null && around != null, 0.02f, 10));
    // The top twenty of the 25 players leave the player out; the ranking around it has it last,
    // under the five above it.
    Assert.Equal(20, top.Count);
    Assert.Equal(("Yara", 1015), (top[0].Name, top[0].Trophies));
    Assert.DoesNotContain(top, e => e.IsPlayer);
    Assert.Equal(Enumerable.Range(20, 6), around.Select(e => e.Rank));
    Assert.True(around.Last().IsPlayer);
  }

  // Before the week ends the league can't change; once it has, the player's place gives its reward
  // bags and, in the promotion zone, the next league.
  [Fact]
  public void ChangeLeagueWaitsForTheWeeksEndThenRewardsAndPromotesTheTopPlaces() {
    var leagues = new MetagameLeaguesClient(_client, _caches.LeagueCache, _caches.PlayerCache, _caches.BagCache);
    bool failed = false;
    leagues.ChangeLeague((c, r, l) => Assert.Fail("changed"), () => failed = true);
    Assert.True(PlayerLoop.RunUntil(() => failed, 0.02f, 10));

    // The week ended yesterday; the player's win in it earned more coins than any beginner player.
    string publicId = _caches.PlayerCache.PublicId;
    EditPlayer(player => {
      ((JsonObject)player["league"])["validUntil"] = DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-ddTHH:mm:ssZ");
      player["matchHistory"] = new JsonArray { Match(DateTime.UtcNow.AddDays(-2), Member(publicId, 300), Member("00000000-0000-4000-8000-000000000001", 0)) };
    });
    IList<MetagameMatchBag> bags = null;
    LeagueRanking lastWeek = default;
    PlayerLeagueInfo info = default;
    leagues.ChangeLeague((c, r, l) => { bags = c; lastWeek = r; info = l; }, () => Assert.Fail("not changed"));
    Assert.True(PlayerLoop.RunUntil(() => bags != null, 0.02f, 10));

    Assert.True(lastWeek.Entries[0].IsPlayer);
    Assert.Equal(300, lastWeek.Entries[0].Earnings);
    Assert.Equal("rookie", info.Type);
    Assert.Equal("rookie", _caches.LeagueCache.Type);
    Assert.False(_caches.LeagueCache.LeagueExpired());
    Assert.Equal(new[] { ("gold", "tour_1") }, bags.Select(b => (b.Type, b.TourId)));
    Assert.Equal("gold", _caches.BagCache.PeekNextPendingChestType());
  }

  // The battle log lists the matches kept for the player, newest first, from its own side.
  [Fact]
  public void BattleLogListsThePlayersMatchesNewestFirst() {
    string publicId = _caches.PlayerCache.PublicId;
    string opponent = "00000000-0000-4000-8000-000000000002";
    EditPlayer(player => player["matchHistory"] = new JsonArray {
      Match(DateTime.UtcNow.AddHours(-2), Member(opponent, 50), Member(publicId, 0)),
      Match(DateTime.UtcNow.AddHours(-1), Member(publicId, 50), Member(opponent, 0)),
    });
    IList<BattleLogEntry> log = null;
    new MetagameBattleLogClient(_queue, _caches.BattleLogCache).GetBattleLogs(l => log = l, (c, d) => Assert.Fail(c));
    Assert.True(PlayerLoop.RunUntil(() => log != null, 0.02f, 10));

    Assert.Equal(new[] { true, false }, log.Select(e => e.victory));
    Assert.Equal(new[] { 50, 0 }, log.Select(e => e.matchCoinsReward));
    Assert.Equal("file:///replays/" + publicId + ".rep", log[0].matchReplayUrl);
    Assert.Equal("character_anna", log[0].playerDeck[0].id);
  }

  // With no player kept, the battle log, the global ranking and the video's reward fail to the
  // caller's failure callback.
  [Fact]
  public void WithNoPlayerKeptTheRoutesFailToTheirCallers() {
    LocalBackend.Reset();
    string battleLog = null, ranking = null, video = null;
    new MetagameBattleLogClient(_queue, _caches.BattleLogCache).GetBattleLogs(l => Assert.Fail("listed"), (c, d) => battleLog = c);
    new MetagameRankingClient(_queue, _caches.PlayerCache).GetGlobalRanking(r => Assert.Fail("ranked"), (m, d) => ranking = m);
    using (WatchedVideo()) new TennisAds(_client, _caches.PlayerCache).GetFreeCoins(p => Assert.Fail("paid"), m => video = m);
    Assert.True(PlayerLoop.RunUntil(() => battleLog != null && ranking != null && video != null, 0.02f, 10));
    Assert.Equal(("TEN-404", "player not found"), (battleLog, video));
    Assert.Equal(100, _caches.PlayerCache.Coins);
  }

  // An invitation to another player is kept with the player (a later start still lists it) until
  // cancelled; an invitation the backend doesn't hold can't be joined. Friends are found by their
  // Facebook ids and ranked by trophies.
  [Fact]
  public void FriendMatchInvitationIsKeptUntilCancelledAndAnUnknownOneCannotBeJoined() {
    var requests = new MetagameBattleRequestsClient(_client, _queue, null, _caches.BattleRequestsCache);
    JsonObject sent = null;
    requests.SendRequestMatch("00000000-0000-4000-8000-000000000002", "Tour1", d => sent = d, () => Assert.Fail("not sent"));
    Assert.True(PlayerLoop.RunUntil(() => sent != null, 0.02f, 10));
    string matchId = (string)sent["friendMatchId"];
    Assert.Equal("Bruno", requests.GetRequests().Single().TeamB.Name);

    Restart();
    requests = new MetagameBattleRequestsClient(_client, _queue, null, _caches.BattleRequestsCache);
    Assert.Equal(matchId, requests.GetRequests().Single().MatchId);
    bool refused = false, cancelled = false;
    requests.SendAcceptRequest("no-such-match", d => Assert.Fail("joined"), () => refused = true);
    requests.SendCancelRequest(matchId, d => cancelled = true, () => Assert.Fail("not cancelled"));
    Assert.True(PlayerLoop.RunUntil(() => refused && cancelled, 0.02f, 10));
    Assert.Empty(requests.GetRequests());
    Restart();
    Assert.Empty(_caches.BattleRequestsCache.GetRequests());

    List<RankingEntry> friends = null;
    var profiles = new[] { "fb-1000", "fb-1003", "fb-5555" }.Select(id => new FacebookUserProfile(id, id, true)).ToArray();
    new MetagameFriendsClient(_queue, _caches.PlayerCache).GetFriendsRanking(profiles, f => friends = f, (m, d) => Assert.Fail(m));
    Assert.True(PlayerLoop.RunUntil(() => friends != null, 0.02f, 10));
    Assert.Equal(new[] { ("Dario", 1), ("Ada", 2) }, friends.Select(f => (f.Name, f.Rank)));
  }

  // No video is watched, so nothing is paid; a watched video's coins come from the ads config. Linking a signed-in Facebook account goes as
  // the game's sync client takes it: the account has no player yet (a 400), so the player is linked
  // to it, and from then on the account gives back the player's credentials.
  [Fact]
  public void VideoGivesTheAdsConfigsCoinsAndASignedInAccountIsLinkedThenRecoversThePlayer() {
    int prize = 0;
    new TennisAds(_client, _caches.PlayerCache).GetFreeCoins(p => prize = p, m => Assert.Fail(m));
    Assert.False(PlayerLoop.RunUntil(() => prize != 0, 0.02f, 10));
    using (WatchedVideo()) new TennisAds(_client, _caches.PlayerCache).GetFreeCoins(p => prize = p, m => Assert.Fail(m));
    Assert.True(PlayerLoop.RunUntil(() => prize != 0, 0.02f, 10));
    Assert.Equal((20, 120), (prize, _caches.PlayerCache.Coins));

    // Only the test signs in.
    var token = (AccessToken)typeof(AccessToken).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(string), typeof(string) })
        .Invoke(new object[] { "token", "fb-4242" });
    PropertyInfo current = typeof(AccessToken).GetProperty("CurrentAccessToken");
    current.SetValue(null, token);
    try {
      _client.ReconnectedCallback = c => _queue.ResumeRequests();
      var sync = new MetagameSyncClient(_queue, _caches.PlayerCache, Defines.environment);
      var facebook = MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderFacebook;
      bool linked = false;
      sync.SyncAccount(facebook, i => Assert.Fail("conflict"), n => Assert.Fail("already synced"), n => linked = true, () => Assert.Fail("not linked"));
      Assert.True(PlayerLoop.RunUntil(() => linked, 0.02f, 20));
      Assert.Equal("fb-4242", _caches.PlayerCache.GetSyncProviderId(facebook));

      PlayerRecoveryInfo? account = null;
      sync.GetAccount(facebook, i => account = i, () => Assert.Fail("no account"), true);
      Assert.True(PlayerLoop.RunUntil(() => account != null, 0.02f, 10));
      Assert.Equal(_caches.PlayerCache.PublicId, account.Value.PublicId);
    } finally {
      current.SetValue(null, null);
    }
  }

  // No ad network is linked: only the test's own video, ready and watched to its end, is shown.
  sealed class Video : BRIBEVEL.Modules.AdsModule.IVideo, IDisposable {
    static readonly List<BRIBEVEL.Modules.AdsModule.IVideo> s_Videos = (List<BRIBEVEL.Modules.AdsModule.IVideo>)typeof(BRIBEVEL.Modules.Ads)
        .GetField("_videos", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    public Video() { s_Videos.Add(this); }
    public string Id => "test";
    public void Initialize() { }
    public bool IsReady() => true;
    public void Show(string placement, Action<bool> completed) => completed(true);
    public void Dispose() => s_Videos.Remove(this);
  }

  static IDisposable WatchedVideo() => new Video();

  void Start() {
    var player = new Player(Defines.environment);
    _client = new MetagameClient(Defines.metagameUrl, Defines.metagamePort, new PitayaClient());
    bool connected = false;
    _client.ConnectedCallback = c => connected = true;
    _client.Connect();
    Assert.True(PlayerLoop.RunUntil(() => connected, 0.02f, 10));
    _queue = new MetagameClientQueue(_client);
    var loader = new MetagameLoaderClient(player, new MetagameLoginClient(_client),
        new MetagameConfigClient(_client, Resources.Load<DownloadableConfigs>("DownloadableConfigs")),
        new MetagameShopClient(_client, _queue, null, null, null, null, null, null, null), null);
    bool loaded = false;
    loader.Load((c, configs, rejoin, clock) => { _caches = c; loaded = true; },
        code => Assert.Fail(code), (url, env) => Assert.Fail("redirected"), () => Assert.Fail("update"), () => Assert.Fail("maintenance"));
    Assert.True(PlayerLoop.RunUntil(() => loaded, 0.02f, 10));
  }

  void Restart() {
    _client.Disconnect();
    _client.Destroy();
    Start();
  }

  // Changes the player kept in the backend's state file, which the backend then reads again.
  static void EditPlayer(Action<JsonObject> edit) {
    var state = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(LocalBackend.StatePath));
    edit((JsonObject)state["player"]);
    File.WriteAllText(LocalBackend.StatePath, state.ToString());
    LocalBackend.StatePath = null;
  }

  // A match history entry as LocalBackend.RecordMatch documents it.
  static JsonObject Match(DateTime createdAt, JsonObject winner, JsonObject loser) {
    return new JsonObject {
      { "createdAt", createdAt.ToString("yyyy-MM-ddTHH:mm:ssZ") }, { "replayUrl", "file:///replays/" + winner["publicId"] + ".rep" },
      { "validReplay", true }, { "winnerPoints", 2L }, { "loserPoints", 1L },
      { "winnerTeam", new JsonArray { winner } }, { "loserTeam", new JsonArray { loser } },
    };
  }

  static JsonObject Member(string publicId, long coins) {
    return new JsonObject {
      { "publicId", publicId }, { "name", publicId }, { "trophies", 30L }, { "tourId", "tour_1" },
      { "items", new JsonArray { new JsonObject { { "id", "character_anna" }, { "level", 0L } } } },
      { "reward", new JsonObject { { "softCurrency", coins }, { "trophies", 30L } } },
    };
  }
}
