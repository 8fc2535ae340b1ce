using UnityEngine;
using Xunit;

// A match client and a match server in one process, as in the online developer scene: the
// project's GameClient connects to a GameplayServer over BRIBEVEL.Server, and the messages cross
// as the bytes their Serialize wrote.
[Collection("PlayerLoop")]
public class NetworkTests {
  // No socket is opened: the port is only a key in the networking stand-in's table.
  const int Port = 47001;

  static void Frame(GameplayServer server) {
    server.Update();
    PlayerLoop.Tick(0.02f);
  }

  [Fact]
  public void GameClientMessageReachesGameplayServerHandlerAndBack() {
    var server = new GameplayServer(new BRIBEVEL.Server(new CoroutineWrapper("NetworkTests")));
    server.Initialize(Port);
    JoinMatchMessage received = null;
    int joined = -1;
    server.RegisterHandler(GameplayMsg.JoinMatch, msg => {
      received = msg.ReadMessage<JoinMatchMessage>();
      joined = msg.conn.connectionId;
      var prepare = new PrepareMatchMessage { Seed = 77 };
      prepare.GameIds[received.AccessToken] = 2;
      server.Send(GameplayMsg.PrepareMatch, prepare, new[] { msg.conn.connectionId });
    });

    var client = new GameClient();
    PrepareMatchMessage prepared = null;
    client.On<PrepareMatchMessage>(GameplayMsg.PrepareMatch, m => prepared = m);
    bool connected = false, failed = false;
    client.Connect("localhost", Port, () => connected = true, () => failed = true);
    for (int i = 0; i < 10 && !connected && !failed; i++) Frame(server);
    Assert.True(connected);

    client.Send(GameplayMsg.JoinMatch, new JoinMatchMessage { MatchId = "match-1", AccessToken = "token-é" });
    for (int i = 0; i < 10 && prepared == null; i++) Frame(server);

    Assert.Equal("match-1", received.MatchId);
    Assert.Equal("token-é", received.AccessToken);
    Assert.Equal(2, prepared.GameIds["token-é"]);
    Assert.Equal(77, prepared.Seed);

    // One writer, serialized once, for the listed connections: framed as the message it is.
    prepared = null;
    server.SendMessage(GameplayMsg.PrepareMatch, new PrepareMatchMessage { Seed = 78 }, new[] { joined });
    for (int i = 0; i < 10 && prepared == null; i++) Frame(server);
    Assert.Equal(78, prepared.Seed);
    client.Disconnect();
    server.Stop();
  }

  [Fact]
  public void GameClientConnectToPortNobodyListensOnFails() {
    var client = new GameClient();
    bool connected = false, failed = false;
    client.Connect("localhost", Port + 1, () => connected = true, () => failed = true);
    for (int i = 0; i < 10 && !failed; i++) PlayerLoop.Tick(0.02f);
    Assert.True(failed);
    Assert.False(connected);
  }
}
