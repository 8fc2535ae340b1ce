/*
 * Controller for ConsumableInfoView that forwards setup calls to cwb and turns the view's close
 * and equip buttons into the callbacks given to SetCallbacks. SetupConsumable also connects every
 * shop cell to the caller's CellUsed handler, after cwb.Setup has passed the shop offers to the
 * view.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class ConsumableInfoViewController : ViewControllerImplementation<ConsumableInfoView>
{
    Action _onCloseCallback;
    Action _onEquipCallback;

    protected ViewControllerFactory _viewControllerFactory;

    public ConsumableInfoViewController(ConsumableInfoView viewPrefab, ViewControllerFactory viewControllerFactory) : base(viewPrefab)
    {
        _viewControllerFactory = viewControllerFactory;
    }

    public void SetCallbacks(Action onCloseCallback, Action onEquipCallback)
    {
        _onCloseCallback = onCloseCallback;
        _onEquipCallback = onEquipCallback;
    }

    public override void Present()
    {
        
    }

    public override void Dismiss()
    {
        
    }

    public void SetupAttributes(IList<ItemAttributeData> attributeDatas)
    {
        cwb.SetupAttributes(attributeDatas);
    }

    public void SetupConsumable(string name, int ownedCopies, Sprite itemSprite, List<ShopConsumableInfo> shopConsumableInfos, PlayerItemInfo info, ShopConsumableViewCell.CellAction CellUsed, bool isConsumable)
    {
        cwb.Setup(name, ownedCopies, shopConsumableInfos, itemSprite, OnCloseButton, OnEquipButton, info, isConsumable);
        // Cells are fetched only after Setup has handed the offers to the shop view; each cell's
        // object must carry a ShopConsumableViewCell.
        List<GameObject> cellList = cwb.GetCellList();
        foreach (var item in cellList)
        {
            item.GetComponent<ShopConsumableViewCell>().SetupCallback(CellUsed);
        }
    }

    public void UpdateInformation(int ownedCopies, Sprite itemSprite, PlayerItemInfo info, bool isConsumable)
    {
        cwb.UpdateInformation(ownedCopies, itemSprite, info, isConsumable);
    }

    public void SetupAbsolutePercentageContributions(IList<ItemAttributeData> dataList)
    {
        cwb.SetupAbsolutePercentageContributions(dataList);
    }

    public void SetupStore(bool inStore)
    {
        cwb.SetupStore(inStore);
    }

    /// <summary>
    /// Handed to the view as its close handler; the delegate from SetCallbacks is invoked directly,
    /// so SetCallbacks must run first.
    /// </summary>
    public void OnCloseButton()
    {
        _onCloseCallback();
    }

    public void OnEquipButton()
    {
        _onEquipCallback();
    }
}
