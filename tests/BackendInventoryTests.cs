using System;
using System.IO;
using System.Linq;
using CustomExtensions;
using Pitaya;
using SimpleJson;
using UnityEngine;
using Xunit;

// The backend stand-in's player, bag, item and shop routes, taken through the project's own
// clients as the game builds them (MetagameClientFactory): each client changes its caches, the
// backend changes the kept player, and a new sign-in finds the same state.
[Collection("PlayerLoop")]
public class BackendInventoryTests : IDisposable {
  readonly string _temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
  MetagameClient _client;
  MetagameClientQueue _queue;
  MetagameCacheCollection _caches;
  MetagameConfigCollection _configs;
  SafeClock _clock;

  public BackendInventoryTests() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    PlayerLoop.Reset();
    Application.dataPath = Path.Combine(root, "002_BRIBEVEL", "Data");
    Application.persistentDataPath = Path.Combine(_temp, "persistent");
    Application.temporaryCachePath = Path.Combine(_temp, "cache");
    LocalBackend.StatePath = null;
    SignIn();
  }

  public void Dispose() {
    _client.Disconnect();
    _client.Destroy();
    PlayerLoop.Reset();
    if (Directory.Exists(_temp)) Directory.Delete(_temp, true);
  }

  // The onboarding's steps: the won tutorial match gives its bag, the upgrade tutorial opens it
  // (with gems, before it unlocked) and upgrades the character; a step already finished fails.
  [Fact]
  public void TutorialStepsGiveTheMatchBagOpenItAndUpgradeTheCharacter() {
    var tutorial = new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue);
    string startup = "gameplay_startup_tutorial";
    int done = 0;
    tutorial.FinishTutorialStep(startup, 0, () => done++);
    tutorial.FinishTutorialStep(startup, 1, () => done++);
    JsonObject won = null;
    tutorial.FinishTutorialStepWithReward(startup, 2, (JsonObject data) => won = data);
    Run(() => won != null);
    Assert.Equal(2, done);
    JsonObject reward = won.Get<JsonObject>("reward");
    Assert.Equal(0, reward.Get<JsonObject>("chest").Get<int>("Position"));
    Assert.Equal("tutorial", reward.Get<JsonObject>("chest").Get<string>("subType"));

    SignIn();
    Assert.Equal(Tutorials.METAGAME_UPGRADE_TUTORIAL, _caches.TutorialCache.GetCurrentTutorial());
    Assert.Equal(100 + reward.Get<int>("softCurrency"), _caches.PlayerCache.Coins);
    Assert.Equal("tutorial", _caches.BagCache.MatchBags[0].Type);
    tutorial = new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue);
    MetagameBagPrize prize = null;
    tutorial.FinishTutorialOpenBagStep(true, 0, p => prize = p, (c, d) => { }, _clock);
    Run(() => prize != null);
    Assert.Contains(prize.Items, item => item.Key == "character_anna" && item.Quantity == 2);
    int coins = _caches.PlayerCache.Coins;
    int cost = _configs.ItemsConfig.GetItemConfig("character_anna").MetagameInfo.GetMetagameItemUpgradeInfo(0).GoldCost;
    tutorial.FinishTutorialUpgradeHopeStep(() => done++, "character_anna", cost);
    Run(() => done == 3);

    SignIn();
    Assert.Equal(29, _caches.PlayerCache.Gems);
    Assert.Equal(coins - cost, _caches.PlayerCache.Coins);
    Assert.True(_caches.BagCache.MatchBags[0].IsEmpty);
    Assert.Equal(1, _caches.PlayerInventoryCache.GetPlayerItemInfo("character_anna").Level);
    Assert.Equal(Tutorials.GAMEPLAY_MATCH_TUTORIAL, _caches.TutorialCache.GetCurrentTutorial());

    string failure = null;
    new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue)
        .FinishTutorialStepWithReward(startup, 2, (JsonObject data) => Assert.Fail("finished twice"), (code, data) => failure = code);
    Run(() => failure != null);
    Assert.Equal("TEN-400", failure);
  }

  void SignIn() {
    if (_client != null) {
      _client.Disconnect();
      _client.Destroy();
    }
    _client = new MetagameClient(Defines.metagameUrl, Defines.metagamePort, new PitayaClient());
    bool connected = false;
    _client.ConnectedCallback = c => connected = true;
    _client.Connect();
    Run(() => connected);
    _queue = new MetagameClientQueue(_client);
    var loader = new MetagameLoaderClient(new Player(Defines.environment), new MetagameLoginClient(_client),
        new MetagameConfigClient(_client, Resources.Load<DownloadableConfigs>("DownloadableConfigs")),
        new MetagameShopClient(_client, _queue, null, null, null, null, null, null, null), null);
    bool loaded = false;
    loader.Load((caches, configs, rejoin, clock) => { _caches = caches; _configs = configs; _clock = clock; loaded = true; },
        code => Assert.Fail(code), (url, env) => Assert.Fail("redirected"), () => Assert.Fail("update"), () => Assert.Fail("maintenance"));
    Run(() => loaded);
  }

  static void Run(Func<bool> until) {
    Assert.True(PlayerLoop.RunUntil(until, 0.02f, 10));
  }
}
