/*
 * Adds tutorial guidance to the items menu. While the metagame upgrade tutorial is at its
 * ITEM_WITH_HELP_TOOLTIP step, it points the hub's overlay first at the character item and, after
 * that item is clicked, at a spot below it. The _infoButtonShowing flag picks between those two
 * highlights; item clicks, card callbacks and consumable presentation set or clear it and then
 * re-run SetupTutorialStep. Card presentation is overridden so each card's callbacks refresh the
 * tutorial step. Upgrading the character during that step takes a tutorial path that records
 * analytics, finishes the step and asks the hub to re-check it. Present must run before any
 * highlight, because it sets _hub.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BRIBEVEL.Modules;

public class TutorialItemsMenuViewController : ItemsMenuViewController, IMetagameTutorialViewController
{
    ViewControllerFactory _vcFactory;
    ItemAssetsFactory _itemAssetsFactory;
    GameplayTutorialClient _gameplayTutorial;
    TutorialMainHubViewController _hub;
    IMetagamePlayerShopCacheReadonly _playerShopCache;
    ITennisAnalytics _analytics;
    IMetagamePlayerCacheReadonly _playerCache;
    IPlayerInventoryCacheReadonly _inventoryCache;

    /// <summary>
    /// True only after a CHARACTER click made while it was false. It is cleared by any other click,
    /// by a second character click, by Present and by PresentEquipConsumableViewController.
    /// </summary>
    bool _infoButtonShowing;

    public TutorialItemsMenuViewController(ItemsMenuView viewPrefab, MetagamePlayerClient client, 
      GameplayTutorialClient gameplayTutorial, 
      ViewControllerFactory vcFactory, ItemAssetsFactory itemAssetsFactory, 
      MetagameConfigCollection metagameConfig, 
      IPlayerInventoryCacheReadonly inventoryCache,
      MetagamePlayerCache playerCache,IMetagamePlayerShopCacheReadonly playerShopCache,ITennisAnalytics analytics) 
      : base(viewPrefab, client, vcFactory, itemAssetsFactory, metagameConfig, inventoryCache, playerCache, playerShopCache, analytics)
    {
        _gameplayTutorial = gameplayTutorial;
        _playerCache = playerCache;
        _playerShopCache = playerShopCache;
        _analytics = analytics;
        _vcFactory = vcFactory;
        _itemAssetsFactory = itemAssetsFactory;
        _inventoryCache = inventoryCache;
        // Registered once in the constructor, so every item click passes through ItemClicked and
        // updates the tutorial flag.
        cwb.SetItemClickedCallback(ItemClicked);
    }

    public override void Present()
    {
        // The cast throws InvalidCastException if the tab bar's controller is not a
        // TutorialMainHubViewController. The flag is reset so each presentation starts again from
        // the character highlight.
        _hub = (TutorialMainHubViewController) TabBarViewController.ViewController();
        _infoButtonShowing = false;
        base.Present();
    }

    public void SetupTutorialStep()
    {
        // At any other tutorial or step nothing is done, and whatever the overlay currently shows
        // is left in place.
        if (_gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) == (int)MetagameUpgradeTutorialSteps.ITEM_WITH_HELP_TOOLTIP)
        {
            if (_infoButtonShowing)
            {
                HighlightInfoButton();
            }
            else
            {
                HighlightCharacter();
            }
        }
    }

    void HighlightCharacter()
    {
        // Both highlights target the character item's transform. Here the highlight is offset
        // (75,0), the hand (100,-40), and the scale is stretched to 1 by 1.3.
        _hub.HighlightTargetWithOverlay(cwb.GetItemTransform(ItemType.CHARACTER),
           new Vector3(75, 0), new Vector3(100, -40), new Vector2(1, 1.3f));
    }

    void ItemClicked(string itemId, ItemType type)
    {
        // Clicks toggle between the two highlights: first character click → flag true and the
        // lower spot is highlighted; second character click → else branch, flag false, and the
        // character is highlighted again.
        if (type == ItemType.CHARACTER && !_infoButtonShowing)
        {
            _infoButtonShowing = true;
            // The flag is set even when the tutorial is at another step; only the highlight
            // depends on the step.
            if (_gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) == (int)MetagameUpgradeTutorialSteps.ITEM_WITH_HELP_TOOLTIP)
            {
                HighlightInfoButton();
            }
        }
        else
        {
            _infoButtonShowing = false;
            SetupTutorialStep();
        }
    }

    void HighlightInfoButton()
    {
        // Same target as HighlightCharacter, shifted down (-150 for the highlight, -175 for the
        // hand) and scaled to 0.9 by 0.8.
        _hub.HighlightTargetWithOverlay(cwb.GetItemTransform(ItemType.CHARACTER),
                         new Vector3(75, -150), new Vector3(130, -175), new Vector2(0.9f, 0.8f));

    }

    void SetupItemCardInfoViewController(ItemCardInfoViewController vc, bool canUpgradeItem, bool itemHasUpgrade,
                                        ItemConfig clickedItemConfig, PlayerItemInfo clickedPlayerItem)
    {
        Sprite itemSprite = _itemAssetsFactory.GetItemSprite(clickedItemConfig.Id);
        vc.Setup(itemSprite, clickedItemConfig.MetagameInfo.Rarity, LocalizationManager.Instance.GetLocalizedString(clickedItemConfig.MetagameInfo.DisplayNameKey),
                 clickedPlayerItem.CopiesOwned, clickedItemConfig.MetagameInfo.GetCopiesForNextLevel(clickedPlayerItem.Level), clickedPlayerItem.DisplayLevel);

        // Attributes come from the physics combined with this item at the player's level.
        vc.SetupAttributes(new ItemAttributeParser().Parse(GetPhysicsWithItem(clickedItemConfig, clickedPlayerItem)));
        if (itemHasUpgrade)
        {
            IList<UpgradeDeltaAttributeData> upgradeData;
            // Characters use their own delta parser; every other item type shares
            // ParseUpgradeDelta.
            if (clickedItemConfig.MetagameInfo.Type == ItemType.CHARACTER)
            {
                upgradeData = new ItemAttributeParser().ParseCharacterUpgradeDelta(clickedItemConfig.GetAttributeDelta(clickedPlayerItem.Level));
            }
            else
            {
                upgradeData = new ItemAttributeParser().ParseUpgradeDelta(clickedItemConfig.GetAttributeDelta(clickedPlayerItem.Level));
            }

            // The gold cost is taken from the upgrade info for the player's current level.
            vc.SetupUpgrade(canUpgradeItem, clickedItemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(clickedPlayerItem.Level).GoldCost);
            vc.SetupAttributeDeltas(upgradeData);
        }
        else
        {
            vc.DisableUpgrade();
        }

        // Dismiss and equip refresh the step before running the callbacks built by
        // CreateDissmissCalback and CreateEquipCallback. Upgrade refreshes after
        // AttemptToUpgradeItem, so it sees any step the upgrade has just finished. The fourth
        // callback does nothing.
        vc.SetCallbacks(() =>
        {
            SetupTutorialStep();
            CreateDissmissCalback(vc).Invoke();
        },
        () =>
        {
            SetupTutorialStep();
            CreateEquipCallback(vc, clickedItemConfig.Id).Invoke();
        },
        () =>
        {
            AttemptToUpgradeItem(vc, clickedPlayerItem, clickedItemConfig);
            SetupTutorialStep();
        }, () => { });

        TabBarViewController.ViewController().PresentViewController(vc);

        // This runs whenever the item is an upgradable character, whatever the tutorial step.
        // ForceUpdateCanvases makes layout current so the upgrade button position is read after
        // the card is presented.
        if (clickedItemConfig.MetagameInfo.Type == ItemType.CHARACTER && itemHasUpgrade)
        {
            Canvas.ForceUpdateCanvases();
            TutorialOverlayViewController overlayViewController = _vcFactory.CreateTutorialOverlayViewController();
            vc.PresentViewController(overlayViewController);
            Vector3 targetButtonPosition = vc.GetUpgradeButtonPosition() + new Vector3(50, -30);
            // The card's overlay hand starts where the hub overlay's hand is. Both overlays then
            // mark the button position plus (50,-30).
            overlayViewController.SetHandPosition(_hub.GetHandPosition());
            _hub.HighlightPosition(targetButtonPosition);
            overlayViewController.HighlightPosition(targetButtonPosition, targetButtonPosition, 0f, new Vector2(1f, 1f));
        }
    }

    protected override ItemCardInfoViewController PresentCardInfoViewController(bool canUpgradeItem, bool itemHasUpgrade,
                                                     ItemConfig clickedItemConfig, PlayerItemInfo clickedPlayerItem)
    {
        ItemCardInfoViewController itemCardViewController = null;

        // Character cards get the shared setup first, then fixed stats parsed from the item
        // physics and the constant physics.
        if (clickedItemConfig.MetagameInfo.Type == ItemType.CHARACTER)
        {
            CharacterCardViewController characterCardVc = _vcFactory.CreateCharacterCardViewController();
            SetupItemCardInfoViewController(characterCardVc, canUpgradeItem, itemHasUpgrade, clickedItemConfig, clickedPlayerItem);
            var fixedAttributes = new CharacterFixedAttributeDataParser().Parse(GetPhysicsWithItem(clickedItemConfig, clickedPlayerItem), clickedItemConfig.GetConstantPhysics());
            characterCardVc.SetupFixedUpgradableStats(fixedAttributes);
            itemCardViewController = characterCardVc;
        }
        else
        {
            itemCardViewController = _vcFactory.CreateItemCardViewController();
            SetupItemCardInfoViewController(itemCardViewController, canUpgradeItem, itemHasUpgrade, clickedItemConfig, clickedPlayerItem);
        }

        return itemCardViewController;
    }



   void AttemptToUpgradeItem(UI.ViewController currentVc, PlayerItemInfo playerItem, ItemConfig itemConfig) 
    {
        // All four conditions must hold; otherwise the base upgrade flow runs unchanged.
        if (HasEnoughGoldToUpgrade(itemConfig, playerItem) && itemConfig.MetagameInfo.Type == ItemType.CHARACTER &&
            _gameplayTutorial.GetCurrentTutorial() == Tutorials.METAGAME_UPGRADE_TUTORIAL &&
            _gameplayTutorial.GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) == (int)MetagameUpgradeTutorialSteps.ITEM_WITH_HELP_TOOLTIP)
        {
            // The card is dismissed and destroyed before the upgrade view is presented.
            currentVc.DismissViewController();
            currentVc.Destroy();
            PresentUpgradeView(playerItem, itemConfig);
            int cost = itemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(playerItem.Level).GoldCost;
            // The gap is cost minus coins, converted to gems for analytics; for example, cost 500
            // with 300 coins gives 200 coins to convert.
            int coinDifference = cost - _playerCache.Coins;
            int gemDifference = MetagameUtil.CoinsToGems(_playerShopCache, coinDifference);

            _analytics.TutorialUpgradeCharacter(itemConfig.Id, cost, gemDifference);

            // The cost is looked up again at the same level, so it equals cost.
            _gameplayTutorial.FinishTutorialUpgradeHopeStep(null,itemConfig.Id,itemConfig.MetagameInfo.GetMetagameItemUpgradeInfo(playerItem.Level).GoldCost);
            // Deck power is refreshed, then the hub decides what to highlight next.
            cwb.UpdateDeckPower(_inventoryCache.Deck.GetDeckPower());
            _hub.CheckTutorialStep();
           
        }
        else
        {
           base.AttemptToUpgradeItem(currentVc, playerItem, itemConfig);
        }
    }

    public override void PresentEquipConsumableViewController(PlayerItemInfo info)
    {
        // The flag is cleared first so SetupTutorialStep goes back to highlighting the character
        // before the base presentation runs.
        _infoButtonShowing = false;
        SetupTutorialStep();
        base.PresentEquipConsumableViewController(info);
    }
}
