/*
 * Drives the inventory tab of the main menu, where the player sees cards grouped by item type,
 * equips them, and upgrades them with coins or gems. The constructor subscribes to the inventory
 * and player caches and marks the view as stale. SetupView builds the screen on the next Present,
 * and later inventory changes either refresh the cells or rebuild the view, but only while the tab
 * has focus. Tapping a card's info button opens a single card screen or a compare screen against
 * the equipped card. Those screens feed back into shared equip and upgrade routines that call the
 * server client and report analytics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIBEVEL.Modules;
using UnityEngine;

public class ItemsMenuViewController : TabBarItemViewController<ItemsMenuView>, IMainMenuTabBarItemViewController, ITabBarItemViewController, IMainMenuTabBarItem, ITabBarItem
{
    /// <summary>
    /// Server client used for the mutating requests: marking items seen, equipping items and decks,
    /// and upgrading items with coins or gems.
    /// </summary>
    private MetagamePlayerClient _client;
    private ViewControllerFactory _vcFactory;
    private ItemAssetsFactory _itemAssetsFactory;
    private ItemConfigCollection _itemsConfig;
    private MetagameTourConfig _tourConfig;
    private IPlayerInventoryCacheReadonly _inventoryCache;
    private IMetagamePlayerCacheReadonly _playerCache;
    private IMetagamePlayerShopCacheReadonly _playerShopCache;
    private ITennisAnalytics _analytics;
    /// <summary>
    /// Stays null until SetupTabItemView runs, so OnCacheChanged checks it before updating the
    /// badge.
    /// </summary>
    private MainMenuTabBarItemView _tabItemView;

    /// <summary>
    /// Set once the full view has been built. After that, a cache change while focused only
    /// refreshes the existing cells instead of calling SetupView again.
    /// </summary>
    private bool _firstLoad = false;
    /// <summary>
    /// Dirty flag that SetupView checks. It is set on construction and on every inventory change,
    /// and cleared whenever the view is built or refreshed.
    /// </summary>
    private bool _hasCacheChanged = false;

    public ItemsMenuViewController(ItemsMenuView viewPrefab,
                                   MetagamePlayerClient client,
                                   ViewControllerFactory vcFactory,
                                   ItemAssetsFactory itemAssetsFactory,
                                   MetagameConfigCollection metagameConfig,
								   IPlayerInventoryCacheReadonly inventoryCache,
								   IMetagamePlayerCacheReadonly playerCache,
                                   IMetagamePlayerShopCacheReadonly playerShopCache,
                                   ITennisAnalytics analytics
                                  ) : base(viewPrefab)
    {
        _client = client;
        _vcFactory = vcFactory;
        _itemAssetsFactory = itemAssetsFactory;
        _itemsConfig = metagameConfig.ItemsConfig;
        _tourConfig = metagameConfig.TourConfig;
        _inventoryCache = inventoryCache;
        _playerCache = playerCache;
        _playerShopCache = playerShopCache;
        _analytics = analytics;

        // The finalizer removes these same two callbacks again.
        _inventoryCache.AddCacheObserverCallback(OnInventoryCacheChanged);
        _playerCache.AddCacheObserverCallback(OnPlayerCacheChanged);

        // Tapping a card flagged as new marks it seen on the server through MarkCardAsSeen.
        View.SetCardNewClicked(MarkCardAsSeen);

        // Starts dirty so the first Present builds the view instead of returning early.
        _hasCacheChanged = true;
    }

    ~ItemsMenuViewController()
    {
        _inventoryCache.RemoveObserverCallback(OnInventoryCacheChanged);
        _playerCache.RemoveObserverCallback(OnPlayerCacheChanged);
    }

    override public void Present()
    {
        // Does nothing when no inventory change has happened since the last build, so switching
        // back to the tab keeps the existing view.
        SetupView();
    }

    override public void Dismiss()
    {
    }

    public void SetupTabItemView(MainMenuTabBarItemView tabItemView)
    {
        _tabItemView = tabItemView;
        // The badge can only be drawn once the tab item view exists, so the first badge update
        // happens here. Later updates come from OnCacheChanged.
        SetupTabBadge();
    }

    private void MarkCardAsSeen(string itemId)
    {
        // Only sends a request when the item is still flagged as new, so tapping a card that was
        // already seen causes no server call.
        if (_inventoryCache.GetPlayerItemInfo(itemId).IsNew) {
            _client.MarkItemAsSeen(itemId);
        }
    }

    private void OnInventoryCacheChanged(IPlayerInventoryCacheReadonly cache)
    {
        OnCacheChanged();
    }

    private void OnPlayerCacheChanged(IMetagamePlayerCacheReadonly cache)
    {
    }

    /// <summary>
    /// When the tab is not focused, only the flag and the badge change, and the view catches up on
    /// the next Present through SetupView. When it is focused, the first load decides between a
    /// cheap cell refresh and a full build.
    /// </summary>
    private void OnCacheChanged()
    {
        _hasCacheChanged = true;

        if (_tabItemView != null) {
            SetupTabBadge();
        }

        if (HasFocus) {
            if (_firstLoad) {
                View.RefreshCells(_inventoryCache.Inventory, _inventoryCache.Decks);
            } else {
                SetupView();
            }
            // Cleared after either path so a following Present does not rebuild again.
            _hasCacheChanged = false;
        }
    }

    private void SetupView()
    {
        // Returns early when nothing changed, which leaves _firstLoad and the view exactly as they
        // were.
        if (!_hasCacheChanged) return;

        _firstLoad = true;
        // Items are first ordered with owned cards ahead of unowned ones, then padded with
        // placeholder entries by AddFakeItems before reaching the view.
        var inventoryItems = OrderItemsByHasCard(_itemsConfig.GetItemsByType());

        // The last argument maps each STRING item id to its metagame category. It is built from
        // every configured STRING item, not just the owned ones.
        View.Setup(_inventoryCache.Deck.GetDeckPower(),
                  _playerCache.Coins,
                  OnPressedInfoButton,
                  RequestEquipDeck,
                  AddFakeItems(inventoryItems),
                  _inventoryCache.Inventory,
                  _inventoryCache.Decks,
                  _inventoryCache.ActiveDeckId,
                  _itemAssetsFactory,
                  _tourConfig,
                  _itemsConfig.GetAllItemsOfType(ItemType.STRING).ToDictionary(pair => pair.Key, pair => pair.Value.MetagameInfo.Category)
        );

        // The consumable callback is registered after Setup, so it applies to the cells that Setup
        // has just created.
        View.SetConsumableCallback(PresentEquipConsumableViewController);

        _hasCacheChanged = false;
    }

    /// <summary>
    /// Pads each item type's list in place up to eight entries, using shallow copies of its first
    /// config, each marked by Fake with its index. For example, a list of five gets three copies
    /// built with Fake(5), Fake(6) and Fake(7). STRING lists are left as they are. The type check
    /// reads collection[0], so every list is expected to hold at least one item.
    /// </summary>
    IDictionary<ItemType, IList<ItemConfig>> AddFakeItems(IDictionary<ItemType, IList<ItemConfig>> originalItems)
    {
        foreach (var collection in originalItems.Values)
        {
            if (collection[0].MetagameInfo.Type == ItemType.STRING) continue;
            while(collection.Count < 8)
            {
                ItemConfig itemConfig = collection[0].ShallowCopy();
                itemConfig.Fake(collection.Count);
                collection.Add(itemConfig);
            }
        }

        return originalItems;
    }

    private void SetupTabBadge()
    {
        // Both counts come straight from the inventory cache.
        int upgrades = UpgradesAvailable();
        int newCardsCount = NewCardsCount();
        // New cards take precedence: a red badge with the new-card count hides any green upgrade
        // count. With 0 new cards and 2 upgrades the badge is green "2", and with both at zero it
        // is hidden.
        if(newCardsCount > 0)
        {
            _tabItemView.ActivateBadge(newCardsCount.ToString(), MainMenuTabBarItemView.BadgeType.Red);
        }
        else if (upgrades > 0)
        {
            _tabItemView.ActivateBadge(upgrades.ToString(), MainMenuTabBarItemView.BadgeType.Green);
        }
        else
        {
            _tabItemView.DeactivateBadge();
        }
    }

    /// <summary>
    /// Equips an item into the given deck and, on success, runs the caller's action, refreshes the
    /// deck power, and logs the swap.
    /// </summary>
    private void RequestEquipItem(string itemId, int deckId, Action success)
    {
        var itemConfig = _itemsConfig.GetItemConfig(itemId);
        // The currently equipped id of the same type is captured before the request, because after
        // success the cache already holds the new item. An empty slot is reported as an empty
        // string.
        var oldItemId = _inventoryCache.GetEquippedItem(itemConfig.MetagameInfo.Type)?.ItemId ?? string.Empty;
        _client.EquipItem(itemId, deckId, () => 
        {
            success();
            View.UpdateDeckPower(_inventoryCache.Deck.GetDeckPower());
            _analytics.EquippedNewCard(itemId, oldItemId);
        });
    }
    
    private void RequestEquipDeck(int deckId)
    {
        // Only the deck power label is updated here. Cell contents follow from the inventory cache
        // observer.
        _client.EquipDeck(deckId, () => 
        {
            View.UpdateDeckPower(_inventoryCache.Deck.GetDeckPower());
        });
    }

    private bool HasUpgradeAvailable(ItemConfig itemConfig, PlayerItemInfo playerItem)
    {
        // An upgrade exists when the level is below the config's maximum and enough copies are
        // owned for the next level. Gold is not considered here; see HasEnoughGoldToUpgrade.
        return playerItem.Level < itemConfig.GetMaxLevel() && playerItem.CopiesOwned >= itemConfig.MetagameInfo.GetCopiesForNextLevel(playerItem.Level);
    }
    
    protected bool HasEnoughGoldToUpgrade(ItemConfig itemConfig, PlayerItemInfo playerItem)
    {
        // Compares current coins against the gold cost of upgrading from the item's current level.
        return _playerCache.Coins >= itemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(playerItem.Level).GoldCost;
    }

    /// <summary>
    /// Chooses between the two info screens. If the card is already on the deck, or nothing of that
    /// type is equipped, the single card screen is shown. Otherwise a compare screen is shown
    /// against the equipped card.
    /// </summary>
    private void OnPressedInfoButton(string itemId, ItemType type)
    {
        ItemConfig clickedItemConfig = _itemsConfig.GetItemConfig(itemId);
        PlayerItemInfo clickedPlayerItem = _inventoryCache.GetPlayerItemInfo(itemId);
        // Opening info counts as seeing the card, as in MarkCardAsSeen.
        if(clickedPlayerItem.IsNew == true) {
            _client.MarkItemAsSeen(itemId);
        }
        
        bool clickedItemIsInInventory = _inventoryCache.HasItem(itemId);
        bool clickedItemHasUpgrade = HasUpgradeAvailable(clickedItemConfig, clickedPlayerItem);
        // Being able to upgrade needs both an available upgrade and enough gold, while the screens
        // also receive clickedItemHasUpgrade on its own so they can show the upgrade even when it
        // cannot be afforded.
        bool canUpgradeClickedItem = clickedItemHasUpgrade && HasEnoughGoldToUpgrade(clickedItemConfig, clickedPlayerItem);
        bool clickedItemIsOnDeck = _inventoryCache.GetEquippedItemIds().Any(equippedItem => equippedItem.Id == itemId);
        bool clickedTypeIsEmpty = _inventoryCache.GetEquippedItem(type) == null;
        if (clickedItemIsOnDeck || clickedTypeIsEmpty) {
            // The equip button is only offered when the slot is empty and the player owns the
            // card. A card already on the deck gets no equip action.
            PresentCardInfoViewController(canUpgradeClickedItem,
                                          clickedItemHasUpgrade,
                                          clickedItemConfig,
                                          clickedPlayerItem)
                .SetupEquipButton(clickedTypeIsEmpty && clickedItemIsInInventory);
        }
        else {
            // Reached only when a different item of this type is equipped, which
            // PresentCompareCardsInfoViewController relies on when it reads the equipped item.
            PresentCompareCardsInfoViewController(clickedItemIsInInventory, canUpgradeClickedItem, clickedItemHasUpgrade, clickedItemConfig, clickedPlayerItem);
        }
    }

    /// <summary>
    /// Builds the card info controller for the clicked item. Character cards use a dedicated
    /// controller that also shows fixed and upgradable stats. SetupCardInfo both configures and
    /// presents the controller, so the returned instance is already on screen when the caller sets
    /// up its equip button.
    /// </summary>
    virtual protected ItemCardInfoViewController PresentCardInfoViewController(bool canUpgradeItem,
                                                   bool itemHasUpgrade,
                                                   ItemConfig clickedItemConfig,
                                                   PlayerItemInfo clickedPlayerItem)
    {
        ItemCardInfoViewController vc = null;
        if (clickedItemConfig.MetagameInfo.Type == ItemType.CHARACTER)
        {
            var characterCardViewController = _vcFactory.CreateCharacterCardViewController();
            // Character stats are parsed from the physics of the whole deck with this card in its
            // slot, combined with the card's constant physics.
            List<CharacterFixedAttributeData> characterStats = new CharacterFixedAttributeDataParser().Parse(GetPhysicsWithItem(clickedItemConfig, clickedPlayerItem), clickedItemConfig.GetConstantPhysics());
            characterCardViewController.SetupFixedUpgradableStats(characterStats);
            characterCardViewController.SetupAttributes(new ItemAttributeParser().Parse(GetPhysicsWithItem(clickedItemConfig, clickedPlayerItem)));
            SetupCardInfo(canUpgradeItem, itemHasUpgrade, clickedItemConfig, clickedPlayerItem, characterCardViewController);
            vc = characterCardViewController; 
        }
        else
        {
            vc = _vcFactory.CreateItemCardViewController();
            vc.SetupAttributes(new ItemAttributeParser().Parse(GetPhysicsWithItem(clickedItemConfig, clickedPlayerItem)));
            SetupCardInfo(canUpgradeItem, itemHasUpgrade, clickedItemConfig, clickedPlayerItem, vc);
        }
        _analytics.ShowCardInfo(clickedItemConfig.Id);
        return vc;
    }

    /// <summary>
    /// Fills the shared parts of a card info screen, wires its dismiss, equip and upgrade
    /// callbacks, and presents it on the tab bar's controller.
    /// </summary>
    private void SetupCardInfo(bool canUpgradeItem, bool itemHasUpgrade, ItemConfig clickedItemConfig, PlayerItemInfo clickedPlayerItem, ItemCardInfoViewController vc)
    {
        Sprite itemIcon = _itemAssetsFactory.GetItemSprite(clickedItemConfig.Id);
        vc.Setup(itemIcon,
                 clickedItemConfig.MetagameInfo.Rarity,
                 LocalizationManager.Instance.GetLocalizedString(clickedItemConfig.MetagameInfo.DisplayNameKey),
                 clickedPlayerItem.CopiesOwned, 
                 clickedItemConfig.MetagameInfo.GetCopiesForNextLevel(clickedPlayerItem.Level),
                 clickedPlayerItem.DisplayLevel);
        vc.SetupAttributes(new ItemAttributeParser().Parse(GetPhysicsWithItem(clickedItemConfig, clickedPlayerItem)));
        // Upgrade deltas are only shown when an upgrade exists. Characters use a separate delta
        // parser from other item types.
        if (itemHasUpgrade) {
            IList<UpgradeDeltaAttributeData> deltaAttributes;
            if (clickedItemConfig.MetagameInfo.Type == ItemType.CHARACTER)
            {
                deltaAttributes = new ItemAttributeParser().ParseCharacterUpgradeDelta(clickedItemConfig.GetAttributeDelta(clickedPlayerItem.Level));
            }
            else
            {
                deltaAttributes = new ItemAttributeParser().ParseUpgradeDelta(clickedItemConfig.GetAttributeDelta(clickedPlayerItem.Level));
            }
            // The gold cost shown is for the step from the current level, matching the check in
            // HasEnoughGoldToUpgrade.
            vc.SetupUpgrade(canUpgradeItem,
                            clickedItemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(clickedPlayerItem.Level).GoldCost);
            vc.SetupAttributeDeltas(deltaAttributes);
        }
        else {
            vc.DisableUpgrade();
        }
        // The fourth callback, which upgrades the equipped card on the compare screen, has nothing
        // to do here and is a no-op.
        vc.SetCallbacks(CreateDissmissCalback(vc),
                        CreateEquipCallback(vc, clickedItemConfig.Id),
                        () => { AttemptToUpgradeItem(vc, clickedPlayerItem, clickedItemConfig); },
                        () => { });
        TabBarViewController.ViewController().PresentViewController(vc);
    }

    public virtual void PresentEquipConsumableViewController(PlayerItemInfo info)
    {
        var vc = _vcFactory.CreateEquipConsumableViewController();
        // Closing the consumable screen both dismisses and destroys it.
        vc.Setup(() => 
        {
            vc.DismissViewController();
            vc.Destroy();
        });
        TabBarViewController.ViewController().PresentViewController(vc);
    }

    /// <summary>
    /// Builds and presents a compare screen between the clicked card and the currently equipped
    /// card of the same type. Attribute lists for both cards are computed as whole-deck physics
    /// with each card in the slot. Character compares also get fixed attributes and rarities for
    /// both cards.
    /// </summary>
    private CompareItemViewController PresentCompareCardsInfoViewController(bool hasComparingItem,
                                                                            bool canUpgradeComparingItem,
                                                                            bool comparingItemHasUpgrade,
                                                                            ItemConfig comparingItemConfig,
                                                                            PlayerItemInfo comparingItemInfo)
    {
        
        // No null check is made here. OnPressedInfoButton only calls this when an item of this
        // type is equipped.
        string equippedItemId = _inventoryCache.GetEquippedItem(comparingItemConfig.MetagameInfo.Type).ItemId;
        ItemConfig equippedItemConfig = _itemsConfig.GetItemConfig(equippedItemId);
        PlayerItemInfo playerEquippedItem = _inventoryCache.GetPlayerItemInfo(equippedItemId);

        bool equippedItemHasUpgrade = HasUpgradeAvailable(equippedItemConfig, playerEquippedItem);
        bool canUpgradeEquippedItem = equippedItemHasUpgrade && HasEnoughGoldToUpgrade(equippedItemConfig, playerEquippedItem);

        IList<ItemAttributeData> comparingItemAtttributes = new ItemAttributeParser().Parse(GetPhysicsWithItem(comparingItemConfig, comparingItemInfo));
        IList<ItemAttributeData> equippedItemAttributes = new ItemAttributeParser().Parse(GetPhysicsWithItem(equippedItemConfig, playerEquippedItem));
        
        CompareItemViewController vc = null;

        if (comparingItemConfig.MetagameInfo.Type == ItemType.CHARACTER) {
            CompareCharacterInfoViewController compareCharacterInfoViewController = _vcFactory.CreateCompareCharacterInfoViewController();

            List<CharacterFixedAttributeData> comparingItemConstantAttributes = new CharacterFixedAttributeDataParser().Parse(
                GetPhysicsWithItem(comparingItemConfig, comparingItemInfo),
                comparingItemConfig.GetConstantPhysics()
            );

            List<CharacterFixedAttributeData> equippedItemConstantAttributes = new CharacterFixedAttributeDataParser().Parse(
                GetPhysicsWithItem(equippedItemConfig, playerEquippedItem),
                equippedItemConfig.GetConstantPhysics()
            );

            // The equipped card's rarity is passed before the clicked card's rarity, which is the
            // reverse of the attribute lists just before it.
            compareCharacterInfoViewController.SetupCharacterFixedAttributes(comparingItemConstantAttributes, equippedItemConstantAttributes, equippedItemConfig.MetagameInfo.Rarity, comparingItemConfig.MetagameInfo.Rarity);

            SetupCompareItemViewController(compareCharacterInfoViewController, hasComparingItem, canUpgradeComparingItem, comparingItemHasUpgrade, comparingItemConfig, comparingItemInfo, comparingItemAtttributes, equippedItemAttributes, equippedItemConfig, playerEquippedItem, canUpgradeEquippedItem, equippedItemHasUpgrade);

            vc = compareCharacterInfoViewController;
        }
        else
        {
            CompareItemViewController compareItemViewController = _vcFactory.CreateCompareItemViewController();

            SetupCompareItemViewController(compareItemViewController, hasComparingItem, canUpgradeComparingItem, comparingItemHasUpgrade, comparingItemConfig, comparingItemInfo, comparingItemAtttributes, equippedItemAttributes, equippedItemConfig, playerEquippedItem, canUpgradeEquippedItem, equippedItemHasUpgrade);
            
            vc = compareItemViewController;
        }

        return vc;
    }

    /// <summary>
    /// Fills both halves of a compare screen. The clicked card gets the deck power it would give if
    /// swapped in, and the equipped card gets the current deck power. Setup is called only after
    /// every section is filled, then callbacks are set, the screen is presented, and the compare
    /// event is logged.
    /// </summary>
    private void SetupCompareItemViewController(CompareItemViewController vc, 
                                                bool hasComparingItem, 
                                                bool canUpgradeComparingItem, 
                                                bool comparingItemHasUpgrade, 
                                                ItemConfig comparingItemConfig, 
                                                PlayerItemInfo comparingItemInfo,
                                                IList<ItemAttributeData> comparingItemAtttributes,
                                                IList<ItemAttributeData> equippedItemAttributes,
                                                ItemConfig equippedItemConfig,
                                                PlayerItemInfo playerEquippedItem,
                                                bool canUpgradeEquippedItem, 
                                                bool equippedItemHasUpgrade)
    {
        vc.SetupAttributes(comparingItemAtttributes, equippedItemAttributes);
        // Hypothetical deck with the clicked card in its type's slot, used only to compute the
        // deck power shown on the comparing card.
        Deck equipableDeck = new Deck(_inventoryCache.GetDeckWithItem(comparingItemConfig.MetagameInfo.Type, comparingItemConfig, comparingItemInfo), _itemsConfig);

        Sprite comparingItemIcon = _itemAssetsFactory.GetItemSprite(comparingItemConfig.Id);
        vc.SetupComparingCard(comparingItemIcon,
                              comparingItemConfig.MetagameInfo.Rarity,
                              LocalizationManager.Instance.GetLocalizedString(comparingItemConfig.MetagameInfo.DisplayNameKey),
                              comparingItemInfo.CopiesOwned, 
                              comparingItemConfig.MetagameInfo.GetCopiesForNextLevel(comparingItemInfo.Level),
                              comparingItemInfo.DisplayLevel,
                              equipableDeck.GetDeckPower(),
                              hasComparingItem);

        // Same delta choice as in SetupCardInfo, applied to the comparing card.
        if (comparingItemHasUpgrade) {
            IList<UpgradeDeltaAttributeData> deltaAttributes;
            if (comparingItemConfig.MetagameInfo.Type == ItemType.CHARACTER)
            {
                deltaAttributes = new ItemAttributeParser().ParseCharacterUpgradeDelta(comparingItemConfig.GetAttributeDelta(comparingItemInfo.Level));
            }
            else
            {
                deltaAttributes = new ItemAttributeParser().ParseUpgradeDelta(comparingItemConfig.GetAttributeDelta(comparingItemInfo.Level));
            }
            vc.SetupComparingUpgradeAttributes(deltaAttributes);
            vc.SetComparingCardUpgrade(canUpgradeComparingItem,
                                       comparingItemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(comparingItemInfo.Level).GoldCost);
        }
        else {
            vc.DisableComparingCardUpgrade();
        }

        Sprite equippedItemIcon = _itemAssetsFactory.GetItemSprite(equippedItemConfig.Id);
        vc.SetupEquippedCard(equippedItemIcon,
                             equippedItemConfig.MetagameInfo.Rarity,
                             LocalizationManager.Instance.GetLocalizedString(equippedItemConfig.MetagameInfo.DisplayNameKey),
                             playerEquippedItem.CopiesOwned,
                             equippedItemConfig.MetagameInfo.GetCopiesForNextLevel(playerEquippedItem.Level),
                             playerEquippedItem.DisplayLevel,
                             _inventoryCache.Deck.GetDeckPower());
        // Same delta choice again, applied to the equipped card.
        if (equippedItemHasUpgrade) {
            IList<UpgradeDeltaAttributeData> deltaAttributes;
            if (equippedItemConfig.MetagameInfo.Type == ItemType.CHARACTER)
            {
                deltaAttributes = new ItemAttributeParser().ParseCharacterUpgradeDelta(equippedItemConfig.GetAttributeDelta(playerEquippedItem.Level));
            }
            else
            {
                deltaAttributes = new ItemAttributeParser().ParseUpgradeDelta(equippedItemConfig.GetAttributeDelta(playerEquippedItem.Level));
            }
            vc.SetupEquippedUpgradeAttributes(deltaAttributes);
            vc.SetEquippedCardUpgrade(canUpgradeEquippedItem, equippedItemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(playerEquippedItem.Level).GoldCost);
        }
        else {
            vc.DisableEquippedCardUpgrade();
        }

        vc.Setup();
        // Each half gets its own upgrade action, while equip always targets the clicked card and
        // the active deck.
        vc.SetCallbacks(CreateDissmissCalback(vc),
                        CreateEquipCallback(vc, comparingItemInfo.ItemId),
                        () => { AttemptToUpgradeItem(vc, comparingItemInfo, comparingItemConfig); },
                        () => { AttemptToUpgradeItem(vc, playerEquippedItem, equippedItemConfig); });
        TabBarViewController.ViewController().PresentViewController(vc);
        _analytics.ShowCompareCardInfo(comparingItemConfig.Id, equippedItemConfig.Id);
    }

    /// <summary>
    /// Computes the deck's combined physics as if this card held its type's slot, so every stat
    /// shown is for the whole deck and not for the card alone. Each deck entry is reduced to an id
    /// and level pair for the aggregator.
    /// </summary>
    protected PhysicsItemInfo GetPhysicsWithItem(ItemConfig config, PlayerItemInfo info)
    {
        return new PhysicsAggregator(_itemsConfig).AggregatePhysicsItems(_inventoryCache.GetDeckWithItem(config.MetagameInfo.Type, config, info).Select(kv =>
        {
            return new ServerItem(kv.Value.ItemId, kv.Value.Level);
        }).ToList());
    }

    /// <summary>
    /// Upgrades with coins when enough are held. Otherwise it offers to cover the missing gold with
    /// gems. Either way, on a successful path the current screen is closed and the upgrade result
    /// view is presented before the server request is sent.
    /// </summary>
    protected void AttemptToUpgradeItem(UI.ViewController currentVc, PlayerItemInfo playerItem, ItemConfig itemConfig)
    {
        if (HasEnoughGoldToUpgrade(itemConfig, playerItem))
        {
            currentVc.DismissViewController();
            currentVc.Destroy();
            PresentUpgradeView(playerItem, itemConfig);
            // A coin upgrade reports the full gold cost and zero gems.
            RequestUpgradeCard(itemConfig.Id, _client.UpgradeItem, itemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(playerItem.Level).GoldCost, 0);
        }
        else
        {
            // For example, a cost of 500 with 320 coins leaves 180 missing, which MetagameUtil
            // converts to a gem price using the shop cache.
            int neededGold = itemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(playerItem.Level).GoldCost;
            int missingGold = neededGold - _playerCache.Coins;
            int gemsCost = MetagameUtil.CoinsToGems(_playerShopCache, missingGold);
            IGenericPopupViewController popupVc = _vcFactory.CreateGenericPopupViewController();
            popupVc.Setup(LocalizationManager.Instance.GetLocalizedString("popup_missing_gold_title"), LocalizationManager.Instance.GetLocalizedString("popup_missing_gold_description", neededGold, _playerCache.Coins, gemsCost));
            popupVc.SetupSingleButton(LocalizationManager.Instance.GetLocalizedString("popup_button_ok"),
                () =>
                {
                    popupVc.DismissViewController();
                    popupVc.Destroy();

                    // The gem balance is read when OK is pressed, not when the popup was opened.
                    if (gemsCost <= _playerCache.Gems)
                    {
                        currentVc.DismissViewController();
                        currentVc.Destroy();
                        PresentUpgradeView(playerItem, itemConfig);
                        // A gem upgrade reports the player's current coins as the coin part of the
                        // price alongside the gem cost.
                        RequestUpgradeCard(itemConfig.Id, _client.UpgradeItemWithGems, _playerCache.Coins, gemsCost);
                    } else
                    {
                        // Both cancel events are logged with the reason NotEnoughGems before the
                        // gems promotion is shown on top of the current screen.
                        _analytics.CancelBuyUpgrade(itemConfig.Id, _playerCache.Coins, gemsCost, "NotEnoughGems", "Inventory");
                        _analytics.CancelUpgradeCard(itemConfig.Id, _playerCache.Coins, gemsCost, "NotEnoughGems");
                        
                        var gemsPromoPopupVc = _vcFactory.CreateGemsPromotionViewController(gemsCost, "Inventory");
                        gemsPromoPopupVc.SetupCallbacks(
                            () =>
                            {
                                // The promotion is dismissed through currentVc, which presented
                                // it.
                                currentVc.DismissViewController(gemsPromoPopupVc);
                                gemsPromoPopupVc.Destroy();
                            },
                            (gemsInfo) =>
                            {
                                _analytics.GemsVariation(gemsInfo.cellReward, "GemsPromotionForItemUpgrade");
                            },
                            () => { }
                        );
                        currentVc.PresentViewController(gemsPromoPopupVc);
                    }
                },
                () => {
                    // The second button declines paying with gems. The popup closes, the card
                    // screen stays open, and the refusal is logged as RejectBuyWithGems.
                    popupVc.DismissViewController();
                    popupVc.Destroy();

                    _analytics.CancelBuyUpgrade(itemConfig.Id, _playerCache.Coins, gemsCost, "RejectBuyWithGems", "Inventory");
                    _analytics.CancelUpgradeCard(itemConfig.Id, _playerCache.Coins, gemsCost, "RejectBuyWithGems");
                });
            currentVc.PresentViewController(popupVc);
        }
    }
    
    /// <summary>
    /// Sends the upgrade through the given client method, either coins or gems, and on success
    /// updates the deck power and logs purchase events. Currency variations are logged as negative
    /// amounts, and only for a currency with a price above zero.
    /// </summary>
    private void RequestUpgradeCard(string itemId, Action<string, Action> requestUpgrade, int coinsPrice, int gemsPrice)
    {
        requestUpgrade(itemId,
            () => {
                View.UpdateDeckPower(_inventoryCache.Deck.GetDeckPower());

                _analytics.BuyUpgrade(itemId, coinsPrice, gemsPrice, "Inventory");
                _analytics.UpgradeCard(itemId, coinsPrice, gemsPrice);

                if (coinsPrice > 0)
                {
                    _analytics.CoinsVariation(-coinsPrice, "UpgradeCard");
                }

                if (gemsPrice > 0)
                {
                    _analytics.GemsVariation(-gemsPrice, "UpgradeCard");
                }

            }
        );
    }

    protected void PresentUpgradeView(PlayerItemInfo playerItem, ItemConfig itemConfig)
    {
        // Both the delta and the current attributes are read at the item's level before the
        // upgrade, because this view is presented before the server request completes.
        PhysicsItemInfo deltaAttributes = itemConfig.GetAttributeDelta(playerItem.Level);
        PhysicsItemInfo currentAttributes = itemConfig.GetPhysics(playerItem.Level);
        IList<UpgradeAttributeData> attributes;
        if (itemConfig.MetagameInfo.Type == ItemType.CHARACTER)
        {
            attributes = new ItemAttributeParser().ParseCharacterUpgrade(currentAttributes, deltaAttributes);
        }
        else
        {
            attributes = new ItemAttributeParser().ParseUpgrade(currentAttributes, deltaAttributes);
        }
        
        UpgradeItemViewController vc = _vcFactory.CreateUpgradeItemViewController();
        Sprite itemIcon = _itemAssetsFactory.GetItemSprite(itemConfig.Id);
        vc.Setup(LocalizationManager.Instance.GetLocalizedString(itemConfig.MetagameInfo.DisplayNameKey),
                 itemIcon,
                 itemConfig.MetagameInfo.Rarity,
                 playerItem.DisplayLevel, 
                 itemConfig.MetagameInfo.GetCopiesForNextLevel(playerItem.Level),
                 LocalizationManager.Instance.GetLocalizedString(itemConfig.MetagameInfo.Type.GetString()), 
                 attributes);
        // The result view only has a dismiss action, which also destroys it.
        vc.SetDismissCallback(CreateDissmissCalback(vc));
        TabBarViewController.ViewController().PresentViewController(vc);
    }

    /// <summary>
    /// Builds a new dictionary with a sorted copy of each type's list, leaving the input lists
    /// unchanged.
    /// </summary>
    IDictionary<ItemType, IList<ItemConfig>> OrderItemsByHasCard(IDictionary<ItemType, IList<ItemConfig>> itemsByType)
    {
        IDictionary<ItemType, IList<ItemConfig>> result = new Dictionary<ItemType, IList<ItemConfig>>(itemsByType.Count);
        foreach (var item in itemsByType)
        {
            result[item.Key] = OrderListByHasCard(item.Value);
        }
        return result;
    }

    IList<ItemConfig> OrderListByHasCard(IList<ItemConfig> items)
    {
        return items.OrderBy(item => {
            TourInfoHolder tourInfo = _tourConfig.GetTourById(item.MetagameInfo.UnlockTourId);
            // The sort key is the unlock tour number minus 100 for owned cards, or the tour number
            // alone for unowned ones, sorted ascending. For example, an owned card from tour 3
            // gets -97 and an unowned card from tour 1 gets 1, so the owned card comes first.
            // Within each group, earlier tours come first.
            return -((_inventoryCache.Inventory.ContainsKey(item.Id) ? 100 : 0) - tourInfo.TourNumber);
        }).ToList();
    }

    /// <summary>
    /// The returned action always dismisses and then destroys the given controller.
    /// </summary>
    protected System.Action CreateDissmissCalback(UI.ViewController vc)
    {
        return () => { vc.DismissViewController(); vc.Destroy(); };
    }

    protected System.Action CreateEquipCallback(UI.ViewController vc, string itemId)
    {
        // Closes the screen before equipping into the active deck with an empty success action.
        // The deck power update and analytics come from RequestEquipItem.
        return () => { vc.DismissViewController(); vc.Destroy(); RequestEquipItem(itemId, _inventoryCache.ActiveDeckId, () => { }); };
    }

    #region IMainMenuTabBarItem implementation

    Sprite IMainMenuTabBarItem.GetIcon()
    {
        return View.GetIcon();
    }
    #endregion

    #region ITabBarItem implementation
    string ITabBarItem.GetName()
    {
        // The tab's label is the localized team label, not an items label.
        return LocalizationManager.Instance.GetLocalizedString("tab_team_label");
    }
    #endregion

    int UpgradesAvailable()
    {
       // Upgrade and new-card counts are taken from the inventory cache as it stands and drive the
       // badge in SetupTabBadge.
       return _inventoryCache.GetUpgradesAvailable();
    }

    int NewCardsCount()
    {
        return _inventoryCache.GetNewCardsCount();
    }
}
