/*
 * Each test builds the project's objects directly, without a scene, and moves time forward by
 * calling PlayerLoop.Tick with fixed frame lengths, so tweens, delayed calls and HTTP callbacks
 * run inside those frames. The asserts then check state between batches of frames. The HTTP test
 * answers from its own HttpListener on a loopback port. The config test points
 * Application.temporaryCachePath at a new folder and deletes it in its finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The behaviour the project's code rests on in its libraries: JSON in and out (SimpleJson),
// HTTP requests (BestHTTP) and tweens (DOTween), through the project's own classes.
// The player loop is static: tests that run it share one collection.
[Collection("Engine")]
public class LibraryTests {
  // Runs player-loop frames of 20 ms, in real time, until the condition holds or 10 s pass.
  static bool RunFramesUntil(Func<bool> condition) {
    // The deadline uses wall-clock time because the HTTP answer comes from another thread, not
    // from the ticked frames.
    var deadline = DateTime.UtcNow.AddSeconds(10);
    while (!condition() && DateTime.UtcNow < deadline) {
      PlayerLoop.Tick(0.02f);
      Thread.Sleep(5);
    }
    // The condition is checked once more after the loop, so a result reached on the last frame
    // still counts as success.
    return condition();
  }

  /// <summary>
  /// Two cases: a 200 answer must call only the success callback and leave failure at 0, and a 409
  /// answer must pass 409 to the failure callback with success left false.
  /// </summary>
  [Theory]
  [InlineData(200, 0)]
  [InlineData(409, 409)]
  public async Task MatchmakerRegistrationSendsTheRoomAndHandsOnTheAnswer(int status, int expectedFailure) {
    // Binding to port 0 lets the OS choose a free port; the probe is stopped at once so that
    // HttpListener can claim the same port.
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    using var listener = new HttpListener();
    listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    listener.Start();
    string method = null, path = null, body = null;
    // GetContext is called once, so the server answers exactly one request on a pool thread and
    // keeps its method, path and body for the asserts.
    Task serve = Task.Run(() => {
      HttpListenerContext context = listener.GetContext();
      method = context.Request.HttpMethod;
      path = context.Request.Url.AbsolutePath;
      using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
      byte[] answer = Encoding.UTF8.GetBytes("{\"ok\":true}");
      // The status is set before the body is written, because HttpListener sends the headers with
      // the first write.
      context.Response.StatusCode = status;
      context.Response.OutputStream.Write(answer, 0, answer.Length);
      context.Response.Close();
    });

    bool succeeded = false;
    int failure = 0;
    new MatchmakerClient($"http://127.0.0.1:{port}")
      .RegisterIntoMatchmaker("match-host", 7777, () => succeeded = true, code => failure = code);

    Assert.True(RunFramesUntil(() => succeeded || failure != 0));
    // Awaiting serve after the frames makes sure the request fields written on the server thread
    // are complete before they are read.
    await serve;
    Assert.Equal(expectedFailure == 0, succeeded);
    Assert.Equal(expectedFailure, failure);
    Assert.Equal("PUT", method);
    Assert.Equal("/games/tennis/rooms/default/room/registerRoom", path);
    // The body is parsed back, so the check covers its structure and not its key order or spacing.
    var room = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(body);
    Assert.Equal("dev-room", room["id"]);
    // The host entry joins the host and port given to RegisterIntoMatchmaker, here "match-host"
    // and 7777, as "match-host:7777".
    Assert.Equal("match-host:7777", ((JsonObject)room["metadata"])["host"]);
  }

  // Sets a [SerializeField] reference as a scene would.
  static T Wire<T>(MonoBehaviour owner, string field, T value) {
    // Only private instance fields are found; a wrong name makes GetField return null, so SetValue
    // throws and the test fails during setup.
    owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
    return value;
  }

  [Fact]
  public void AttributeRowCountsUpAndMovesOnWhenItsTweenEnds() {
    var row = new GameObject("attribute row").AddComponent<UpgradableAttributeView>();
    Wire(row, "_textName", new GameObject("name").AddComponent<Text>());
    Wire(row, "_textIncrement", new GameObject("increment text").AddComponent<Text>());
    Text value = Wire(row, "_textAbsoluteValue", new GameObject("value").AddComponent<Text>());
    Slider bar = Wire(row, "_sliderBaseStat", new GameObject("base").AddComponent<Slider>());
    Wire(row, "_sliderUpgradedStat", new GameObject("upgraded").AddComponent<Slider>());
    GameObject increment = Wire(row, "_visualIncrement", new GameObject("increment"));
    Wire(row, "_visualAbsolutePercentage", new GameObject("percentage"));

    bool movedOn = false;
    // The sliders show values as fractions of 100: the base bar starts at 20/100 = 0.2 and ends at
    // 45/100 = 0.45.
    row.Animate(20f, 45f, 100f, new SpeedDisplayFormatter(), "SPEED", () => movedOn = true);

    // A 0.3 s pause, then 0.5 s of counting from 20 to 45; the completion comes at the end.
    for (int frame = 0; frame < 10; frame++) PlayerLoop.Tick(0.02f);
    // 10 frames of 20 ms make 0.2 s, still inside the 0.3 s pause, so nothing has moved yet.
    Assert.False(movedOn);
    Assert.Equal("20", value.text);
    Assert.Equal(0.2f, bar.value, 3);
    Assert.False(increment.activeSelf);
    // 25 more frames reach 0.7 s, which is 0.4 s into the 0.5 s count; the upper bound of 0.449
    // shows the bar has not jumped to its end.
    for (int frame = 0; frame < 25; frame++) PlayerLoop.Tick(0.02f);
    Assert.False(movedOn);
    Assert.InRange(bar.value, 0.21f, 0.449f);
    // 20 more frames reach 1.1 s, past the 0.8 s end of the count.
    for (int frame = 0; frame < 20; frame++) PlayerLoop.Tick(0.02f);
    Assert.True(movedOn);
    Assert.Equal("45", value.text);
    Assert.Equal(0.45f, bar.value, 3);
    Assert.True(increment.activeSelf);
  }

  [Fact]
  public void UpgradePopupQuitBeforeTheCounterEndsShowsTheNewLevel() {
    var go = new GameObject("upgrade");
    // The object stays inactive while its fields are wired, so Unity delays Awake and OnEnable
    // until every reference is set.
    go.SetActive(false);
    var view = go.AddComponent<UpgradeItemView>();
    foreach (string field in new[] { "_imageCard", "_imageFrame", "_imageCardAmount" })
      Wire(view, field, new GameObject(field).AddComponent<Image>());
    foreach (string field in new[] { "_textCardName", "_textCardType", "_textCardRarity", "_textCardAmount", "_textContinue" })
      Wire(view, field, new GameObject(field).AddComponent<Text>());
    Text level = Wire(view, "_textLevel", new GameObject("level").AddComponent<Text>());
    go.SetActive(true);

    view.Setup("Anna", null, ItemRarity.UNKNOWN, 3, 20, "character", new List<UpgradeAttributeData>());
    view.StartAnimation();
    for (int frame = 0; frame < 10; frame++) PlayerLoop.Tick(0.02f);
    // With 3 passed as the level, the popup must show "Level 4" as soon as Quit is called after
    // 0.2 s; the 60 frames that follow check that the counter does not overwrite it.
    view.Quit();

    Assert.Equal("Level 4", level.text);
    for (int frame = 0; frame < 60; frame++) PlayerLoop.Tick(0.02f);
    Assert.Equal("Level 4", level.text);
  }

  [Fact]
  public void SwipeLineKeepsItsWidthWhenTouchedAgainBeforeTheTrailReturns() {
    var go = new GameObject("swipe line");
    go.SetActive(false);
    var trail = go.AddComponent<SwipeLineTrail>();
    LineRenderer line = Wire(trail, "_renderer", go.AddComponent<LineRenderer>());
    line.startWidth = 0.3f;
    line.endWidth = 0.5f;
    go.SetActive(true);

    trail.Touch();
    trail.SetSwipePosition(new Vector3(0, 0, 4), Vector3.zero);
    trail.Untouch();
    // A new swipe begins before the 0.2 s delay of the return ends.
    PlayerLoop.Tick(0.02f);
    trail.Touch();

    // 75 frames make 1.5 s, long enough for any return to finish, so the widths must still be
    // exactly the values set above.
    for (int frame = 0; frame < 75; frame++) PlayerLoop.Tick(0.02f);
    Assert.Equal(0.3f, line.startWidth);
    Assert.Equal(0.5f, line.endWidth);
  }

  [Fact]
  public void ServerConfigIsCachedOnDiskAndReadBackWithItsValues() {
    // A GUID folder name keeps separate runs apart.
    string cache = Path.Combine(Path.GetTempPath(), "bribevel-configs-" + Guid.NewGuid().ToString("N"));
    Application.temporaryCachePath = cache;
    try {
      var answer = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(
        "{\"hash\":\"h-42\",\"content\":{\"racquet_01\":{\"level\":3,\"power\":12.5,\"name\":\"Basic\"," +
        "\"tags\":[\"light\",7],\"owned\":true,\"since\":\"2018-11-26T12:06:56Z\",\"shop\":null}}}");
      // The first loader writes the hash and the content to the cache; the second loader is a new
      // instance, so what it returns is read through the cache files.
      new MetagameConfigLoader(new List<string> { "racquets" }).LoadConfig("racquets", answer);

      // The next start reads the hash and the data back from the cache files.
      var loader = new MetagameConfigLoader(new List<string> { "racquets" });
      Assert.Equal("h-42", loader.GetHash("racquets"));
      loader.LoadLocalConfig("racquets");
      var racquet = (JsonObject)((JsonObject)loader.GetConfig("racquets")["content"])["racquet_01"];
      // Keys keep their source order, integers come back as long (3L, 7L), decimals as double, and
      // the date stays a string.
      Assert.Equal(new[] { "level", "power", "name", "tags", "owned", "since", "shop" }, racquet.Keys);
      Assert.Equal(3L, racquet["level"]);
      Assert.Equal(12.5, racquet["power"]);
      Assert.Equal("Basic", racquet["name"]);
      Assert.Equal(new object[] { "light", 7L }, (JsonArray)racquet["tags"]);
      Assert.Equal(true, racquet["owned"]);
      Assert.Equal("2018-11-26T12:06:56Z", racquet["since"]);
      Assert.Null(racquet["shop"]);
    } finally {
      Application.temporaryCachePath = null;
      if (Directory.Exists(cache)) Directory.Delete(cache, true);
    }
  }
}
