/*
 * Thin controller for the item card popup. It passes setup data to the view and keeps four outside
 * callbacks, which reach the view through private relay methods. Those relays read the fields at
 * press time, so SetCallbacks may come before or after Setup, but it must come before any button
 * is pressed. Present and Dismiss do nothing.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class ItemCardInfoViewController : ViewControllerImplementation<ItemCardInfoView>
{
    private Action _onCloseCallback;
    private Action _onEquipCallback;
    private Action _onUpgradeCallback;
    private Action _onBuyCallback;
    
    protected ViewControllerFactory _viewControllerFactory;
    
    public ItemCardInfoViewController(ItemCardInfoView viewPrefab, ViewControllerFactory viewControllerFactory) : base(viewPrefab)
    {
        _viewControllerFactory = viewControllerFactory;
    }

    public override void Dismiss()
    {
        
    }

    public override void Present()
    {
        
    }

    public void SetCallbacks(Action onCloseCallback, Action onEquipCallback, Action onUpgradeCallback, Action onBuyCallback)
    {
        _onCloseCallback = onCloseCallback;
        _onEquipCallback = onEquipCallback;
        _onUpgradeCallback = onUpgradeCallback;
        _onBuyCallback = onBuyCallback;
    }

    public void Setup(Sprite itemSprite, ItemRarity rarity, string name, int copiesOwned, int copiesForUpgrade, int level)
    {
        // Passes its own relay methods instead of the stored actions, which may still be null at
        // this point.
        cwb.Setup(OnClose, OnEquip, OnUpgrade, copiesOwned, copiesForUpgrade, level, name, itemSprite, rarity);
    }

    public void SetupBuy(bool purchaseLimitReached, int gemsCost, bool hasCard)
    {
        // At the purchase limit only the buy button is hidden, and gemsCost and hasCard are
        // ignored.
        if (purchaseLimitReached)
        {
            cwb.HideBuyInfo();
        }
        else
        {
            // The view calls the relay, so a later SetCallbacks still changes which buy action
            // runs.
            cwb.ShowBuyInfo(gemsCost, hasCard, OnBuyCallback);
        }
    }

    public void SetupUpgrade(bool canUpgrade, int goldCost)
    {
        cwb.ShowUpgradeInfo(canUpgrade, goldCost);
    }

    public void SetupEquipButton(bool showEquipButton)
    {
        cwb.ShowEquipButton(showEquipButton);
    }

    public void DisableUpgrade()
    {
        cwb.DisableUpgrade();
    }
    
    public Vector3 GetUpgradeButtonPosition()
    {
        return cwb.GetUpgradeButtonPosition();
    }

    public void SetupAttributeDeltas(IList<UpgradeDeltaAttributeData> attributeDatas)
    {
        cwb.SetupAttributeDeltas(attributeDatas);
    }

    public void SetupAbsolutePercentageContributions(IList<ItemAttributeData> dataList)
    {
        cwb.SetupAbsolutePercentageContributions(dataList);
    }

    public void SetupAttributes(IList<ItemAttributeData> attributeDatas)
    {
        cwb.SetupAttributes(attributeDatas);
    }

    private void OnClose()
    {
        _onCloseCallback();
    }

    private void OnEquip()
    {
        _onEquipCallback();
    }

    private void OnUpgrade()
    {
        _onUpgradeCallback();
    }

    private void OnBuyCallback()
    {
        _onBuyCallback();
    }
}
