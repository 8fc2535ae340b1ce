/// <summary>
/// Applies player actions (renaming, equipping items and decks, upgrading items, marking items
/// seen) to the local caches first and then queues the matching server request. Each public method
/// builds its JSON parameters and changes the player, tutorial or inventory cache at once, so the
/// client reflects the action before any reply. It then sends the request through the shared client
/// queue, passing a lambda that returns the already built parameters. The optional success callback
/// runs only from the request's reply handler.
/// </summary>
public class MetagamePlayerClient {
    private ItemConfigCollection _itemConfigCollection;
    private IMetagamePlayerShopCacheReadonly _playerShopCache;

    private MetagameClientQueue _client;
    private MetagamePlayerCache _playerCache;
    private PlayerInventoryCache _playerInventory;
    private PlayerTutorialCache _tutorialCache;

    public MetagamePlayerClient(MetagameClientQueue client, MetagamePlayerCache playerCache, PlayerTutorialCache tutorialCache, 
        PlayerInventoryCache inventoryCache, ItemConfigCollection itemConfigCollection, IMetagamePlayerShopCacheReadonly playerShopCache) {
        _itemConfigCollection = itemConfigCollection;
        _playerShopCache = playerShopCache;
        _client = client;
        _tutorialCache = tutorialCache;
        _playerCache = playerCache;
        _playerInventory = inventoryCache;
    }

    public void ChangePlayerName(string name, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["name"] = name;

        // Local state changes before the request is queued; nothing in this method undoes them if
        // the rename is later rejected.
        _tutorialCache.MarkChangedName();
        _playerCache.Name = name;

        _client.Request(
            "metagame.playerHandler.changeName",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );
    }

    public void EquipItem(string itemId, int deckId, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["itemId"] = itemId;
        parameters["deck"] = deckId;

        _playerInventory.Equip(itemId, deckId);

        _client.Request(
            "metagame.itemHandler.equipItem",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );
    }

    public void EquipDeck(int deckId, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["deck"] = deckId;

        _playerInventory.EquipDeck(deckId);

        _client.Request(
            "metagame.itemHandler.equipDeck",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );
    }

    public void UpgradeItem(string itemId, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["itemId"] = itemId;

        // The gold cost comes from the upgrade info for the item's current level, read before the
        // inventory upgrade call below, so the lookup uses the level the item has at the time of
        // the call.
        _playerCache.SetCoins(_playerCache.Coins -
                _itemConfigCollection.GetItemConfig(itemId).MetagameInfo.
                    GetMetagameItemUpgradeInfo(_playerInventory.GetPlayerItemInfo(itemId).Level).GoldCost);
        _playerInventory.UpgradeItem(itemId);

        _client.Request(
            "metagame.itemHandler.upgradeItem",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );
    }

    public void UpgradeItemWithGems(string itemId, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["itemId"] = itemId;
        parameters["useGem"] = true;

        int upgradeCost = _itemConfigCollection.GetItemConfig(itemId).MetagameInfo.GetMetagameItemUpgradeInfo(_playerInventory.GetPlayerItemInfo(itemId).Level).GoldCost;
        int upgradeMiss = upgradeCost - _playerCache.Coins;

        int gems = MetagameUtil.CoinsToGems(_playerShopCache, upgradeMiss);

        // Coins + upgradeMiss - upgradeCost always works out to zero, so every coin is spent. With
        // cost 500 and 300 coins, upgradeMiss is 200, coins go to 300 + 200 - 500 = 0, and gems
        // drop by CoinsToGems of 200. If coins already cover the cost, upgradeMiss is zero or
        // negative and is still passed to CoinsToGems.
        _playerCache.SetCoins(_playerCache.Coins + upgradeMiss - upgradeCost);
        _playerCache.SetGems(_playerCache.Gems - gems);

        _playerInventory.UpgradeItem(itemId);

        _client.Request(
            "metagame.itemHandler.upgradeItem",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );
    }

    public void MarkItemAsSeen(string itemId) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["itemId"] = itemId;

        // Only the inventory's seen flag changes locally and the reply is ignored, so no callback
        // is offered.
        _playerInventory.MarkCardAsSeen(itemId);

        _client.Request(
            "metagame.itemHandler.itemSeen",
            () => parameters,
            data => { });
    }
}
