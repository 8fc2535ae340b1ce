/*
 * Controller that sits between the game logic and a CompareItemInfoView. Every public setup method
 * forwards its arguments to cwb, whose calls match the view's public methods, sometimes with the
 * parameters reordered. Setup hands the view the four private handlers, and those handlers invoke
 * the delegates stored by SetCallbacks. An equip, close or upgrade tap therefore travels from the
 * view to a handler here and then to the caller's callback. Both SetCallbacks and Setup must run
 * before the user can press anything, or the invoked delegate is null.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class CompareItemViewController : ViewControllerImplementation<CompareItemInfoView>
{
    Action _onCloseCallback;
    Action _onEquipCallback;
    Action _onUpgradeComparingCallback;
    Action _onUpgradeEquippedCallback;

    protected ViewControllerFactory _viewControllerFactory;

    public CompareItemViewController(CompareItemInfoView viewPrefab, ViewControllerFactory viewControllerFactory) : base(viewPrefab)
    {
        _viewControllerFactory = viewControllerFactory;
    }

    public void SetCallbacks(Action onCloseCallback, Action onEquipCallback, Action onUpgradeComparingCallback, Action onUpgradeEquippedCallback)
    {
        _onCloseCallback = onCloseCallback;
        _onEquipCallback = onEquipCallback;
        _onUpgradeComparingCallback = onUpgradeComparingCallback;
        _onUpgradeEquippedCallback = onUpgradeEquippedCallback;
    }

    /// <summary>
    /// Both lifecycle overrides have empty bodies, so presenting or dismissing does no extra work
    /// in this controller.
    /// </summary>
    public override void Dismiss()
    {
        
    }

    public override void Present()
    {
        
    }

    /// <summary>
    /// Call after SetupComparingCard, because the view clears the comparing card's upgrade info
    /// while setting that card up.
    /// </summary>
    public void SetComparingCardUpgrade(bool comparingCanUpgrade, int goldCost)
    {
        cwb.SetupUpgradableComparingCardView(comparingCanUpgrade, goldCost);
    }

    public void SetEquippedCardUpgrade(bool equippedCanUpgrade, int goldCost)
    {
        cwb.SetupUpgradableEquippedCardView(equippedCanUpgrade, goldCost);
    }

    public void DisableComparingCardUpgrade()
    {
        cwb.DisableComparingCardUpgrade();
    }

    public void DisableEquippedCardUpgrade()
    {
        cwb.DisableEquippedCardUpgrade();
    }

    /// <summary>
    /// Reorders the arguments to the view's order: the equip flag first, and the sprite after the
    /// three counts.
    /// </summary>
    public void SetupComparingCard(Sprite comparingItemSprite, ItemRarity rarity, string name, int copiesOwned, int copiesForUpgrade, int level, int totalPower, bool canEquipComparingItem)
    {
        cwb.SetupComparingCardView(canEquipComparingItem, copiesOwned, copiesForUpgrade, level, comparingItemSprite, rarity, name, totalPower);
    }

    public void SetupEquippedCard(Sprite equippedItemSprite, ItemRarity rarity, string name, int copiesOwned, int copiesForUpgrade, int level, int totalPower)
    {
        cwb.SetupEquippedCardView(copiesOwned, copiesForUpgrade, level, equippedItemSprite, rarity, name, totalPower);
    }

    public void SetupComparingUpgradeAttributes(IList<UpgradeDeltaAttributeData> attributes)
    {
        cwb.SetupComparingUpgradeAttributes(attributes);
    }

    public void SetupEquippedUpgradeAttributes(IList<UpgradeDeltaAttributeData> attributes)
    {
        cwb.SetupEquippedUpgradeAttributes(attributes);
    }

    public void Setup()
    {
        // Passes method groups rather than the stored delegates, and those read the fields only
        // when invoked. SetCallbacks may therefore run before or after this, as long as both come
        // before a tap.
        cwb.Setup(OnClose, OnEquipComparingItem, OnUpgradeComparingItem, OnUpgradeEquippedItem);
    }

    /// <summary>
    /// Builds the comparison rows; must precede SetupComparingUpgradeAttributes and
    /// SetupEquippedUpgradeAttributes, which index into those rows.
    /// </summary>
    public void SetupAttributes(IList<ItemAttributeData> comparingItemAttributes, IList<ItemAttributeData> equippedItemAttributes)
    {
        cwb.SetupAttributes(comparingItemAttributes, equippedItemAttributes);
    }

    void OnClose()
    {
        _onCloseCallback();
    }

    void OnEquipComparingItem()
    {
        _onEquipCallback();
    }

    void OnUpgradeComparingItem()
    {
        _onUpgradeComparingCallback();
    }

    void OnUpgradeEquippedItem()
    {
        _onUpgradeEquippedCallback();
    }
}
