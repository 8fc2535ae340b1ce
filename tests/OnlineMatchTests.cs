using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Pitaya;
using SimpleJson;
using UnityEngine;
using Xunit;
using static TestData;

// An online match in one process, as the game plays it: the match server (ServerScene) binds to
// the backend stand-in; the game's MatchmakingClient asks for a match; the backend has the server
// create a bot match, and the server's matchCreated brings the client matchFound with the server's
// address; the client joins over the networking stand-in, the match starts, and the player leaves
// it, so the match ends as the code ends it, with the player's forfeit (a player who stays idle
// plays an endless deuce: neither side puts a serve in). The backend applies the loss as the tours
// config says, answers the server as its end handler reads it (a bad answer crashes the server),
// and keeps the match for the battle log with the replay the server stored through the storage
// stand-in, which the battle log's download finds.
[Collection("PlayerLoop")]
public class OnlineMatchTests {
  [Fact]
  public void FoundBotMatchEndsOnTheServerAndTheBackendAppliesTheResult() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    GameObject scene = null;
    try {
      scene = Program.Start("ServerScene", Path.Combine(root, "002_BRIBEVEL", "Data"), temp);
      LocalBackend.StatePath = Path.Combine(temp, "backend", "player.json");
      LocalBackend.Reset();

      var metagame = new MetagameClient("localhost", ServerDefines.gamePort, new PitayaClient());
      bool connected = false;
      metagame.ConnectedCallback = c => connected = true;
      metagame.Connect();
      JsonObject player = null;
      MetagameConfigCollection? loaded = null;
      Run(() => connected);
      metagame.Request("metagame.playerHandler.create", new JsonObject { { "name", "Tester" } }, p => player = (JsonObject)p["player"], (m, c, b) => Assert.Fail(m));
      new MetagameConfigClient(metagame, Resources.Load<DownloadableConfigs>("DownloadableConfigs"))
        .GetMetagameConfigs(c => loaded = c, (m, b) => Assert.Fail(m));
      Run(() => player != null && loaded != null);
      MetagameConfigCollection configs = loaded.Value;
      string publicId = (string)player["publicId"];
      // The player has trophies in the first tour, which a loss takes from.
      JsonObject kept = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(LocalBackend.StatePath));
      ((JsonObject)((JsonObject)kept["player"])["tours"])["tour_1"] = 100L;
      ((JsonObject)kept["player"])["trophies"] = 100L;
      File.WriteAllText(LocalBackend.StatePath, kept.ToString());
      LocalBackend.StatePath = LocalBackend.StatePath;

      var queue = new MetagameClientQueue(metagame);
      var matchFactory = new LocalGameplayMatchFactory(configs.ItemsConfig, null);
      var clientFactory = new MetagameClientFactory(metagame, queue, null, new MetagameCacheCollection(), configs, matchFactory, null, null);
      clientFactory.SetRuntimeConfig(new NullRuntimeConfigurator());
      MatchmakingData found = null;
      IGameplayClient gameplay = null;
      new MatchmakingClient(metagame, queue, clientFactory, matchFactory).RequestMatch((data, client) => {
        found = data;
        gameplay = client;
      }, null, (code, message) => Assert.Fail(code + " " + message), "tour_1", false);
      Run(() => found != null);
      Assert.Equal(publicId, found.GetPlayerProfile(publicId).PlayerId);

      // The player joins and leaves once the match has started: the match goes on without the
      // player, who forfeits when the server's abort timeout passes, and the bot wins.
      bool started = false;
      gameplay.OnMatchStarted(m => started = true);
      gameplay.Connect((string)player["accessToken"], null, prepared => gameplay.SendReadyForMatch(), e => Assert.Fail(e.Message));
      Run(() => started);
      gameplay.Disconnect();
      Run(() => Time.frameCount % 60 == 0 && File.ReadAllText(LocalBackend.StatePath).Contains("matchHistory"), 60 * 60);

      kept = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(LocalBackend.StatePath));
      JsonObject after = (JsonObject)kept["player"];
      Assert.Equal(1L, after["numberOfLosses"]);
      Assert.Equal(80L, ((JsonObject)after["tours"])["tour_1"]);
      Assert.Equal(80L, after["trophies"]);
      JsonObject entry = (JsonObject)Assert.Single((JsonArray)after["matchHistory"]);
      Assert.Equal(found.MatchId, entry["matchId"]);
      Assert.Equal(publicId, ((JsonObject)((JsonArray)entry["loserTeam"])[0])["publicId"]);
      Replay replay = ReplaySerializer.Parse(Download((string)entry["replayUrl"]), configs.LocalHash);
      Assert.Equal(found.MatchId, replay.MatchData.matchId);
      Assert.Equal(publicId, Assert.Single((JsonArray)entry["forfeiters"]));
      Assert.False(PlayerLoop.CrashRequested);
    } finally {
      // The server goes without the application quitting: the game's managers stay usable for the
      // tests that follow in this process.
      if (scene != null) UnityEngine.Object.DestroyImmediate(scene);
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }

  // The game's own match, as a user plays it: a player past onboarding (tutorials finished, the
  // second tour unlocked) taps to play in GameScene with the match server opened beside it (the
  // host's --with), is matched against a bot, swipes once a second for 15 seconds (README's online
  // match swipes for 30), then stays idle; the bot's points end the match by play, the end screen
  // shows the result and, once its coins have moved, the rematch button; the backend has applied
  // the loss and keeps the match for the battle log. The match's replay, opened by its shared link
  // as the platform hands a link to the game, by the player with its match counts set to 0 (the
  // main hub with the locked shop), plays the server's recording of the player's and the bot's
  // inputs to the match's own score, then goes back to the menu.
  // Frames run until the condition holds, at most that many; the startup's threads (the backend, the
  // strings' download) get a moment between the steps.
  static void WaitFor(Func<bool> condition, int frames) {
    for (int i = 0; i < frames && !condition(); i += 6) {
      new InputScript(new StringReader("wait 6\n"), TextWriter.Null).Run();
      Thread.Sleep(1);
    }
  }

  [Fact]
  public void GameSceneMatchIsPlayedToItsEndScreenAgainstTheServerBeside() {
    AgainstTheServerBeside(temp => {
      string swipes = "wait 540\n" + string.Concat(System.Linq.Enumerable.Repeat("swipe 960 200 960 400 8\nwait 52\n", 15));
      new InputScript(new StringReader(swipes), TextWriter.Null).Run();
      WaitFor(() => UnityEngine.Object.FindObjectOfType<EndMatchView>() != null, 9000);
      var output = new StringWriter();
      new InputScript(new StringReader("wait 600\nscreen\n"), output).Run();
      string screen = output.ToString().Replace("\r", "");
      Assert.Contains("    EndMatchView\n      labelTitle: \"DEFEAT\"", screen);
      string score = System.Text.RegularExpressions.Regex.Match(screen, "lblYouScore: .*\n *lblOpponentScore: .*").Value;
      Assert.EndsWith("lblOpponentScore: \"7\"", score);
      Assert.Contains("[RematchButton]", screen);
      Assert.False(PlayerLoop.CrashRequested);

      var kept = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(LocalBackend.StatePath));
      JsonObject after = (JsonObject)kept["player"];
      Assert.Equal(1L, after["numberOfLosses"]);
      Assert.Equal(50L, after["softCurrency"]);
      JsonObject entry = (JsonObject)Assert.Single((JsonArray)after["matchHistory"]);
      Assert.Empty((JsonArray)entry["forfeiters"]);

      // The replay, by the link that the battle log's share makes, handed to the game as the
      // platform hands a link opened on the device.
      AfterTheMatchWithCountsAt0(temp);
      string link = null;
      Application.LogCallback share = (message, stackTrace, type) => {
        var found = System.Text.RegularExpressions.Regex.Match(message, @"\S+://replay/\S+");
        if (found.Success) link = found.Value;
      };
      Application.logMessageReceived += share;
      new InputScript(new StringReader("waitfor BattleLogButton\ntap BattleLogButton\nwait 60\ntap ShareButton#1\nwait 2\n"), TextWriter.Null).Run();
      Application.logMessageReceived -= share;
      Assert.EndsWith("/replay/" + entry["matchId"] + "/" + after["publicId"], link);
      new InputScript(new StringReader("link " + link + "\n"), TextWriter.Null).Run();
      WaitFor(() => UnityEngine.Object.FindObjectOfType<EndReplayMatchView>() != null, 9000);
      output = new StringWriter();
      new InputScript(new StringReader("wait 60\nscreen\ntap TapToContinue\n"), output).Run();
      Assert.Contains(score, output.ToString().Replace("\r", ""));
      WaitFor(() => GameObject.Find("PlayButton") != null, 600);
      Assert.Null(UnityEngine.Object.FindObjectOfType<EndReplayMatchView>());
    });
  }

  // The app left while matchmaking still searches (in the frame of the tour's play: the backend
  // finds a bot match within frames) abandons it: the main menu is back, and Play then finds a
  // match as before.
  [Fact]
  public void LeavingTheAppWhileMatchmakingSearchesGoesBackToTheMainMenuWherePlayFindsAMatch() {
    AgainstTheServerBeside(temp => {
      new InputScript(new StringReader("background 1\n"), TextWriter.Null).Run();
      WaitFor(() => GameObject.Find("PlayButton") != null, 1200);
      new InputScript(new StringReader("waitfor PlayButton\nwait 120\n"), TextWriter.Null).Run();
      Assert.Null(UnityEngine.Object.FindObjectOfType<MatchmakingView>());
      Assert.Null(UnityEngine.Object.FindObjectOfType<GameplayView>());
      Assert.NotNull(GameObject.Find("PlayButton"));
      new InputScript(new StringReader("tap PlayButton\nwaitfor TourPlayButton\ntap TourPlayButton\n"), TextWriter.Null).Run();
      WaitFor(() => UnityEngine.Object.FindObjectOfType<GameplayView>() != null, 1200);
      Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameplayView>());
    });
  }

  // A player past onboarding (tutorials finished, the second tour unlocked) in GameScene with the
  // match server beside it taps to play and is matched against a bot.
  static void StartMatchAgainstTheServerBeside(string temp) {
    string data = Data();
    // A first start makes the player; it is then set past onboarding.
    StartGame(() => Program.Play("GameScene", data, temp));
    LocalBackend.StatePath = Path.Combine(temp, "backend", "player.json");
    WaitFor(() => File.Exists(LocalBackend.StatePath), 6000);
    Quit();
    JsonObject kept = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(LocalBackend.StatePath));
    JsonObject player = (JsonObject)kept["player"];
    player["tutorials"] = SimpleJson.SimpleJson.DeserializeObject("{\"gameplay_startup_tutorial\":{\"step\":3},\"metagame_upgrade_tutorial\":{\"step\":2},\"gameplay_match_tutorial\":{\"step\":1},\"metagame_wrapup_tutorial\":{\"step\":2}}");
    player["trophies"] = 450L;
    player["tours"] = new JsonObject { { "tour_1", 450L }, { "tour_2", 0L } };
    File.WriteAllText(LocalBackend.StatePath, kept.ToString());
    LocalBackend.StatePath = LocalBackend.StatePath;

    // The server beside, started with no server id here, would quit: it stays, as one started
    // with its id (the host's --pitaya-server-id) does.
    Application.wantsToQuit += StayOpen;
    Program.With.Add("ServerScene");
    StartGame(() => Program.Play("GameScene", data, temp));
    // The startup and the match wait on the backend's and the server's answers, on the loop: each
    // tap waits for its button to be there and clickable, as README's example does.
    WaitFor(() => GameObject.Find("PlayButton") != null, 6000);
    new InputScript(new StringReader("waitfor PlayButton 1200\ntap PlayButton\nwaitfor TourPlayButton\ntap TourPlayButton\n"), TextWriter.Null).Run();
  }

  // The in-match emoji panel, as a user plays it: the open button shows the panel; an emoji cell,
  // then a speech bubble cell, sends its id as the player's input, and the client shows it over
  // the player. The match server takes the input into the player's state and sends that state to
  // the match's clients (the bot is sent nothing): so what the other player sends reaches a client,
  // here the opponent's input as the server gets it from the opponent's client, shown over the
  // opponent beside the player's own bubble.
  [Fact]
  public void EmojiPanelSendsAnEmojiAndASpeechBubbleShownOverEachPlayer() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    var exceptions = new List<string>();
    Application.LogCallback log = (message, stackTrace, type) => {
      if (type == LogType.Exception) exceptions.Add(message + "\n" + stackTrace);
    };
    Application.logMessageReceived += log;
    try {
      StartMatchAgainstTheServerBeside(temp);
      // The panel is there once the match is built; the match starts when the server starts it.
      WaitFor(() => UnityEngine.Object.FindObjectsOfType<GameLoop>().Length == 2, 3000);
      Assert.Null(GameObject.Find("_emojiPrefab(Clone)"));
      new InputScript(new StringReader("tap _openButton\nwait 5\ntap _emojiPrefab#1\nwait 30\n"), TextWriter.Null).Run();
      Assert.Equal(new[] { "emoji_thumbs_up" }, ShownEmoji());
      Assert.Null(GameObject.Find("_emojiPrefab(Clone)"));
      new InputScript(new StringReader("tap _openButton\nwait 5\ntap _speechBubblePrefab#2\nwait 30\n"), TextWriter.Null).Run();
      Assert.Empty(ShownEmoji());
      Assert.Equal(new[] { "Nice shot!" }, ShownSpeech());

      // The match on the server beside, as its router keeps it, and the bot in it.
      const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
      GameplayMatchServer server = MatchServer();
      var gameplay = (Gameplay)typeof(GameplayMatchServer).GetField("_gameplay", hidden).GetValue(server);
      GameEntity opponent = gameplay.Contexts.game.GetEntities().Single(e => e.hasBot);
      foreach (string id in new[] { "laugh", "bubble_good_game" }) {
        server.ReceivedInputs(new InputMessage { Inputs = { new KeyValuePair<InputMessageType, UnityEngine.Networking.MessageBase>(InputMessageType.EmojiInput,
          new EmojiInputComponent { SimulationTick = opponent.clock.Tick + 1, OwnerId = opponent.player.Id, EmojiId = id }) } });
        new InputScript(new StringReader("wait 30\n"), TextWriter.Null).Run();
        if (id == "laugh") Assert.Equal(new[] { "emoji_laugh" }, ShownEmoji());
      }
      Assert.Empty(ShownEmoji());
      Assert.Equal(new[] { "Good game!", "Nice shot!" }, ShownSpeech().OrderBy(t => t));
      Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
      Assert.False(PlayerLoop.CrashRequested);
    } finally {
      Application.logMessageReceived -= log;
      Application.wantsToQuit -= StayOpen;
      Program.With.Clear();
      Quit();
      SynchronizationContext.SetSynchronizationContext(context);
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }

  // Forfeit in the game's match against the server beside: the forfeit button asks; No closes the
  // popup and the match goes on; Yes ends it as the player's defeat, with its end screen; the
  // backend lists the player among the match's forfeiters, and the battle log's row (the player
  // with its match counts set to 0) shows the player's forfeit mark.
  [Fact]
  public void ForfeitButtonAsksThenEndsTheMatchAsThePlayersDefeat() {
    AgainstTheServerBeside(temp => {
      var output = new StringWriter();
      new InputScript(new StringReader("waitfor ForfeitButton 3000\nwait 120\ntap ForfeitButton\nwait 5\nscreen\ntap LeftButton\nwait 120\n"), output).Run();
      Assert.Contains("_textTitle: \"Forfeit Match\"", output.ToString());
      Assert.Null(UnityEngine.Object.FindObjectOfType<GenericPopupView>());
      Assert.Null(UnityEngine.Object.FindObjectOfType<EndMatchView>());
      new InputScript(new StringReader("tap ForfeitButton\nwait 5\ntap RightButton\n"), TextWriter.Null).Run();
      WaitFor(() => UnityEngine.Object.FindObjectOfType<EndMatchView>() != null, 600);
      output = new StringWriter();
      new InputScript(new StringReader("wait 60\nscreen\n"), output).Run();
      Assert.Contains("    EndMatchView\n      labelTitle: \"DEFEAT\"", output.ToString().Replace("\r", ""));
      JsonObject after = AfterTheMatchWithCountsAt0(temp);
      Assert.Equal(after["publicId"], Assert.Single((JsonArray)((JsonObject)Assert.Single((JsonArray)after["matchHistory"]))["forfeiters"]));
      new InputScript(new StringReader("waitfor BattleLogButton\ntap BattleLogButton\nwait 60\n"), TextWriter.Null).Run();
      Assert.NotNull(GameObject.Find("_forfeitPlayer"));
      Assert.Null(GameObject.Find("_forfeitOpponent"));
    });
  }

  // The app sent to the background in the match and back (the host's background): the match
  // handler drops the game client's link to the match server and joins again on return. After a
  // short absence the match goes on, on the player's new connection, to its end screen; nobody
  // forfeited.
  [Fact]
  public void ShortAbsenceReconnectsAndTheMatchGoesOnToItsEnd() {
    InMatch(server => {
      int before = Connection(server);
      new InputScript(new StringReader("background 5\nwait 30\n"), TextWriter.Null).Run();
      Assert.NotEqual(before, Connection(server));
      WaitFor(() => UnityEngine.Object.FindObjectOfType<EndMatchView>() != null, 9000);
      Assert.NotNull(UnityEngine.Object.FindObjectOfType<EndMatchView>());
      Assert.Empty((JsonArray)History()["forfeiters"]);
    });
  }

  // An absence past the server's matchAbortTimeout (30 s): the server forfeits the player and the
  // bot wins; on return the join is refused, the match is cancelled on the client, which goes back
  // to the main menu, and the battle log shows the match with the player's forfeit.
  [Fact]
  public void LongAbsenceForfeitsTheMatchAndTheBattleLogShowsIt() {
    InMatch(server => {
      new InputScript(new StringReader("background 32\nwaitfor PlayButton 1200\ntap BattleLogButton\nwait 60\n"), TextWriter.Null).Run();
      var cell = UnityEngine.Object.FindObjectOfType<BattleLogViewCell>();
      Assert.NotNull(cell);
      Assert.True(((GameObject)typeof(BattleLogViewCell).GetField("_forfeitPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cell)).activeSelf);
      Assert.Single((JsonArray)History()["forfeiters"]);
    });
  }

  // The game restarted while its match runs (as AppDelegate.RestartGame does, a new
  // GameInitializer): the backend's authenticate answers with the running match, and the game
  // joins it again (GameInitializer.RejoinMatch) and plays it to its end screen.
  [Fact]
  public void GameRestartedInItsMatchRejoinsItAndPlaysItToItsEnd() {
    InMatch(server => {
      UnityEngine.Object.FindObjectOfType<App.AppDelegate>().RestartGame();
      WaitFor(() => UnityEngine.Object.FindObjectOfType<EndMatchView>() != null, 9000);
      Assert.NotNull(UnityEngine.Object.FindObjectOfType<EndMatchView>());
      Assert.Empty((JsonArray)History()["forfeiters"]);
    });
  }

  // A match against the server beside (StartMatchAgainstTheServerBeside), once the server has
  // started it: the body gets the match's server.
  static void InMatch(Action<GameplayMatchServer> body) {
    AgainstTheServerBeside(temp => {
      GameplayMatchServer server = null;
      WaitFor(() => (server = MatchServer()) != null && (bool)typeof(GameplayMatchServer).GetField("_started", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server), 1200);
      body(server);
    });
  }

  // A match against the server beside (StartMatchAgainstTheServerBeside), from the tour's play: the
  // body gets the player's persistent folder; the game is quit after it.
  static void AgainstTheServerBeside(Action<string> body) {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartMatchAgainstTheServerBeside(temp);
      body(temp);
      Assert.False(PlayerLoop.CrashRequested);
    } finally {
      Application.wantsToQuit -= StayOpen;
      Program.With.Clear();
      Quit();
      SynchronizationContext.SetSynchronizationContext(context);
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }

  // Skip in a replay: the replay of a match (here one the player forfeited), opened from the battle
  // log, shows the skip button and no forfeit button; the skip goes back to the main menu.
  [Fact]
  public void SkipButtonLeavesAReplayForTheMainMenu() {
    AgainstTheServerBeside(temp => {
      new InputScript(new StringReader("waitfor ForfeitButton 3000\nwait 120\ntap ForfeitButton\nwait 5\ntap RightButton\n"), TextWriter.Null).Run();
      WaitFor(() => UnityEngine.Object.FindObjectOfType<EndMatchView>() != null, 600);
      AfterTheMatchWithCountsAt0(temp);
      new InputScript(new StringReader("waitfor BattleLogButton\ntap BattleLogButton\nwaitfor ReplayButton#1\ntap ReplayButton#1\nwaitfor SkipButton 600\nwait 60\n"), TextWriter.Null).Run();
      Assert.NotNull(UnityEngine.Object.FindObjectOfType<GameLoop>());
      Assert.Null(GameObject.Find("ForfeitButton"));
      new InputScript(new StringReader("tap SkipButton\nwait 60\n"), TextWriter.Null).Run();
      Assert.NotNull(GameObject.Find("PlayButton"));
      Assert.Null(UnityEngine.Object.FindObjectOfType<GameLoop>());
    });
  }

  // After a match: the game quits, the player's match counts are set to 0 (the main hub with the
  // locked shop) and the game starts again, without the server, to its main menu. The kept player.
  static JsonObject AfterTheMatchWithCountsAt0(string temp) {
    Quit();
    Program.With.Clear();
    var kept = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(LocalBackend.StatePath));
    JsonObject player = (JsonObject)kept["player"];
    player["numberOfWins"] = 0L;
    player["numberOfLosses"] = 0L;
    File.WriteAllText(LocalBackend.StatePath, kept.ToString());
    LocalBackend.StatePath = LocalBackend.StatePath;
    StartGame(() => Program.Play("GameScene", Data(), temp));
    WaitFor(() => GameObject.Find("PlayButton") != null, 6000);
    return player;
  }

  // The match on the server beside, as its router keeps it.
  static GameplayMatchServer MatchServer() {
    const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
    var router = typeof(App.ServerDelegate).GetField("_router", hidden).GetValue(UnityEngine.Object.FindObjectOfType<App.ServerDelegate>());
    return ((IDictionary<string, GameplayMatchServer>)typeof(GameplayMatchRouter).GetField("_matches", hidden).GetValue(router)).Values.SingleOrDefault();
  }

  // The player's connection to the match (the bot's is -1).
  static int Connection(GameplayMatchServer server) => Assert.Single(((IDictionary<short, int>)typeof(GameplayMatchServer)
    .GetField("_idConnections", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).Values, c => c >= 0);

  // The player's one match in the battle log, as the backend keeps it.
  static JsonObject History() => (JsonObject)Assert.Single((JsonArray)((JsonObject)((JsonObject)SimpleJson.SimpleJson
    .DeserializeObject(File.ReadAllText(LocalBackend.StatePath)))["player"])["matchHistory"]);

  static string[] ShownEmoji() => UnityEngine.Object.FindObjectsOfType<EmojiBubble>()
    .Select(b => b.transform.Find("_emoji").GetComponent<UnityEngine.UI.Image>().sprite.texture.name).ToArray();

  static string[] ShownSpeech() => UnityEngine.Object.FindObjectsOfType<SpeechBubble>()
    .Select(b => b.transform.Find("_message").GetComponent<UnityEngine.UI.Text>().text).ToArray();

  static void StartGame(Action start) {
    PlayerLoop.Reset();
    Managers.Reset();
    start();
  }

  static bool StayOpen() => false;

  static void Quit() {
    PlayerLoop.SendApplicationQuit();
    PlayerLoop.Reset();
    Managers.Reset();
  }

  static void Run(Func<bool> done, int frames = 600) {
    for (int i = 0; i < frames && !done(); i++) PlayerLoop.Tick(1f / 60f);
    Assert.True(done());
  }

  // The battle log's download of a replay, through the engine's web request.
  static byte[] Download(string url) {
    var request = UnityEngine.Networking.UnityWebRequest.Get(url);
    request.SendWebRequest();
    // The request runs on a worker, in real time.
    for (int i = 0; i < 500 && !request.isDone; i++) System.Threading.Thread.Sleep(10);
    Assert.Null(request.error);
    return request.downloadHandler.data;
  }
}
