using System;
using System.IO;
using Pitaya;
using SimpleJson;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class BackendTests {
  // The game's startup against the backend stand-in, joined as GameInitializer joins it:
  // MetagameClient connects to the host Defines names, and MetagameLoaderClient logs in (creating
  // the player on the first start, authenticating it with its saved token on the next) and loads
  // the configs through MetagameConfigClient, then fills the caches from the answers.
  [Fact]
  public void StartupCreatesThePlayerThenAuthenticatesItWithTheConfigsCached() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    Application.dataPath = Path.Combine(root, "002_BRIBEVEL", "Data");
    Application.persistentDataPath = Path.Combine(temp, "persistent");
    Application.temporaryCachePath = Path.Combine(temp, "cache");
    try {
      var configs = Resources.Load<DownloadableConfigs>("DownloadableConfigs");

      // First start: no account yet.
      var player = new Player(Defines.environment);
      Assert.False(player.HasServerAccount());
      MetagameClient client = Connect();
      MetagameCacheCollection caches = Load(client, player, configs, out MetagameConfigCollection collection);

      Assert.True(player.HasServerAccount());
      Assert.Equal(100, caches.PlayerCache.Coins);
      Assert.Equal(30, caches.PlayerCache.Gems);
      // Index 0 is the practice tour; the player starts in the first real one.
      Assert.Equal(0, caches.PlayerCache.TrophiesInTour(collection.TourConfig.GetTours()[1].TourId));
      Assert.Single(caches.PlayerCache.TrophiesPerTour);
      Assert.Equal("character_anna", caches.PlayerInventoryCache.GetEquippedItem(ItemType.CHARACTER).ItemId);
      Assert.Equal(ItemType.CHARACTER, collection.ItemsConfig.GetItemConfig("character_anna").MetagameInfo.Type);
      Assert.All(collection.ItemsConfig.GetItemsByType().Values, items => Assert.NotEmpty(items));
      Assert.Equal(1, caches.BagCache.AvailableFreeChests());
      Assert.Equal("league_beginner_name", caches.LeagueCache.NameKey);
      Assert.True(caches.TutorialCache.NeedGameplayStartupTutorial());
      string publicId = player.PublicId;
      string hash = collection.LocalHash;
      client.Disconnect();
      client.Destroy();

      // Second start: the saved account authenticates, the store loads, and every config answers
      // "not modified" and is read from the copy kept the first time.
      player = new Player(Defines.environment);
      client = Connect();
      caches = Load(client, player, configs, out collection);

      Assert.Equal(publicId, caches.PlayerCache.PublicId);
      Assert.Equal(100, caches.PlayerCache.Coins);
      Assert.Equal("character_anna", caches.PlayerInventoryCache.GetEquippedItem(ItemType.CHARACTER).ItemId);
      Assert.Equal("gold_pack_small", caches.PlayerShopCache.GetCoinsPackIdClosestTo(100).Id);
      Assert.Equal(hash, collection.LocalHash);
      Assert.Equal(ItemType.CHARACTER, collection.ItemsConfig.GetItemConfig("character_anna").MetagameInfo.Type);

      // A request the backend does not serve reaches the caller's failure callback.
      string failure = null;
      client.Request("metagame.unknownHandler.get", new JsonObject(), data => { }, (msg, code, data) => failure = code);
      Assert.True(PlayerLoop.RunUntil(() => failure != null, 0.02f, 10));
      client.Disconnect();
      client.Destroy();
    } finally {
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }

  static MetagameClient Connect() {
    var client = new MetagameClient(Defines.metagameUrl, Defines.metagamePort, new PitayaClient());
    bool connected = false;
    client.ConnectedCallback = c => connected = true;
    client.FailureCallback = c => Assert.Fail("not connected");
    client.Connect();
    Assert.True(PlayerLoop.RunUntil(() => connected, 0.02f, 10));
    return client;
  }

  static MetagameCacheCollection Load(MetagameClient client, Player player, DownloadableConfigs configs, out MetagameConfigCollection collection) {
    var queue = new MetagameClientQueue(client);
    var loader = new MetagameLoaderClient(player, new MetagameLoginClient(client), new MetagameConfigClient(client, configs),
        new MetagameShopClient(client, queue, null, null, null, null, null, null, null), null);
    MetagameCacheCollection caches = default;
    MetagameConfigCollection loadedConfigs = default;
    bool loaded = false;
    loader.Load((c, configCollection, rejoin, clock) => { caches = c; loadedConfigs = configCollection; loaded = true; },
        code => Assert.Fail(code), (url, env) => Assert.Fail("redirected"), () => Assert.Fail("update"), () => Assert.Fail("maintenance"));
    Assert.True(PlayerLoop.RunUntil(() => loaded, 0.02f, 10));
    collection = loadedConfigs;
    return caches;
  }
}
