/*
 * Lists every item that has a strings asset and whose config places it in the consumable category,
 * making one buy cell for each. Unlike the other shop tabs, it reads no shop cache. Each entry
 * gets an empty packId and -1 for both quantity and price, which makes ShopConsumableViewCell show
 * its plain Buy layout. Present is empty, so the owner must call SetupCells, and clicks reach the
 * callback from SetConsumablesCallback.
 */
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ShopConsumableViewController : ViewControllerImplementation<ShopConsumablesView>
{
    ShopViewController.OnConsumableClicked _onItemClicked;
    ItemAssetsCollection _itemAssets;
    ItemAssetsFactory _itemAssetsFactory;
    ItemConfigCollection _itemConfig;

    public ShopConsumableViewController(ShopConsumablesView viewPrefab, ItemAssetsCollection itemAssets, ItemAssetsFactory itemAssetsFactory, ItemConfigCollection itemConfig) : base(viewPrefab)
    {
        _itemAssets = itemAssets;
        _itemAssetsFactory = itemAssetsFactory;
        _itemConfig = itemConfig;
    }
    
    public void SetupCells()
    {
        cwb.Setup(GetCellsInfo());
        foreach(GameObject cell in cwb.GetCellList())
        {
            cell.GetComponent<ShopConsumableViewCell>().SetupCallback(CellUsed);
        }
        cwb.SetParent();
    }
    
    public void CellUsed(ShopConsumableInfo cellInfo)
    {
        _onItemClicked.Invoke(cellInfo);
    }

    public void SetConsumablesCallback(ShopViewController.OnConsumableClicked callback)
    {
        _onItemClicked = callback;
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }
    
    public List<ShopConsumableInfo> GetCellsInfo()
    {
        List<ShopConsumableInfo> result = new List<ShopConsumableInfo>();
        
        foreach (StringsItemAsset item in _itemAssets.GetStrings())
        {
            if (_itemConfig.GetItemConfig(item.ItemId).MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM))
            {

                string coinPackName = LocalizationManager.Instance
                    .GetLocalizedString(_itemConfig.GetItemConfig(item.ItemId).MetagameInfo.DisplayNameKey);
                // Arguments follow the constructor order packId then cellId, so the item id
                // becomes cellId and packId stays empty.
                result.Add(new ShopConsumableInfo( "", item.ItemId, coinPackName,
                    _itemAssetsFactory.GetItemSprite(item.ItemId), -1, -1));
            }
        }

        return result;
    }
}
