// Records the match file the ReplayScene plays (Data/StreamingAssets/<match id>.tcr): a match is
// played bot against bot on an in-process match server, built as the match server builds one
// (GameplayMatchServer, MatchFactory.CreateServerMatch), and at its end the server's own
// recording (the input history it hands to its end handler) is written with ReplaySerializer.
// A developer tool, kept out of the game and its tests.
// Usage: dotnet run --project tools/RecordReplay [-- <output file>]
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJson;
using UnityEngine;

public static class Program {
  const string MatchId = "aaefe263-c573-43fe-a4aa-6990ca750c6b";
  const string Bot = "\"decisionTypes\":{\"moveDecisionType\":0,\"strokeDecisionType\":1}," +
    "\"physics\":{\"backhandAccuracy\":0.6,\"backhandPower\":0.95,\"fronthandAccuracy\":0.6,\"fronthandPower\":0.95,\"height\":1.8," +
    "\"maxRecoverTime\":0.6,\"maxShotSpeed\":50,\"minRecoverTime\":0.4,\"reach\":1,\"responseTime\":0.3,\"serveAccuracy\":100," +
    "\"servePower\":0.95,\"speed\":4,\"stamina\":150,\"volleyAccuracy\":0.6,\"volleyPower\":0.95}";

  // The server's end handler: keeps the replay the match server hands over, answers no result.
  class Recorder : IMatchServerEndMatchHandler {
    public byte[] File;
    public string UploadReplay(string matchId, Replay replay) {
      File = ReplaySerializer.Serialize(replay);
      return matchId + ".tcr";
    }
    public MatchEndedMessage Parse(JsonObject matchResultPayload, IDictionary<Team, int> scores) {
      return new MatchEndedMessage();
    }
  }

  public static int Main(string[] args) {
    string data = FindData();
    string output = args.Length > 0 ? args[0] : Path.Combine(data, "StreamingAssets", MatchId + ".tcr");
    Application.logMessageReceived += (message, stackTrace, type) => {
      if (type == LogType.Exception) Console.Error.WriteLine(stackTrace);
    };
    Application.dataPath = data;
    Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "BRIBEVEL", "RecordReplay");
    var coroutineWrapper = new CoroutineWrapper("RecordReplay");
    var recorder = new Recorder();
    string winner = null;

    var bundles = AssetBundleLibrary.getInstance(new AsyncLoader());
    bundles.LoadEssentials(() => {
      var gameplayAssetsFactory = new GameplayAssetsFactory(bundles.BundleTennisCourtPrefabs, bundles.BundleGameplayPrefabs);
      var gameplayParametersFactory = new GameplayParametersFactory(bundles.BundleGameplayParameters);
      new LocalMetagameConfigClient(Resources.Load<DownloadableConfigs>("DownloadableConfigs")).GetMetagameConfigs(configs => {
        var matchFactory = new MatchFactory(null, null, null, null, gameplayAssetsFactory, gameplayParametersFactory,
          new NullTennisAnalytics(), null, null, null, null, configs, null, new NullRuntimeConfigurator(), null,
          coroutineWrapper, null, null, null, null, null, null);

        // Both players are bots: the backend's create-match payload, as LocalMatchmakingClient makes it.
        var payload = (JsonObject)SimpleJson.SimpleJson.DeserializeObject("{\"roomIndex\":0,\"slowdownFactor\":1,\"matchId\":\"" + MatchId + "\"," +
          "\"teamA\":[{\"publicId\":\"bot-a\",\"tourId\":\"Tour1\",\"name\":\"Bot A\",\"accessToken\":\"token-a\",\"trophies\":0,\"items\":" + Items + "}]," +
          "\"teamB\":[{\"publicId\":\"bot-b\",\"tourId\":\"Tour1\",\"name\":\"Bot B\",\"accessToken\":\"token-b\",\"trophies\":0,\"items\":" + Items + "}]," +
          "\"botPublicIds\":[\"bot-a\",\"bot-b\"],\"botSpec\":{\"bot-a\":{" + Bot + "},\"bot-b\":{" + Bot + "}}}");
        ServerMatchmakingData matchmaking = new ServerMatchmakingDataFactory(configs.ItemsConfig,
          gameplayParametersFactory.CreateCharacterCurveParameters()).CreateMatchmakingData(payload);
        MatchData matchData = MatchDataFactory.CreateMatchData(matchmaking.MatchmakingData(),
          new Dictionary<string, short> { { "bot-a", 1 }, { "bot-b", 2 } }, 20);

        Loopback loopback = new LocalClientServerFactory(coroutineWrapper).CreateLoopback();
        var router = new LocalGameplayMatchRouter(loopback.Server);
        var matchServer = new GameplayMatchServer(matchData, matchmaking.GetAccessTokens(), router, configs.LocalHash,
          new GameplayMatchMapState(), 0);
        matchServer.SetMatchResultParser(recorder);
        matchServer.OnMatchEndedHandler += (id, winnerId, loserId, winnerPoints, loserPoints, replay, forfeiters, success) => {
          winner = winnerId + " " + winnerPoints + "-" + loserPoints;
          success(new JsonObject());
        };
        matchServer.Gameplay = matchFactory.CreateServerMatch(matchData, matchmaking.BotProfiles, matchServer);
        // The bots play inside the server's gameplay: no connection joins, the match is started at once.
        router.Setup(matchServer);
        matchServer.ForceStart();
      });
    });

    bool ended = PlayerLoop.RunUntil(() => recorder.File != null, 1f / 60f, 60 * 60 * 30);
    if (!ended) {
      Console.Error.WriteLine("RecordReplay: the match did not end in " + Time.frameCount + " frames");
      return 1;
    }
    File.WriteAllBytes(output, recorder.File);
    Console.WriteLine("RecordReplay: " + output + ": " + recorder.File.Length + " bytes, winner " + winner + ", " + Time.frameCount + " frames");
    return 0;
  }

  const string Items = "[{\"id\":\"33cdfa58-11a7-472b-a409-c3ce53375b7c\",\"level\":0},{\"id\":\"53172691-7421-4652-81ea-b91be4bd8fe5\",\"level\":0}," +
    "{\"id\":\"37f7510d-42fc-473c-b90d-60f4cf59480b\",\"level\":0},{\"id\":\"291dfd81-73e7-4a1a-964a-3c664fb196da\",\"level\":0}," +
    "{\"id\":\"1d15278b-5da0-4a3c-b7a2-9cf44a65af43\",\"level\":0}]";

  // 002_BRIBEVEL/Data, above the current directory or the program.
  static string FindData() {
    foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
      for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
        if (Directory.Exists(Path.Combine(dir.FullName, "002_BRIBEVEL", "Data"))) return Path.Combine(dir.FullName, "002_BRIBEVEL", "Data");
    throw new DirectoryNotFoundException("002_BRIBEVEL/Data not found");
  }
}
