using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class MenuFlowTests {
  // A player past the onboarding, set up as README "The menus" says (tutorials finished, 10
  // coins, Anna's two copies), with a silver bag and a played match, upgrades Anna on the Team tab,
  // the rest of its 20 coins paid in gems (Anna's card shows no buy button outside the shop, an
  // empty deck slot takes no tap); on the main menu the silver bag opened now, short of gems,
  // offers the gems promotion; the battle log lists the match; then the free bag: the bag's cards
  // are on the screen and the wallet holds the bag's coins. No exception is logged.
  [Fact]
  public void AnUpgradeShortOfCoinsIsPaidInGemsAndTheFreeBagOpensFromTheMainMenu() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    string file = Path.Combine(temp, "backend", "player.json");
    try {
      StartPastOnboarding(temp, player => {
        player["inventory"]["items"]["character_anna"]["quantity"] = 2;
        player["chests"]["matchChests"][0] = JObject.Parse("{\"occupied\": true, \"tour\": \"tour_1\", \"subType\": \"silver\", \"lockedUntil\": \"0001-01-01T00:00:00Z\", \"isNew\": false}");
        string team = "\"tourId\": \"tour_1\", \"trophies\": 0, \"items\": [{\"id\": \"character_anna\", \"level\": 0}, {\"id\": \"racquet_classic\", \"level\": 0}], \"reward\": {\"softCurrency\": 0, \"trophies\": 0}";
        player["matchHistory"] = JArray.Parse("[{\"createdAt\": \"" + DateTime.UtcNow.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ssZ") + "\", \"replayUrl\": \"\", \"gameplayVersion\": \"\", \"validReplay\": false, \"winnerPoints\": 5, \"loserPoints\": 2, \"forfeiters\": [], " +
          "\"winnerTeam\": [{\"publicId\": \"" + player["publicId"] + "\", \"name\": \"Player\", " + team + "}], \"loserTeam\": [{\"publicId\": \"bot\", \"name\": \"Bot\", " + team + "}]}]");
      });
      var output = new StringWriter();
      string exceptions = ExceptionsLoggedBy(() => new InputScript(new StringReader("wait 60\ntap MainMenuTabBarItemView/buttonClick#1\nwait 30\ntap ItemViewCell/buttonInfo#1\nwait 30\ntap _buyButton\n" +
        "tap _cardView/_upgradeButton\nwait 10\ntap _singleButton\nwait 90\nscreen\ntap _buttonQuit\ntap _buttonQuit\nwait 30\ntap EmptyItemViewCell#1\n" +
        "tap MainMenuTabBarItemView/buttonClick#2\nwait 30\ntap BagCell0/BagButton\nwait 30\ntap OpenNowButton\nwait 30\nscreen\ntap GemsPromotionView/CloseButton\n" +
        "tap BattleLogButton\nwait 60\nscreen\ntap BattleLogView/CloseButton\nwait 30\ntap FreeBagButton\nwait 60\nscreen\n"), output).Run());
      string screen = output.ToString().Replace("\r", "");
      int bag = screen.IndexOf("  BagOpenView\n");
      Assert.True(bag > 0, screen);
      Assert.Equal("", exceptions);
      int promotion = screen.IndexOf("  GemsPromotionView\n"), battleLog = screen.IndexOf("  BattleLogView\n");
      Assert.True(promotion > 0 && battleLog > promotion, screen);
      Assert.Contains("_labelGemPackName: \"Bag of Gems: Special Offer\"", screen.Substring(promotion, battleLog - promotion));
      Assert.Contains("_labelScore: \"5 - 2\"", screen.Substring(battleLog, bag - battleLog));
      Assert.Contains("_textLevel: \"Level 2\"", screen.Substring(0, bag));
      Assert.Contains("labelGems: \"29\"", screen.Substring(0, bag));
      JObject player = (JObject)JObject.Parse(File.ReadAllText(file))["player"];
      Assert.Equal(1, (long)player["inventory"]["items"]["character_anna"]["level"]);
      long coins = (long)player["softCurrency"];
      Assert.True(coins > 0);
      Assert.Contains("labelCoins: \"" + coins + "\"", screen.Substring(screen.LastIndexOf("[Screen]")));
      Assert.Contains("labelQuantity:", screen.Substring(bag));
    } finally {
      Quit(temp, context);
    }
  }

  // Settings, language: Portuguese chosen and confirmed restarts the game in the same run, its
  // main menu in Portuguese.
  [Fact]
  public void AChosenLanguageRestartsTheGameInThatLanguage() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => { });
      var output = new StringWriter();
      new InputScript(new StringReader("wait 60\ntap SettingsButton\nwait 30\ntap SettingButtonView/Button#4\nwait 30\n" +
        "tap LanguageOptionCell/Button#2\nwait 10\ntap _changeLanguageButton\nwait 10\n"), TextWriter.Null).Run();
      WaitFor<MainMenuView>();
      new InputScript(new StringReader("wait 60\nscreen\n"), output).Run();
      string screen = output.ToString();
      Assert.Contains("labelName: \"Time\"", screen);
      Assert.Contains("labelName: \"Início\"", screen);
      Assert.DoesNotContain("SettingsView", screen);
    } finally {
      Quit(temp, context);
    }
  }

  // Team tab: a coach, whose type has nothing equipped in the deck, is equipped into its empty
  // slot; the deck's power counts it.
  [Fact]
  public void ACardIsEquippedIntoAnEmptyDeckSlot() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    string file = Path.Combine(temp, "backend", "player.json");
    try {
      StartPastOnboarding(temp, player => player["inventory"]["items"]["coach_rookie"] =
        JObject.Parse("{\"id\": \"coach_rookie\", \"quantity\": 1, \"level\": 0, \"equipped\": false, \"new\": false}"));
      var before = new StringWriter();
      var after = new StringWriter();
      new InputScript(new StringReader("wait 60\ntap MainMenuTabBarItemView/buttonClick#1\nwait 30\nscreen\n"), before).Run();
      new InputScript(new StringReader("tap Active/buttonCard#33\nwait 30\ntap _equipButton\nwait 60\nscreen\n"), after).Run();
      JObject player = (JObject)JObject.Parse(File.ReadAllText(file))["player"];
      Assert.True((bool)player["inventory"]["items"]["coach_rookie"]["equipped"]);
      Assert.NotEqual(DeckPower(before.ToString()), DeckPower(after.ToString()));
      Assert.DoesNotContain("Exception", after.ToString());
    } finally {
      Quit(temp, context);
    }
  }

  // League (RankingButton): only the promotion zone's three places show their reward bag, the
  // first one's opens its content; the divisions list the leagues config's leagues from the top
  // one, "master", down to the player's; Global's own close closes the hub; Friends offers the
  // Facebook sign-in. No tap logs an exception.
  [Fact]
  public void TheLeagueHubsTabsAndDivisionsShowWithNoException() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => { });
      var output = new StringWriter();
      string exceptions = ExceptionsLoggedBy(() => new InputScript(new StringReader("wait 60\ntap RankingButton\nwait 60\nscreen\ntap LeagueRankingViewCell/BagButton#1\nwait 30\nscreen\n" +
        "tap BagContentView/CloseButton\nwait 30\ntap DivisionsButton\nwait 60\nscreen\ntap LeagueDivisionsView/BackButton\nwait 30\n" +
        "tap LeagueMenuTabBarItemView/buttonClick#3\nwait 60\ntap RankingView/CloseButton\nwait 30\nscreen\n" +
        "tap RankingButton\nwait 60\ntap LeagueMenuTabBarItemView/buttonClick#2\nwait 60\nscreen\n"), output).Run());
      Assert.True(exceptions == "", exceptions);
      string[] screens = output.ToString().Replace("\r", "").Split("[Screen]");
      string ranking = screens[1].Substring(screens[1].IndexOf("  LeagueRankingView\n"));
      Assert.Equal(3, ranking.Split("[BagButton]").Length - 1);
      Assert.Contains("\n  BagContentView\n", screens[2]);
      Assert.Matches("_divisionName: \"Master League\"(.|\n)*_divisionName: \"Beginner League\"", screens[3]);
      Assert.DoesNotContain("LeagueHubView", screens[4]);
      Assert.Contains("_providerName: \"Facebook\"", screens[5]);
    } finally {
      Quit(temp, context);
    }
  }

  // League (RankingButton) in the top league, "master", which has no promotion zone: each player
  // of the ranking is listed once, the player's own place too.
  [Fact]
  public void TheTopLeaguesRankingListsEachPlayerOnce() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => player["league"]["type"] = "master");
      var output = new StringWriter();
      new InputScript(new StringReader("wait 60\ntap RankingButton\nwait 60\nscreen\n"), output).Run();
      string screen = output.ToString().Replace("\r", "");
      string ranking = screen.Substring(screen.IndexOf("  LeagueRankingView\n"));
      Assert.Contains("_usernameLabel: \"Player\"", ranking);
      Assert.Single(ranking.Split("\n"), line => line.Contains("_usernameLabel: \"Walt\""));
    } finally {
      Quit(temp, context);
    }
  }

  // An upgrade on the Team tab refreshes the deck: its string slot still holds one string card.
  [Fact]
  public void AnUpgradeOnTheTeamTabLeavesOneStringCardInTheDeck() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => player["inventory"]["items"]["character_anna"]["quantity"] = 2);
      var output = new StringWriter();
      new InputScript(new StringReader("wait 60\ntap MainMenuTabBarItemView/buttonClick#1\nwait 30\ntap ItemViewCell/buttonInfo#1\nwait 30\ntap _buyButton\n" +
        "tap _cardView/_upgradeButton\nwait 10\ntap _singleButton\nwait 90\ntap _buttonQuit\ntap _buttonQuit\nwait 30\nscreen\n"), output).Run();
      string screen = output.ToString().Replace("\r", "");
      Assert.Contains("labelItemLevel: \"Level 2\"", screen);
      Assert.Single(screen.Split("\n"), line => line.Trim() == "[CardButton]");
    } finally {
      Quit(temp, context);
    }
  }

  // A player with a silver bag starts unlocking it, then leaves the app: the notification centre is
  // handed the bag's notification, due in the bag's time left.
  [Fact]
  public void LeavingTheAppSchedulesTheUnlockingBagsNotification() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    string scheduled = null;
    Application.LogCallback onLog = (condition, stackTrace, type) => {
      if (condition.StartsWith("NotificationWrapper: DisplayLater BAG_UNLOCKED")) scheduled = condition;
    };
    try {
      StartPastOnboarding(temp, player => player["chests"]["matchChests"][0] =
        JObject.Parse("{\"occupied\": true, \"tour\": \"tour_1\", \"subType\": \"silver\", \"lockedUntil\": \"0001-01-01T00:00:00Z\", \"isNew\": false}"));
      new InputScript(new StringReader("wait 60\ntap BagCell0/BagButton\nwait 30\ntap StartUnlockingButton\nwait 60\n"), TextWriter.Null).Run();
      Application.logMessageReceived += onLog;
      PlayerLoop.SendApplicationPause(true);
      DateTime lockedUntil = (DateTime)JObject.Parse(File.ReadAllText(Path.Combine(temp, "backend", "player.json")))["player"]["chests"]["matchChests"][0]["lockedUntil"];
      double left = (lockedUntil.ToUniversalTime() - DateTime.UtcNow).TotalSeconds;
      Assert.NotNull(scheduled);
      Assert.InRange(int.Parse(scheduled.Split(" in ")[1].Split(" s:")[0]), left - 2, left);
    } finally {
      Application.logMessageReceived -= onLog;
      Quit(temp, context);
    }
  }

  // Back on the menus after 6 to 60 s away: the backend's health check, under the loading view,
  // which its answer dismisses; the link is kept (no loading view again for a reconnect).
  [Fact]
  public void BackAfterSixSecondsAwayTheHealthCheckHoldsTheLoadingViewTillItsAnswer() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => { });
      var output = new StringWriter();
      new InputScript(new StringReader("wait 60\nbackground 6\nscreen\nwait 1\nscreen\nwait 1\nscreen\nwait 1\nscreen\n"), output).Run();
      string[] screens = output.ToString().Replace("\r", "").Split("[Screen]");
      Assert.Contains("\n  LoadingView\n", screens[1]);
      for (int i = 2; i < 5; i++) Assert.DoesNotContain("\n  LoadingView\n", screens[i]);
      Assert.Contains("\n    MainMenuView\n", screens[4]);
    } finally {
      Quit(temp, context);
    }
  }

  // Back after more than 60 s away: the backend's link is dropped and made again, under the
  // loading view, and the game reloads its data, whose end dismisses it.
  [Fact]
  public void BackAfterAMinuteAwayTheLinkIsMadeAgainAndTheDataReloaded() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => { });
      var output = new StringWriter();
      new InputScript(new StringReader("wait 60\nbackground 61\nwait 1\nscreen\nwait 30\nscreen\n"), output).Run();
      string[] screens = output.ToString().Replace("\r", "").Split("[Screen]");
      Assert.Contains("\n  LoadingView\n", screens[1]);
      Assert.DoesNotContain("\n  LoadingView\n", screens[2]);
      Assert.Contains("\n    MainMenuView\n", screens[2]);
    } finally {
      Quit(temp, context);
    }
  }

  // The app left in the frame the tour's play is tapped, the search's request on its way: the
  // link's drop loses its answer, the request is sent again on reconnect and fails (no match
  // server beside); the main menu is back, under no loading view, and no exception is logged.
  [Fact]
  public void LeavingTheAppAsMatchmakingStartsLeavesTheMainMenuWhenItsSearchFailsLater() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => { });
      var output = new StringWriter();
      string exceptions = ExceptionsLoggedBy(() => new InputScript(new StringReader("wait 60\ntap PlayButton\nwait 60\ntap TourPlayButton\nbackground 1\nwait 60\nscreen\n"), output).Run());
      Assert.Equal("", exceptions);
      string screen = output.ToString().Replace("\r", "");
      Assert.Contains("\n    MainMenuView\n", screen);
      Assert.DoesNotContain("\n  LoadingView\n", screen);
    } finally {
      Quit(temp, context);
    }
  }

  // The practice, from the tour selection's first cell: the first tour's scene loads and the time
  // trial runs; a swipe scores as in PracticeScene (host/examples/practice.txt); after the minute the
  // end screen's home goes back to a new main hub, whose tour selection shows the new highscore; a
  // second practice's exit goes back to the main hub during the trial.
  [Fact]
  public void ThePracticeFromTheTourSelectionEndsOrExitsBackToTheMainHub() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    try {
      StartPastOnboarding(temp, player => { });
      var output = new StringWriter();
      new InputScript(new StringReader("wait 60\ntap PlayButton\nwait 60\ntap PracticePlayButton\nwaitfor PracticeExitButton 600\n" +
        "wait 60\ntouch 1300 200\nwait 144\nswipe 960 200 960 400 8\nwait 200\nscreen\nwaitfor PracticeHomeButton 3600\ntap PracticeHomeButton\n" +
        "waitfor PlayButton 600\ntap PlayButton\nwait 60\nscreen\ntap PracticePlayButton\nwaitfor PracticeExitButton 600\nwait 300\ntap PracticeExitButton\nwaitfor PlayButton 600\n"), output).Run();
      string[] screens = output.ToString().Replace("\r", "").Split("[Screen]");
      Assert.Contains("_textScore: \"120\"", screens[1]);
      Assert.Contains("_textHighscore: \"Highscore: 120\"\n    [PracticePlayButton]", screens[2]);
      Assert.NotNull(GameObject.Find("PlayButton"));
      Assert.Null(UnityEngine.Object.FindObjectOfType<PracticeTimeTrialView>());
    } finally {
      Quit(temp, context);
    }
  }

  // The exceptions logged while the body runs, each with its stack trace.
  static string ExceptionsLoggedBy(Action body) {
    var exceptions = new StringWriter();
    Application.LogCallback onLog = (condition, stackTrace, type) => {
      if (type == LogType.Exception) exceptions.WriteLine(condition + "\n" + stackTrace);
    };
    Application.logMessageReceived += onLog;
    try {
      body();
    } finally {
      Application.logMessageReceived -= onLog;
    }
    return exceptions.ToString();
  }

  static string DeckPower(string screen) {
    int at = screen.LastIndexOf("labelDeckPower: ");
    Assert.True(at > 0, screen);
    return screen.Substring(at, screen.IndexOf('\n', at) - at);
  }

  // A player made by a first start, set up as README "The menus" says (tutorials finished, 10
  // coins) and by the test, then the game started again to its main menu.
  static void StartPastOnboarding(string temp, Action<JObject> setup) {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string data = Path.Combine(root, "002_BRIBEVEL", "Data");
    string file = Path.Combine(temp, "backend", "player.json");
    Pitaya.LocalBackend.StatePath = file;
    Start(data, temp);
    // The startup's threads take real time: the player is made once they are done.
    for (int i = 0; i < 600 && !File.Exists(file); i++) {
      new InputScript(new StringReader("wait 10\n"), TextWriter.Null).Run();
      Thread.Sleep(20);
    }
    new InputScript(new StringReader("wait 60\n"), TextWriter.Null).Run();
    PlayerLoop.SendApplicationQuit();
    JObject state = JObject.Parse(File.ReadAllText(file));
    state["player"]["tutorials"] = JObject.Parse("{\"gameplay_startup_tutorial\": {\"step\": 3}, \"metagame_upgrade_tutorial\": {\"step\": 2}, \"gameplay_match_tutorial\": {\"step\": 1}, \"metagame_wrapup_tutorial\": {\"step\": 2}}");
    state["player"]["softCurrency"] = 10;
    setup((JObject)state["player"]);
    File.WriteAllText(file, state.ToString());
    Pitaya.LocalBackend.StatePath = file;

    Start(data, temp);
    WaitFor<MainMenuView>();
  }

  static void WaitFor<T>() where T : UnityEngine.Object {
    for (int i = 0; i < 600 && UnityEngine.Object.FindObjectOfType<T>() == null; i++) {
      new InputScript(new StringReader("wait 10\n"), TextWriter.Null).Run();
      Thread.Sleep(20);
    }
  }

  static void Quit(string temp, SynchronizationContext context) {
    Pitaya.LocalBackend.StatePath = null;
    PlayerLoop.SendApplicationQuit();
    PlayerLoop.Reset();
    Managers.Reset();
    SynchronizationContext.SetSynchronizationContext(context);
    if (Directory.Exists(temp)) Directory.Delete(temp, true);
  }

  static void Start(string data, string persistent) {
    PlayerLoop.Reset();
    Managers.Reset();
    Program.Play("GameScene", data, persistent);
  }
}
