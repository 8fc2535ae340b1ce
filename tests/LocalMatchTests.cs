using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A local client and a local server joined by the project's Loopback in one process, built by
// LocalClientServerFactory as the local and replayed matches build them: the client's join
// reaches the handler the server registered for it, and the server's answer reaches the client,
// both as the bytes their Serialize wrote.
[Collection("PlayerLoop")]
public class LocalMatchTests {
  [Fact]
  public void LocalClientJoinReachesLocalServerHandlerAndPrepareComesBack() {
    var factory = new LocalClientServerFactory(new CoroutineWrapper("LocalMatchTests"));
    Loopback loopback = factory.CreateLoopback();
    LocalGameplayServer server = loopback.Server;

    JoinMatchMessage joined = null;
    server.RegisterHandler(GameplayMsg.JoinMatch, msg => {
      joined = msg.ReadMessage<JoinMatchMessage>();
      var prepare = new PrepareMatchMessage { Seed = 77, GameIds = new Dictionary<string, short> { { "player", 1 } } };
      server.Send(GameplayMsg.PrepareMatch, prepare, new[] { msg.conn.connectionId });
    });

    IGameplayClient client = factory.CreateLocalGameplayClient(loopback);
    bool beforeJoin = false;
    PrepareMatchMessage prepared = null;
    client.Connect("token-1", () => beforeJoin = true, m => prepared = m, e => Assert.Fail(e.Message));
    for (int i = 0; i < 20 && prepared == null; i++) PlayerLoop.Tick(0.02f);

    Assert.True(beforeJoin);
    Assert.Equal("token-1", joined.AccessToken);
    Assert.Equal(77, prepared.Seed);
    Assert.Equal((short)1, prepared.GameIds["player"]);

    // Once the server drops its handler, the client's messages go nowhere.
    server.UnregisterHandler(GameplayMsg.JoinMatch);
    joined = null;
    client.Reconnect();
    PlayerLoop.RunFrames(5, 0.02f);
    Assert.Null(joined);
    client.Disconnect();
  }

  // The match's own rule for a joining player: the local match server admits the client by its
  // access token and prepares it with the match's game ids and seed.
  [Fact]
  public void PlayerJoiningLocalMatchIsPreparedWithTheMatchGameIdsAndSeed() {
    var factory = new LocalClientServerFactory(new CoroutineWrapper("LocalMatchTests"));
    Loopback loopback = factory.CreateLoopback();
    LocalGameplayMatchRouter router = factory.CreateLocalGameplayMatchRouter(loopback);

    var p1 = new PlayerServerMatchmakingProfile("p1", "token-p1", "One", 10, Team.A, new PhysicsAttributes(), new ServerItem[0]);
    var p2 = new PlayerServerMatchmakingProfile("p2", "token-p2", "Two", 20, Team.B, new PhysicsAttributes(), new ServerItem[0]);
    var matchmaking = new ServerMatchmakingData("m1", "Tour1", 1f, p1, p2, new List<BotProfile>(), 0);
    MatchData matchData = MatchDataFactory.CreateMatchData(matchmaking.MatchmakingData(),
      new Dictionary<string, short> { { "p1", 1 }, { "p2", 2 } }, 1234);
    GameplayMatchServer matchServer = factory.CreateLocalMatchServer(matchData, matchmaking, router);
    Assert.True(matchServer.CanConnect("token-p2"));
    Assert.False(matchServer.CanConnect("p2"));

    IGameplayClient client = factory.CreateLocalGameplayClient(loopback);
    PrepareMatchMessage prepared = null;
    client.Connect("token-p2", null, m => prepared = m, e => Assert.Fail(e.Message));
    for (int i = 0; i < 20 && prepared == null; i++) PlayerLoop.Tick(0.02f);

    Assert.Equal(1234, prepared.Seed);
    Assert.Equal((short)1, prepared.GameIds["p1"]);
    Assert.Equal((short)2, prepared.GameIds["p2"]);
    Assert.Equal(1, matchServer.GetConnectionCount());
    client.Disconnect();
  }

  // The match server turns the backend's create-match payload into its matchmaking data: both
  // players with their access tokens, the bot playing with the physics of its bot spec (sent as a
  // JSON string), and the time scale as the inverse of the slowdown.
  [Fact]
  public void CreateMatchPayloadMakesServerMatchmakingData() {
    var payload = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(
      "{\"roomIndex\":3,\"slowdownFactor\":2,\"matchId\":\"m2\"," +
      "\"teamA\":[{\"publicId\":\"p1\",\"tourId\":\"Tour1\",\"name\":\"One\",\"accessToken\":\"token-p1\",\"trophies\":5,\"items\":[]}]," +
      "\"teamB\":[{\"publicId\":\"bot\",\"tourId\":\"Tour1\",\"name\":\"Bot\",\"accessToken\":\"token-bot\",\"trophies\":0,\"items\":[]}]," +
      "\"botPublicIds\":[\"bot\"]," +
      "\"botSpec\":\"{\\\"bot\\\":{\\\"decisionTypes\\\":{\\\"moveDecisionType\\\":1,\\\"strokeDecisionType\\\":1}," +
      "\\\"physics\\\":{\\\"speed\\\":4,\\\"stamina\\\":150,\\\"height\\\":1.8,\\\"reach\\\":1,\\\"maxShotSpeed\\\":50}}}\"}");

    ServerMatchmakingData data = new ServerMatchmakingDataFactory(new ItemConfigCollection(), null).CreateMatchmakingData(payload);

    Assert.Equal("m2", data.MatchId);
    Assert.Equal("Tour1", data.TourId);
    Assert.Equal(0.5f, data.TimeScale);
    Assert.Equal(3, data.RoomIndex);
    Assert.Equal("p1", data.GetAccessTokens()["token-p1"]);
    Assert.Equal("bot", data.GetAccessTokens()["token-bot"]);
    Assert.Equal(Team.B, data.P2.Team);
    Assert.Equal(4f, data.P2.Physics.CharacterSpeed);
    Assert.Equal(150f, data.P2.Physics.Stamina);
    BotProfile bot = Assert.Single(data.BotProfiles);
    Assert.Equal("bot", bot.BotId);
    Assert.Equal(BotProfile.StrokeDecisionType.RandomReturnBall, bot.StrokeType);
    Assert.Equal(BotProfile.MoveDecisionType.AutomaticWalkFast, bot.MoveType);
  }
}
