/*
 * Drives a picker for items of type ItemType.STRING. It builds an owned-or-placeholder list from
 * item configs and the inventory cache, hands that list to cwb, and redraws whenever the inventory
 * cache notifies it between Present and Dismiss. Clicking an entry opens a
 * ConsumableInfoViewController popup that shows three things: deck stats with that item swapped
 * in, its stat difference against the equipped item, and gem-priced shop packs for it. The popup's
 * equip action asks the server to equip the item and then closes both the popup and this
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class EquipConsumableViewController : ViewControllerImplementation<EquipConsumableView>
{
    #region Attributes

    private ItemAssetsFactory                   _itemAssetsFactory;
    private ItemConfigCollection                _itemConfig;
    private IPlayerInventoryCacheReadonly       _inventoryCache;
    private IMetagamePlayerCacheReadonly        _playerCache;
    private IMetagamePlayerShopCacheReadonly    _playerShopCache;
    private ViewControllerFactory               _viewControllerFactory;
    private MetagamePlayerClient                _client;
    private MetagameShopClient                  _shopClient;
    private ItemsMenuView                       _itemsMenuView;
    private ItemAssetsCollection                _itemAssets;
    private ITennisAnalytics                    _analytics;
    private SceneWireframe                      _wireframe;
    /// <summary>
    /// Set through SetupTourCallback and may stay null, so it is only invoked through a
    /// null-conditional call after a successful equip.
    /// </summary>
    private Action                              _playTourCallback;

    #endregion

    #region Initialization

    public EquipConsumableViewController(
        EquipConsumableView viewPrefab,
        ViewControllerFactory viewControllerFactory,
        IPlayerInventoryCacheReadonly inventoryCache,
        ItemAssetsFactory itemAssetsFactory,
        MetagameConfigCollection metagameConfig,
        IMetagamePlayerShopCacheReadonly playerShopCache,
        MetagamePlayerClient client,
        ItemAssetsCollection itemAssets,
        IMetagamePlayerCacheReadonly playerCache,
        MetagameShopClient shopClient,
        ITennisAnalytics analytics,
        SceneWireframe wireframe) : base(viewPrefab)
    {
        _itemAssetsFactory = itemAssetsFactory;
        _inventoryCache = inventoryCache;
        _itemConfig = metagameConfig.ItemsConfig;
        _playerCache = playerCache;
        _playerShopCache = playerShopCache;
        _viewControllerFactory = viewControllerFactory;
        _client = client;
        _shopClient = shopClient;
        _itemAssets = itemAssets;
        _analytics = analytics;
        _itemsMenuView = null;
        _wireframe = wireframe;
    }

    #endregion

    #region ViewController Methods     

    public override void Present()
    {
        // Dismiss removes this same delegate, so each Present should be matched by one Dismiss;
        // otherwise the cache keeps calling back into this controller.
        _inventoryCache.AddCacheObserverCallback(PlayerInventoryCacheChanged, true);
    }

    public override void Dismiss()
    {
        _inventoryCache.RemoveObserverCallback(PlayerInventoryCacheChanged);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The click handler and the list reach cwb only here, so this must run before the user can
    /// interact. Later inventory notifications reload the list but not the callbacks.
    /// </summary>
    public void Setup(Action dismissCallback)
    {
        cwb.SetupCallbacks(dismissCallback, ConsumableClickedCallback);
        cwb.Setup(GetConsumableInfo(), _itemAssetsFactory);
    }

    public void SetupTourCallback(Action tourCallback)
    {
        _playTourCallback = tourCallback;
    }

    public List<KeyValuePair<PlayerItemInfo, ItemConfig>> GetConsumableInfo()
    {
        // Every config of this type yields exactly one entry, owned or not, in the order Values
        // enumerates them. Unowned items get a PlayerItemInfo built from zero and false values so
        // they can still be listed.
        ICollection<ItemConfig> itemsConfig = _itemConfig.GetAllItemsOfType(ItemType.STRING).Values;
        List<KeyValuePair<PlayerItemInfo, ItemConfig>> listInfo = new List<KeyValuePair<PlayerItemInfo, ItemConfig>>();
        foreach (ItemConfig config in itemsConfig)
        {
            if (_inventoryCache.HasItem(config.Id))
            {
                listInfo.Add(new KeyValuePair<PlayerItemInfo, ItemConfig>(
                        _inventoryCache.GetPlayerItemInfo(config.Id),
                        config));
            }
            else
            {
                listInfo.Add(new KeyValuePair<PlayerItemInfo, ItemConfig>(new PlayerItemInfo(config.Id, 0 , 0, false, false), config));
            }
        }

        return listInfo;
    }

    public List<ShopConsumableInfo> GetConsumablesInfo(PlayerItemInfo item)
    {
        List<ShopConsumableInfo> consumeablesList = new List<ShopConsumableInfo>();

        // Keeps only the shop consumable packs whose reward is this item, so the result is empty
        // when no pack rewards it. The sprite is looked up again for each matching pack.
        foreach (ShopPurchasePackData packInfo in _playerShopCache.ShopConsumable.Values)
        {
            if (item.ItemId == packInfo.ItemReward)
            {
                Sprite sprite = _itemAssetsFactory.GetItemSprite(item.ItemId);
                consumeablesList.Add(new ShopConsumableInfo(
                    packInfo.Id, item.ItemId,
                    item.ToString(),
                    sprite,
                    packInfo.ItemRewardQuantity,
                    packInfo.GemsPrice));
            }
        }

        return consumeablesList;
    }

    public void ConsumableClickedCallback(PlayerItemInfo consumableInfo)
    {
        // configEquipped ends up holding the clicked item's config and configSelected the deck's
        // current item's config, which is the pairing the difference rows below use.
        PlayerItemInfo equippedInfo = _inventoryCache.Deck.Items[ItemType.STRING];
        ItemConfig configEquipped = _itemConfig.GetItemConfig(consumableInfo.ItemId);
        ItemConfig configSelected = _itemConfig.GetItemConfig(equippedInfo.ItemId);

        ConsumableInfoViewController popup = _viewControllerFactory.CreateConsumableInfoViewController();

        popup.SetCallbacks(
            CreateDissmissCalback(popup),
            CreateEquipCallback(popup, consumableInfo.ItemId));

        ItemAttributeParser itemAttributeParser = new ItemAttributeParser();
        // Stats for the deck as it would be with the clicked item in its slot: each deck entry
        // becomes a ServerItem of id and level, and PhysicsAggregator combines them into one
        // PhysicsItemInfo.
        PhysicsItemInfo physics =
        new PhysicsAggregator(_itemConfig).AggregatePhysicsItems(_inventoryCache.GetDeckWithItem(configEquipped.MetagameInfo.Type, configEquipped, consumableInfo).Select(kv => new ServerItem(kv.Value.ItemId, kv.Value.Level)).ToList());
        popup.SetupAttributes(itemAttributeParser.Parse(physics));
        // Each difference row is the clicked item's physics at its level minus the equipped item's
        // physics at its level, so positive values mean the clicked item scores higher.
        popup.SetupAbsolutePercentageContributions(itemAttributeParser.ParseDifference(
            configEquipped.GetPhysics(consumableInfo.Level),
            configSelected.GetPhysics(equippedInfo.Level)
        ));

        ItemConfig itemConfig = _itemConfig.GetItemConfig(consumableInfo.ItemId);
        Sprite sprite = _itemAssetsFactory.GetItemSprite(consumableInfo.ItemId);
        List<ShopConsumableInfo> list = GetConsumablesInfo(consumableInfo);

        popup.SetupConsumable(
        LocalizationManager.Instance.GetLocalizedString(itemConfig.MetagameInfo.DisplayNameKey),
        consumableInfo.CopiesOwned,
        sprite,
        list,
        consumableInfo,
        delegate (ShopConsumableInfo consumableCellInfo)
        {
            // Runs only when a pack is picked in the popup. The broker checks the gem price
            // against the player and shop caches and calls exactly one of the two delegates below.
            var purchaseBroker = new MetagamePurchaseBroker(_playerCache, _playerShopCache);

            purchaseBroker.ShopPurchaseWithGems(consumableCellInfo.cellPrice,
            delegate
            {
                _shopClient.BuyConsumableWithId(consumableCellInfo.packId, consumableCellInfo.cellId, consumableCellInfo.cellQuantity, consumableCellInfo.cellPrice,
                delegate
                {
                    // Analytics are recorded only once the shop client's completion delegate runs.
                    _analytics.BuyConsumable( consumableCellInfo.cellId, consumableCellInfo.cellPrice, "Shop" );
                    _analytics.GemsVariation( consumableCellInfo.cellPrice, "CoinsPackPrice" );
                });

                // Runs right after the purchase request is sent, not inside its completion
                // delegate, so it reads copies owned from the inventory cache as it stands at that
                // moment.
                popup.UpdateInformation(_inventoryCache.GetCopiesOwned(configEquipped.Id), consumableCellInfo.cellImage, consumableInfo, configEquipped.MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM));
            },
            delegate (int missingGems)
            {
                // With too few gems no purchase is sent, and the broker's missingGems count is
                // handed to a gem promotion popup shown over this popup.
                _analytics.CancelBuyConsumable(consumableCellInfo.cellId, consumableCellInfo.cellPrice, "NotEnoughGems", "Shop");
                _viewControllerFactory.CreateShopViewController().DisplayGemsPromotionPopup(popup, missingGems, "Shop");
            });
        }, itemConfig.MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM));

        PresentViewController(popup);
    }

    public void RequestEquipItem( string itemId, Action success )
    {
        ItemConfig config = _itemConfig.GetItemConfig(itemId);

        // The previously equipped id is captured before the request so the analytics event can
        // report what was replaced.
        string oldItemId = _inventoryCache.GetEquippedItem( config.MetagameInfo.Type ).ItemId;

        _client.EquipItem(itemId, _inventoryCache.ActiveDeckId,
        delegate
        {
            success.Invoke();
            _analytics.EquippedNewCard( itemId, oldItemId );
        });
    }

    public void SetOutOfMessage()
    {
        cwb.SetOutOfMessage();
    }

    #endregion
    #region Private Methods

    private void PlayerInventoryCacheChanged(IPlayerInventoryCacheReadonly inventoryCache)
    {
        Logger.Log("CAHCE!");
        // The cache passed in is not used; GetConsumableInfo reads _inventoryCache and cwb
        // receives the whole list again on every notification.
        cwb.Setup(GetConsumableInfo(), _itemAssetsFactory);
    }

    private Action CreateDissmissCalback(ViewController vc)
    {
        return delegate
        {
            vc.DismissViewController();
            vc.Destroy();
        };
    }

    private Action CreateEquipCallback(ViewController vc, string itemId)
    {
        return delegate
        {
            // Copies are read from the cache when equip is pressed, not when the popup opened, so
            // a pack bought inside the popup counts. With none left, a localized message naming
            // the item appears and the popup stays open.
            if (_inventoryCache.GetPlayerItemInfo(itemId).CopiesOwned == 0)
            {
                _wireframe.ShowMessage(LocalizationManager.Instance.GetLocalizedString("overlay_consumable_out",
                        LocalizationManager.Instance.GetLocalizedString(_itemConfig.GetItemConfig(itemId).MetagameInfo.DisplayNameKey)));
                return;
            }

            vc.DismissViewController();
            vc.Destroy();
            // The popup and this controller are torn down immediately without waiting for the
            // server. The tour callback, if one was set, runs only from the equip completion
            // delegate.
            RequestEquipItem(itemId, delegate { _playTourCallback?.Invoke(); });
            DismissViewController();
            Destroy();
        };
    }

    #endregion
}
