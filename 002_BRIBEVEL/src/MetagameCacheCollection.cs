/*
 * Groups the per-player client caches in one value and fills them either with mock instances or
 * from server JSON. MockCaches builds a local set from config and a clock; UpdatePlayerCache
 * spreads one player JSON object over several caches by key, and UpdateShopCache refreshes the
 * shop-related ones. Since this is a struct, assignments made by these methods land only in the
 * instance they are called on, not in any copy taken earlier.
 */
using CustomExtensions;

public struct MetagameCacheCollection {
    public MetagamePlayerCache PlayerCache;
    public PlayerInventoryCache PlayerInventoryCache;
    public MetagameBagCache BagCache;
    public PlayerTutorialCache TutorialCache;
    public MetagamePlayerLeagueCache LeagueCache;
    public MetagamePlayerShopCache PlayerShopCache;
    public MetagameOneTimeOfferCache OneTimeOfferCache;
    public MetagameBattleLogCache BattleLogCache;
    public ReplayCache ReplayCache;
    public PictureCache PictureCache;
    public MetagameBattlesRequestCache BattleRequestsCache;

    public void MockCaches(MetagameConfigCollection configCollection, Player player, SafeClock clock) {
        this.PlayerCache = new MockMetagamePlayerCache(player);
        this.PlayerInventoryCache = new PlayerInventoryCache(configCollection.ItemsConfig);
        this.BagCache = new MetagameBagCache(configCollection.BagsConfig, clock);
        this.TutorialCache = new MockPlayerTutorialCache();
        this.LeagueCache = new MetagamePlayerLeagueCache(configCollection.LeaguesConfig, clock);
        this.PlayerShopCache = new MetagamePlayerShopCache(clock);
        this.OneTimeOfferCache = new MetagameOneTimeOfferCache(clock);
        // Must come after PlayerCache is assigned above, because the battle log cache takes the
        // player cache instance that was just created.
        this.BattleLogCache = new MetagameBattleLogCache(this.PlayerCache, configCollection.TourConfig);
        this.ReplayCache = new ReplayCache();
    }

    public void UpdatePlayerCache(SimpleJson.JsonObject playerJson) {
        this.PlayerCache.UpdateCache(playerJson);
        this.BagCache.UpdateCache(playerJson.Get<SimpleJson.JsonObject>(MetagamePlayerCache.BagsJsonKey));
        this.PlayerInventoryCache.UpdateCache(playerJson.Get<SimpleJson.JsonObject>(MetagamePlayerCache.InventoryJsonKey));
        this.TutorialCache.UpdateCache(playerJson.Get<SimpleJson.JsonObject>(MetagamePlayerCache.TutorialsJsonKey));
        this.LeagueCache.UpdateCache(playerJson.Get<SimpleJson.JsonObject>(MetagamePlayerCache.LeagueJsonKey));
        this.BattleRequestsCache.UpdateCache(playerJson);
    }

    public void UpdateShopCache(SimpleJson.JsonObject shopJson) {
        this.PlayerShopCache.UpdateCache(shopJson);
        // The one-time offer cache gets a fresh empty object, not any part of shopJson.
        this.OneTimeOfferCache.UpdateCache(new SimpleJson.JsonObject());
    }
}
