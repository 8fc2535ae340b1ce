using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SimpleJson;
using UnityEngine;
using Xunit;

// The behaviour the project's code rests on in its libraries: JSON in and out (SimpleJson),
// HTTP requests (BestHTTP) and tweens (DOTween), through the project's own classes.
[Collection("PlayerLoop")]
public class LibraryTests {
  // Runs player-loop frames of 20 ms, in real time, until the condition holds or 10 s pass.
  static bool RunFramesUntil(Func<bool> condition) {
    var deadline = DateTime.UtcNow.AddSeconds(10);
    while (!condition() && DateTime.UtcNow < deadline) {
      PlayerLoop.Tick(0.02f);
      Thread.Sleep(5);
    }
    return condition();
  }

  [Theory]
  [InlineData(200, 0)]
  [InlineData(409, 409)]
  public async Task MatchmakerRegistrationSendsTheRoomAndHandsOnTheAnswer(int status, int expectedFailure) {
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    using var listener = new HttpListener();
    listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    listener.Start();
    string method = null, path = null, body = null;
    Task serve = Task.Run(() => {
      HttpListenerContext context = listener.GetContext();
      method = context.Request.HttpMethod;
      path = context.Request.Url.AbsolutePath;
      using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
      byte[] answer = Encoding.UTF8.GetBytes("{\"ok\":true}");
      context.Response.StatusCode = status;
      context.Response.OutputStream.Write(answer, 0, answer.Length);
      context.Response.Close();
    });

    bool succeeded = false;
    int failure = 0;
    new MatchmakerClient($"http://127.0.0.1:{port}")
      .RegisterIntoMatchmaker("match-host", 7777, () => succeeded = true, code => failure = code);

    Assert.True(RunFramesUntil(() => succeeded || failure != 0));
    await serve;
    Assert.Equal(expectedFailure == 0, succeeded);
    Assert.Equal(expectedFailure, failure);
    Assert.Equal("PUT", method);
    Assert.Equal("/games/tennis/rooms/default/room/registerRoom", path);
    var room = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(body);
    Assert.Equal("dev-room", room["id"]);
    Assert.Equal("match-host:7777", ((JsonObject)room["metadata"])["host"]);
  }
}
