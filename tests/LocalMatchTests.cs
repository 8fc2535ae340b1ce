using UnityEngine;
using Xunit;

// A local client and a local server joined by the project's Loopback in one process, as a local
// or replayed match wires them: the client's message reaches the handler the server registered
// for its type, and the server's answer reaches the client's handler, both as the bytes their
// Serialize wrote.
[Collection("PlayerLoop")]
public class LocalMatchTests {
  [Fact]
  public void LocalClientMessageReachesLocalServerHandlerAndBack() {
    var coroutineWrapper = new CoroutineWrapper("LocalMatchTests");
    var loopback = new Loopback();
    var connectionPool = new LocalNetworkConnectionPool(loopback, coroutineWrapper);
    var server = new LocalGameplayServer(loopback, connectionPool, coroutineWrapper);
    loopback.SetupLoopback(server, connectionPool);

    PreEmojiInputComponent received = null;
    int senderId = 0;
    server.RegisterHandler(GameplayMsg.Emoji, msg => {
      received = msg.ReadMessage<PreEmojiInputComponent>();
      senderId = msg.conn.connectionId;
      server.Send(GameplayMsg.Emoji, received, new[] { senderId });
    });

    var client = new LocalGameClient(loopback, coroutineWrapper);
    PreEmojiInputComponent echoed = null;
    client.On<PreEmojiInputComponent>(GameplayMsg.Emoji, m => echoed = m);
    bool connected = false;
    client.Connect("", 0, () => connected = true, () => { });
    for (int i = 0; i < 10 && !connected; i++) PlayerLoop.Tick(0.02f);
    Assert.True(connected);

    var sent = new PreEmojiInputComponent { SimulationTick = 321, OwnerId = 2, EmojiId = "wave" };
    client.Send(GameplayMsg.Emoji, sent);
    for (int i = 0; i < 10 && echoed == null; i++) PlayerLoop.Tick(0.02f);

    Assert.NotSame(sent, received);
    Assert.Equal(321, received.SimulationTick);
    Assert.Equal(2, received.OwnerId);
    Assert.Equal("wave", received.EmojiId);
    Assert.Equal(1, senderId);
    Assert.Equal("wave", echoed.EmojiId);

    // Once the server drops its handler, the client's messages go nowhere.
    server.UnregisterHandler(GameplayMsg.Emoji);
    received = null;
    client.Send(GameplayMsg.Emoji, sent);
    PlayerLoop.RunFrames(3, 0.02f);
    Assert.Null(received);
    client.Disconnect();
  }
}
