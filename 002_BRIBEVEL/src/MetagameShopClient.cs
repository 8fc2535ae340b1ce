/*
 * Handles store purchases for the player: real-money purchases through the store kit, and gem,
 * coin and one-time-offer purchases through the metagame server. Most purchase methods change the
 * player, inventory or shop caches right away and queue a server request whose reply only triggers
 * the caller's callback. Bag purchases chain a second request that opens the bought chest and
 * applies its prize. Real-money purchases keep one pending StoreKitHandler, which
 * PurchaseEventHappened consumes and clears when the store kit reports back, and IIAPObserver
 * listeners are told when such a purchase starts and ends.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using static BRIBEVEL.Modules.Iap;

public struct PlayerStoreItem {
    public int cost;
    public int priceDelta;
    public int purchaseLimit;
    public int purchaseCount;
    public string id;
    public string reward;

    public PlayerStoreItem(string id, int cost, string reward, int priceDelta, int purchaseLimit, int purchaseCount) {
        this.id = id;
        this.cost = cost;
        this.reward = reward;
        this.priceDelta = priceDelta;
        this.purchaseCount = purchaseCount;
        this.purchaseLimit = purchaseLimit;
    }

    /// <summary>
    /// Raises the price by priceDelta and counts the purchase: cost 100 with priceDelta 20 becomes
    /// 120, and purchaseCount goes from 0 to 1. Since this is a struct, the change lands on the
    /// copy the method runs on, and the returned value is how a caller holding a copy gets the
    /// updated item.
    /// </summary>
    public PlayerStoreItem UpdateBoughtItem() {
        this.cost += this.priceDelta;
        this.purchaseCount++;
        return this;
    }
}

public class MetagameShopClient : IStoreKitObserver {
    /// <summary>
    /// Holds the success and failure callbacks for the one real-money purchase in flight.
    /// </summary>
    public class StoreKitHandler {
        public Action<Transaction> success;

        public Action<Transaction> failure;

        public StoreKitHandler(Action<Transaction> success, Action<Transaction> failure) {
            this.success = success;
            this.failure = failure;
        }
    }

    private MetagameClientQueue _queue;
    private MetagameClient _client;
    private TennisStoreKit _storeKit;
    private MetagamePlayerCache _playerCache;
    private MetagamePlayerShopCache _playerShopCache;
    private MetagameBagCache _bagsCache;
    private MetagameOneTimeOfferCache _oneTimeOfferCache;
    private PlayerInventoryCache _playerInventory;
    private MetagameTourConfig _tourConfig;

    /// <summary>
    /// At most one purchase is pending: a new BuyItemAtLocation replaces it and
    /// PurchaseEventHappened clears it after use.
    /// </summary>
    private StoreKitHandler _storeKitHandler;
    
    private List<IIAPObserver> _IAPObservers;
    
    public MetagameShopClient(MetagameClient client, MetagameClientQueue queue, TennisStoreKit storeKit, MetagamePlayerCache playerCache, 
                                MetagamePlayerShopCache playerShopCache, MetagameOneTimeOfferCache oneTimeOfferCache,
                                PlayerInventoryCache inventoryCache, MetagameBagCache bagsCache, MetagameTourConfig tourConfig) {
        _queue = queue;
        _client = client;
        _storeKit = storeKit;
        _playerCache = playerCache;
        _bagsCache = bagsCache;
        _playerShopCache = playerShopCache;
        _oneTimeOfferCache = oneTimeOfferCache;
        _playerInventory = inventoryCache;
        _tourConfig = tourConfig;

        _IAPObservers = new List<IIAPObserver>();

        // Registers as a store kit observer so purchase results reach PurchaseEventHappened; with
        // a null store kit no registration happens.
        if (storeKit != null) {
            _storeKit.AddObserver(this);
        }
    }

    ~MetagameShopClient() {
        if (_storeKit != null) {
            _storeKit.RemoveObserver(this);
        }
    }

    public void AddIAPObserver(IIAPObserver observer) {
        _IAPObservers.Add(observer);
    }

    public void RemoveIAPObserver(IIAPObserver observer) {
        _IAPObservers.Remove(observer);
    }

	public void FetchProductsData(System.Action success){
		_storeKit.FetchProductsData (() => {
			// Prices are pushed into the shop cache before the caller's success runs, so the
			// callback can read them.
			_playerShopCache.SKUsLoadedSuccessfully(_storeKit.GetProductsPrices());
			if (success != null) {
				success();
			}
		});
	}

    public void BuyItemAtLocation(string sku, string location, System.Action<ShopPurchasePackData> success, System.Action<Transaction> failure) {
        NotifyIAPTransaction(true);

        // Balances are captured now, and the success handler sets gems and coins to these starting
        // values plus the reward. With 50 gems at start and a 100-gem pack, gems become 150
        // whatever the balance is when the store kit answers.
        var initialGems = _playerCache.Gems;
        var initialCoins = _playerCache.Coins;

        _storeKitHandler = new StoreKitHandler(
            transaction => {
                    ShopPurchasePackData purchaseData = _playerShopCache.GetIAPWithSKU(transaction.ProductSku);
                    if (purchaseData.GemsReward > 0) {
                        _playerCache.SetGems(initialGems + purchaseData.GemsReward);
                    }
                    if (purchaseData.GoldReward > 0) {
                        _playerCache.SetCoins(initialCoins + purchaseData.GoldReward);
                    }
                    if (!String.IsNullOrEmpty(purchaseData.ChestRewardType)) {
                       // A bought chest is queued as pending with index 0, tagged with the id of
                       // the player's highest unlocked tour.
                       _bagsCache.InsertPendingChest(new MetagameMatchBag(0, purchaseData.ChestRewardType, _playerCache.HighestUnlockedTour(_tourConfig).TourId));
                    }

                    success(purchaseData);

                    NotifyIAPTransaction(false);
                },
            transaction => {
                    failure(transaction);
                    NotifyIAPTransaction(false);
                }
           );

        // The handler must be in place before this call so that a result reported by the store kit
        // finds it.
        _storeKit.BuyItemAtLocation(sku, location);
    }

    public void UpdateShop(string accessToken, Action<SimpleJson.JsonObject> success, Action<SimpleJson.JsonObject, string> failure)
    {
        var parameters = new SimpleJson.JsonObject();

        parameters["AccessToken"] = accessToken;

        Logger.Log("Requesting player store");

        // Unlike RefreshShop, this goes straight through the client rather than the queue and
        // sends the access token; the error message is dropped and only the data and error code
        // reach failure.
        _client.Request(
            "metagame.gemStoreHandler.getPlayerStore",
            parameters,
            playerShopData =>
                {
                    if (success != null)
                        {
                            success(playerShopData);
                        }
                },
            (msg, errorCode, data) =>
                {
                    if (failure != null)
                        {
                            failure(data, errorCode);
                        }
                }
        );

    }

    public void RefreshShop(Action<SimpleJson.JsonObject> success, Action<SimpleJson.JsonObject> failure) {
        Logger.Log("Requesting player store");

        var body = new SimpleJson.JsonObject();
        body["AccessToken"] = "";

        // Sends empty parameters through the queue; the failure callback gets only the data, not
        // the code.
        _queue.Request(
           "metagame.gemStoreHandler.getPlayerStore",
           () => new SimpleJson.JsonObject(),
           playerShopData =>
               {
                   if (success != null)
                   {
                       success(playerShopData);
                   }
               },
           (code, data) =>
               {
                   if (failure != null)
                   {
                       failure(data);
                   }
               }, false
       );
    }

    public void BuyCardWithId(string packId, string itemId, int gemsPrice, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        // The server gets packId as itemID; itemId is used only for the local inventory grant.
        parameters["itemID"] = packId;

        Logger.Log("Requesting to buy item id: " + packId);

        _queue.Request(
            "metagame.gemStoreHandler.buyPack",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );

        // These cache changes run right after the request is queued, not in its reply handler, so
        // the player sees the new gem balance and the card at once.
        _playerCache.SetGems(_playerCache.Gems - gemsPrice);
        _playerInventory.EarnItem(itemId, 1);
        // Advances the bought pack's price and purchase count in the shop cache;
        // BuyConsumableWithId does not do this.
        _playerShopCache.UpdateBoughtItem(packId);
    }

    public void BuyConsumableWithId(string packId, string itemId, int itemQuantity, int gemsPrice, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();
        parameters["itemID"] = packId;

        Logger.Log("Requesting to buy item id: " + packId);

        _queue.Request(
            "metagame.gemStoreHandler.buyPack",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );

        _playerCache.SetGems(_playerCache.Gems - gemsPrice);
        _playerInventory.EarnItem(itemId, itemQuantity);
    }

    public void BuyBagPackWithId(string id, Action<MetagameBagPrize, string> success)
    {
        var parameters = new SimpleJson.JsonObject();
        parameters["itemID"] = id;

        Logger.Log("Requesting to buy item id: " + id);

        // The pack data is read before the request so its gem price can be charged now and its
        // chest type handed to OpenBoughtBag when the reply arrives.
        ShopPurchasePackData packInfo = _playerShopCache.ShopBags[id];

        _playerCache.SetGems(_playerCache.Gems - packInfo.GemsPrice);
        _queue.Request(
                "metagame.gemStoreHandler.buyPack",
                () => parameters,
                data =>
                {
                    // Buying and opening are two server calls: the bag is opened only after the
                    // purchase reply, and success is reported from the open reply.
                    OpenBoughtBag(packInfo.ChestRewardType, success);
                }
            );
    }
    
    public void OpenBoughtBag(string chestType, Action<MetagameBagPrize, string> success)
    {
        var parameters = new SimpleJson.JsonObject();

        Logger.Log("Requesting to open bought bag type: " + chestType);

        _queue.Request(
                "metagame.chestHandler.openPendingChest",
                () => parameters,
                data =>
                {
                    var prize = new MetagameBagPrize(data);

                    // Player currency and items from the prize are applied first. Inventory
                    // observers are notified once after all items are added, and then the caller
                    // gets the prize and chest type.
                    CollectPrize(prize);

                    _playerInventory.NotifyObservers();

                    if (success != null)
                    {
                        success(prize, chestType);
                    }
                }
            );
    }

    public void BuyCoinsPackWithId(string id, System.Action success) {
        SimpleJson.JsonObject parameters = new SimpleJson.JsonObject();

        var packInfo = _playerShopCache.ShopCoins[id];

        _playerCache.SetCoins(_playerCache.Coins + packInfo.GoldReward);
        _playerCache.SetGems(_playerCache.Gems - packInfo.GemsPrice);

        parameters["itemID"] = id;

        Logger.Log("Requesting to buy item id: " + id);

        _queue.Request(
            "metagame.gemStoreHandler.buyPack",
            () => parameters,
            data => {
                if (success != null) {
                    success();
                }
            }
        );
    }

    public void BuyTemporaryPack(string id, Action<int, int, int, int> success, Action failure) {
        var offer = _oneTimeOfferCache.GetOffer();
        // Only the offer currently held by the one-time offer cache can be bought; any other id
        // throws before any balance changes.
        if (!id.Equals(offer.Id)) {
            throw new Exception("trying to buy a one time offer " + id + " that is different from current offer " + offer.Id);
        }

        // Update offer rewards on current player
        if (offer.GoldReward > 0) {
            // Rewards are added before prices are taken, each step only when its value is
            // positive. With 200 coins and 80 gems, GoldReward 1000 and GemsPrice 50, the player
            // ends with 1200 coins and 30 gems.
            _playerCache.SetCoins( _playerCache.Coins + offer.GoldReward);
        }
        if (offer.GemsReward > 0 ) {
            _playerCache.SetGems ( _playerCache.Gems + offer.GemsReward );
        }
        if (offer.CoinsPrice > 0) {
            _playerCache.SetCoins( _playerCache.Coins - offer.CoinsPrice);
        }
        if (offer.GemsPrice > 0 ) {
            _playerCache.SetGems ( _playerCache.Gems - offer.GemsPrice );
        }

        var parameters = new SimpleJson.JsonObject();
        parameters["itemID"] = id;

        Logger.Log("Requesting to buy temporary pack with id: " + id);

        _queue.Request(
            "metagame.gemStoreHandler.buyTemporaryPack",
            () => parameters,
            data => {
                // The reply's pack object holds buyInfo and reward, each with softCurrency and
                // hardCurrency. They reach success in the order cost soft, cost hard, reward soft,
                // reward hard. The local balance changes made above stay as they are whether the
                // reply succeeds or fails.
                var pack = data["pack"] as SimpleJson.JsonObject;
                var buyInfo = pack["buyInfo"] as SimpleJson.JsonObject;
                var costSoftCurrency = buyInfo.Get<int>("softCurrency");
                var costHardCurrency = buyInfo.Get<int>("hardCurrency");

                var reward = pack["reward"] as SimpleJson.JsonObject;
                var rewardSoftCurrency = reward.Get<int>("softCurrency");
                var rewardHardCurrency = reward.Get<int>("hardCurrency");

                if (success != null) {
                    success(costSoftCurrency, costHardCurrency, rewardSoftCurrency, rewardHardCurrency);
                }

            },
            (err, data) => {
                if (failure != null) {
                    failure();
                }
            }, true
        );
    }

    public void PurchaseEventHappened(Transaction transaction)
    {
        if (_storeKitHandler != null)
        {
            if (transaction.Success)
            {
                _storeKitHandler.success(transaction);
            }
            else
            {
                _storeKitHandler.failure(transaction);
            }
            
            // Cleared after either outcome, so a later store kit event with no purchase started
            // through BuyItemAtLocation is ignored.
            _storeKitHandler = null;
        }
    }

    public void RemoveArenaOffer(ShopArenaOfferPackData offer) {
        _playerShopCache.RemoveArenaOffer(offer);
    }

    private void CollectPrize(MetagameBagPrize prize) {
        _playerCache.UpdatePlayerWithBagPrize(prize);

        foreach (BagItemPrize item in prize.Items) {
            _playerInventory.EarnItem(item.Key, item.Quantity);
        }
    }

    private void NotifyIAPTransaction(bool active) {
        // Observers must not add or remove IIAP observers from inside IAPTransaction, since
        // changing a List while it is enumerated throws InvalidOperationException.
        foreach (var observer in _IAPObservers) {
            observer.IAPTransaction(active);
        }
    }
}
