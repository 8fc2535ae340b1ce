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
    PreEmojiInputComponent received = null;
    server.RegisterHandler(GameplayMsg.Emoji, msg => {
      received = msg.ReadMessage<PreEmojiInputComponent>();
      server.Send(GameplayMsg.Emoji, received, new[] { msg.conn.connectionId });
    });

    var client = new GameClient();
    PreEmojiInputComponent echoed = null;
    client.On<PreEmojiInputComponent>(GameplayMsg.Emoji, m => echoed = m);
    bool connected = false, failed = false;
    client.Connect("localhost", Port, () => connected = true, () => failed = true);
    for (int i = 0; i < 10 && !connected && !failed; i++) Frame(server);
    Assert.True(connected);

    client.Send(GameplayMsg.Emoji, new PreEmojiInputComponent { SimulationTick = 1234, OwnerId = -1, EmojiId = "wave" });
    for (int i = 0; i < 10 && echoed == null; i++) Frame(server);

    Assert.Equal(1234, received.SimulationTick);
    Assert.Equal(-1, received.OwnerId);
    Assert.Equal("wave", received.EmojiId);
    Assert.Equal("wave", echoed.EmojiId);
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
