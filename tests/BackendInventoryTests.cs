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
    Assert.Contains(prize.Items, item => item.Key == "character_anna" && item.Quantity >= 2);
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
    new MetagamePlayerClient(_queue, _caches.PlayerCache, _caches.TutorialCache, _caches.PlayerInventoryCache, _configs.ItemsConfig, _caches.PlayerShopCache)
        .ChangePlayerName("Rafa", () => done++);
    Run(() => done == 4);
    SignIn();
    Assert.Equal("Rafa", _caches.PlayerCache.Name);

    string failure = null;
    new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue)
        .FinishTutorialStepWithReward(startup, 2, (JsonObject data) => Assert.Fail("finished twice"), (code, data) => failure = code);
    Run(() => failure != null);
    Assert.Equal("TEN-400", failure);
  }

  // The upgrade tutorial's bag opened without gems while still locked: the backend refuses it and
  // the caller's failure gets the error (the menu then closes its bag view).
  [Fact]
  public void TutorialOpenOfTheLockedBagWithoutGemsGivesTheFailure() {
    var tutorial = new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue);
    bool won = false;
    tutorial.FinishTutorialStep("gameplay_startup_tutorial", 0, null);
    tutorial.FinishTutorialStep("gameplay_startup_tutorial", 1, null);
    tutorial.FinishTutorialStepWithReward("gameplay_startup_tutorial", 2, (JsonObject data) => won = true);
    Run(() => won);
    SignIn();
    string failure = null;
    new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue)
        .FinishTutorialOpenBagStep(false, 0, p => Assert.Fail("opened"), (code, data) => failure = code, _clock);
    Run(() => failure != null);
    Assert.Equal("TEN-400", failure);
  }

  // Bags: the free bag opens once and then waits its interval; a match bag starts unlocking and
  // opens with gems before its time; its coins and cards are in the player's state. A bag not yet
  // available fails, as does a victory bag with too few victories.
  [Fact]
  public void BagsOpenWhenAvailableOrPaidAndFillTheInventory() {
    var bags = new MetagameBagsClient(_queue, _caches.BagCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _configs.BagsConfig, _configs.ItemsConfig);
    MetagameBagPrize free = null;
    bags.CollectFreeChest(p => free = p, (c, d) => Assert.Fail(c));
    Run(() => free != null);
    Assert.Equal(0, _caches.BagCache.AvailableFreeChests());
    Assert.InRange(free.SoftCurrency, 30, 60);
    Assert.Equal(3, free.Items.Sum(item => item.Quantity));
    int coins;

    GiveTutorialBag();
    bags = new MetagameBagsClient(_queue, _caches.BagCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _configs.BagsConfig, _configs.ItemsConfig);
    bool unlocking = false;
    bags.MarkBagNotNew(0);
    bags.UnlockBag(0, () => unlocking = true);
    Run(() => unlocking);
    Assert.Equal(MetagameBagState.BAG_OPENING, _caches.BagCache.MatchBags[0].GetBagState(_clock));
    MetagameBagPrize opened = null;
    bags.CollectBagPrize(0, true, (p, gems) => opened = p, (c, d) => Assert.Fail(c), _clock);
    Run(() => opened != null);
    Assert.Equal(29, _caches.PlayerCache.Gems);
    coins = _caches.PlayerCache.Coins;
    var cards = _caches.PlayerInventoryCache.Inventory.ToDictionary(item => item.Key, item => item.Value.CopiesOwned);

    SignIn();
    Assert.Equal(29, _caches.PlayerCache.Gems);
    Assert.Equal(coins, _caches.PlayerCache.Coins);
    Assert.Equal(cards, _caches.PlayerInventoryCache.Inventory.ToDictionary(item => item.Key, item => item.Value.CopiesOwned));
    Assert.Equal(0, _caches.BagCache.AvailableFreeChests());
    Assert.True(_caches.BagCache.MatchBags[0].IsEmpty);
    bags = new MetagameBagsClient(_queue, _caches.BagCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _configs.BagsConfig, _configs.ItemsConfig);
    bool failed = false;
    bags.CollectFreeChest(p => Assert.Fail("opened twice"), (c, d) => failed = true);
    Run(() => failed);
    Run(() => _client.IsConnected());
    failed = false;
    bags.CollectVictoryChest(p => Assert.Fail("no victories"), (c, d) => failed = true);
    Run(() => failed);
  }

  // Items: an upgrade spends the cards and coins the items config gives and raises the level; a
  // card bought in the shop (its price then rises) equips into a deck, the deck is chosen, the
  // card is seen. An upgrade the cards can't pay reaches the queue's error callback.
  [Fact]
  public void ItemsUpgradeEquipAndAreSeen() {
    GiveTutorialBag();
    var bags = new MetagameBagsClient(_queue, _caches.BagCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _configs.BagsConfig, _configs.ItemsConfig);
    MetagameBagPrize opened = null;
    bags.CollectBagPrize(0, true, (p, gems) => opened = p, (c, d) => Assert.Fail(c), _clock);
    bool bought = false;
    new MetagameShopClient(_client, _queue, null, _caches.PlayerCache, _caches.PlayerShopCache, _caches.OneTimeOfferCache,
        _caches.PlayerInventoryCache, _caches.BagCache, _configs.TourConfig).BuyCardWithId("item_pack_racquet_power", "racquet_power", 5, () => bought = true);
    Run(() => opened != null && bought);
    SignIn();
    string card = "racquet_power";
    Assert.Equal(10, _caches.PlayerShopCache.ShopItems.Single().cost);
    int coins = _caches.PlayerCache.Coins;
    int copies = _caches.PlayerInventoryCache.GetCopiesOwned("character_anna");
    var player = new MetagamePlayerClient(_queue, _caches.PlayerCache, _caches.TutorialCache, _caches.PlayerInventoryCache, _configs.ItemsConfig, _caches.PlayerShopCache);
    int done = 0;
    player.UpgradeItem("character_anna", () => done++);
    player.EquipItem(card, 1, () => done++);
    player.EquipDeck(1, () => done++);
    player.MarkItemAsSeen(card);
    Run(() => done == 3);

    SignIn();
    MetagameItemUpgradeInfo upgrade = _configs.ItemsConfig.GetItemConfig("character_anna").MetagameInfo.GetMetagameItemUpgradeInfo(0);
    Assert.Equal(1, _caches.PlayerInventoryCache.GetPlayerItemInfo("character_anna").Level);
    Assert.Equal(copies - upgrade.Quantity, _caches.PlayerInventoryCache.GetCopiesOwned("character_anna"));
    Assert.Equal(coins - upgrade.GoldCost, _caches.PlayerCache.Coins);
    Assert.Equal(1, _caches.PlayerInventoryCache.ActiveDeckId);
    Assert.Equal(card, _caches.PlayerInventoryCache.GetEquippedItem(ItemType.RACKET).ItemId);
    Assert.False(_caches.PlayerInventoryCache.GetPlayerItemInfo(card).IsNew);

    string error = null;
    _queue.SetErrorCallback(response => error = response);
    new MetagamePlayerClient(_queue, _caches.PlayerCache, _caches.TutorialCache, _caches.PlayerInventoryCache, _configs.ItemsConfig, _caches.PlayerShopCache)
        .UpgradeItem("character_anna", () => Assert.Fail("upgraded without cards"));
    Run(() => error != null);
    Assert.Contains("TEN-400", error);
  }

  // Shop: packs paid in gems give their coins and bags (the bag opens from the pending ones), a
  // one-time offer gives its reward; an offer the store doesn't sell fails, and so does a
  // real-money pack, which needs the store's receipt.
  [Fact]
  public void ShopPacksPaidInGemsGiveTheirReward() {
    // The store loads once the player signs in with its account.
    SignIn();
    var shop = new MetagameShopClient(_client, _queue, null, _caches.PlayerCache, _caches.PlayerShopCache, _caches.OneTimeOfferCache,
        _caches.PlayerInventoryCache, _caches.BagCache, _configs.TourConfig);
    int done = 0;
    shop.BuyCoinsPackWithId("gold_pack_small", () => done++);
    MetagameBagPrize bag = null;
    shop.BuyBagPackWithId("chest_pack_silver", (p, type) => bag = p);
    _caches.OneTimeOfferCache.AddOneTimeOffer(new MatchEndOfferMessage("offer_gems", "offer_gems_name", "", "", "hardCurrency", 0, 10, 0, 50));
    int offerReward = 0;
    shop.BuyTemporaryPack("offer_gems", (cost, gemsCost, reward, gemsReward) => offerReward = gemsReward, () => Assert.Fail("not sold"));
    Run(() => done == 1 && bag != null && offerReward == 10);

    SignIn();
    Assert.Equal(30 - 10 - 20 + 10 + bag.HardCurrency, _caches.PlayerCache.Gems);
    Assert.Equal(100 + 100 - 50 + bag.SoftCurrency, _caches.PlayerCache.Coins);
    Assert.False(_caches.BagCache.HasPendingChest());

    shop = new MetagameShopClient(_client, _queue, null, _caches.PlayerCache, _caches.PlayerShopCache, _caches.OneTimeOfferCache,
        _caches.PlayerInventoryCache, _caches.BagCache, _configs.TourConfig);
    _caches.OneTimeOfferCache.AddOneTimeOffer(new MatchEndOfferMessage("offer_unknown", "", "", "", "softCurrency", 150, 0, 5, 0));
    bool failed = false;
    shop.BuyTemporaryPack("offer_unknown", (a, b, c, d) => Assert.Fail("sold"), () => failed = true);
    Run(() => failed);
    Run(() => _client.IsConnected());
    string code = null;
    _client.Request("metagame.gemStoreHandler.buyPack", new JsonObject { { "itemID", "gems_pack_small" } }, data => Assert.Fail("paid"), (msg, c, data) => code = c);
    Run(() => code != null);
    Assert.Equal("TEN-400", code);
  }

  // The won tutorial match puts the tutorial bag (holding the character's cards) in slot 0.
  void GiveTutorialBag() {
    bool won = false;
    new GameplayTutorialClient(_caches.TutorialCache, _caches.PlayerCache, _caches.PlayerInventoryCache, _caches.BagCache, _configs.BagsConfig, _queue)
        .FinishTutorialStepWithReward("gameplay_startup_tutorial", 2, (JsonObject data) => won = true);
    Run(() => won);
    SignIn();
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
