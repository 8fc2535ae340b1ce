/*
 * Drives the chest (bag) actions against the server and mirrors their results into the local
 * caches. Most methods send a chestHandler request through the queue. On success they update the
 * bag cache, apply the prize to the player cache and inventory via CollectPrize, and notify
 * inventory observers, then call success. UnlockBag and MarkBagNotNew change the bag cache before
 * their request is sent and pass no failure handler. Every prize path ends in EquipNewItems, which
 * equips new items whose type has nothing equipped.
 */
using CustomExtensions;
using Facebook.Unity;
using SimpleJson;
using System;

public class MetagameBagsClient {

    private MetagameClientQueue _queue;
    private MetagameBagCache _bagsCache;
    private MetagamePlayerCache _playerCache;
    private PlayerInventoryCache _inventoryCache;
    private MetagameBagsConfig _bagsConfig;
    private ItemConfigCollection _itemsConfig;

    public MetagameBagsClient(MetagameClientQueue queue, MetagameBagCache bagCache, MetagamePlayerCache playerCache,
        PlayerInventoryCache inventoryCache, MetagameBagsConfig bagsConfig, ItemConfigCollection itemsConfig) {

        _queue = queue;
        _bagsCache = bagCache;
        _playerCache = playerCache;
        _inventoryCache = inventoryCache;
        _bagsConfig = bagsConfig;
        _itemsConfig = itemsConfig;
    }

    /// <summary>
    /// First opens the next pending bag in the cache and shows it through display, then asks the
    /// server to open the pending chest at index. index plays no part in the cache step.
    /// </summary>
    public void CollectPendingChest(int index, Action<MetagameMatchBag> display, Action<MetagameBagPrize> success, Action<string, JsonObject> failure) {
        _bagsCache.OpenNextPendingBag((bag) => {
            display(bag);
            RequestPendingChest(index, success, failure);
        });
    }

    public bool HasPendingChest() {
        return _bagsCache.HasPendingChest();
    }

    public string PeekNextPendingChestType() {
        return _bagsCache.PeekNextPendingChestType();
    }

    /// <summary>
    /// The cache marks the bag as unlocking immediately, before the server answers. The open date
    /// is then set from the server's lockedUntil, parsed and converted to seconds with
    /// Utilities.TotalSeconds.
    /// </summary>
    public void UnlockBag(int index, Action success) {
        JsonObject parameters = new JsonObject();
        parameters["position"] = index;

        _bagsCache.StartUnlockingBag(index);

        _queue.Request("metagame.chestHandler.startUnlockingMatchChest", () => parameters, (data) => {
            DateTime unlockAt = MetagameUtil.ParseStringDate(data.Get<string>("lockedUntil"));
            _bagsCache.GetUnlockingMatchBag().SetOpenDateWithTimestamp(Utilities.TotalSeconds(unlockAt));
            success?.Invoke();
        }, null, true);
    }

    public void MarkBagNotNew(int index, Action success = null) {
        JsonObject parameters = new JsonObject();
        parameters["position"] = index;

        // The cache is updated before the request, and success fires only after the server
        // acknowledges it.
        _bagsCache.MarkBagNotNew(index);
        _queue.Request("metagame.chestHandler.matchChestSeen", () => parameters, (data) => {
            success?.Invoke();
        }, null, true);
    }

    /// <summary>
    /// The gem cost is computed after the server has opened the chest. It uses the cached bag's
    /// state, unlock time and type config at clock's time, and is subtracted from the cached gem
    /// count and passed to success. The bag must still be at MatchBags[index] when the reply
    /// arrives.
    /// </summary>
    public void CollectBagPrize(int index, bool forceOpen, Action<MetagameBagPrize, int> success, Action<string, JsonObject> failure, SafeClock clock) {
        JsonObject parameters = new JsonObject();
        parameters["position"] = index;
        parameters["forceOpen"] = forceOpen;

        _queue.Request("metagame.chestHandler.openMatchChest", () => parameters, (data) => {
            var bag = _bagsCache.MatchBags[index];
            int gemsSpent = MetagameUtil.GetGemsAmountToForceOpen(bag.GetBagState(clock), bag.UnlockAt, _bagsConfig.GetMatchBagConfigWithType(bag.Type), clock);
            _playerCache.SetGems(_playerCache.Gems - gemsSpent);

            // The bag is cleared from the cache only after its cost has been read from it above.
            _bagsCache.CollectedPrize(index);

            var prize = new MetagameBagPrize(data);
            CollectPrize(prize);
            _inventoryCache.NotifyObservers();

            success?.Invoke(prize, gemsSpent);

        }, (code, data) => {
            // failure always gets the literal "Error" and the server's payload, or null when there
            // is none; the code itself is dropped.
            JsonObject payload = null;

            if (data.ContainsKey("payload")) {
                payload = data["payload"] as JsonObject;
            }

            failure?.Invoke("Error", payload);
        }, true);
    }

    public void CollectVictoryChest(Action<MetagameBagPrize> success, Action<string, JsonObject> failure) {

        JsonObject parameters = new JsonObject();

        _queue.Request("metagame.chestHandler.openVictoryChest", () => parameters, (data) => {
            // The server's nextUnavailableUntil string goes to the bag cache unparsed as the next
            // availability time.
            _bagsCache.CollectedVictoryBag(data.Get<string>("nextUnavailableUntil"));

            var prize = new MetagameBagPrize(data);
            CollectPrize(prize);
            _inventoryCache.NotifyObservers();

            success?.Invoke(prize);

        }, (code, data) => {
            JsonObject payload = null;

            if (data.ContainsKey("payload")) {
                payload = data["payload"] as JsonObject;
            }

            failure?.Invoke("Error", payload);
        }, true);
    }

    public void CollectFreeChest(Action<MetagameBagPrize> success, Action<string, JsonObject> failure) {

        JsonObject parameters = new JsonObject();

        _queue.Request("metagame.chestHandler.openFreeChest", () => parameters, (data) => {

            _bagsCache.CollectedFreeBag(data.Get<string>("nextUnavailableUntil"));

            var prize = new MetagameBagPrize(data);
            CollectPrize(prize);
            _inventoryCache.NotifyObservers();

            success?.Invoke(prize);

        }, (code, data) => {
            JsonObject payload = null;

            if (data.ContainsKey("payload")) {
                payload = data["payload"] as JsonObject;
            }

            failure?.Invoke("Error", payload);
        }, true);
    }

    /// <summary>
    /// Server half of CollectPendingChest; unlike the other open calls it changes no bag cache
    /// state on success.
    /// </summary>
    private void RequestPendingChest(int index, Action<MetagameBagPrize> success, Action<string, JsonObject> failure) {

        JsonObject parameters = new JsonObject();
        parameters["position"] = index;

        _queue.Request("metagame.chestHandler.openPendingChest", () => parameters, (data) => {
            var prize = new MetagameBagPrize(data);
            CollectPrize(prize);
            _inventoryCache.NotifyObservers();

            success?.Invoke(prize);

        }, (code, data) => {
            JsonObject payload = null;

            if (data.ContainsKey("payload")) {
                payload = data["payload"] as JsonObject;
            }

            failure?.Invoke("Error", payload);
        }, true);
    }

    /// <summary>
    /// Applies a prize in three steps: player-level fields via UpdatePlayerWithBagPrize, each item
    /// by key and quantity into the inventory, then auto-equip. Callers notify inventory observers
    /// afterwards, once per prize rather than once per item.
    /// </summary>
    private void CollectPrize(MetagameBagPrize prize) {
        _playerCache.UpdatePlayerWithBagPrize(prize);

        foreach (BagItemPrize itemPrize in prize.Items) {
            _inventoryCache.EarnItem(itemPrize.Key, itemPrize.Quantity);
        }

        EquipNewItems();
    }

    private void EquipNewItems() {
        // Scans the whole inventory, not just this prize's items, so any item still flagged IsNew
        // whose type has no equipped item gets equipped.
        foreach (var item in _inventoryCache.Inventory.Values) {
            var notEquiped = _inventoryCache.GetEquippedItem(_itemsConfig.GetItemConfig(item.ItemId).MetagameInfo.Type) == null;
            var shouldEquipItem = item.IsNew && notEquiped;

            // If two new items share a type with nothing equipped, the second is skipped only when
            // Equip has already changed what GetEquippedItem returns.
            if (!shouldEquipItem) continue;

            // Equips into every deck index from 0 to Decks.Count - 1, e.g. three decks mean three
            // Equip calls for the item.
            for (var i = 0; i < _inventoryCache.Decks.Count; i++) {
                _inventoryCache.Equip(item.ItemId, i);
            }
        }
    }

}
