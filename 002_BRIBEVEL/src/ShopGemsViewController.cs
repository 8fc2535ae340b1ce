/*
 * Builds the gem shop list from the player's shop cache. GetCellsInfo merges each cached pack with
 * its factory image, localized title and store price, and the view creates cells from that list.
 * The constructor runs FirstSetupCells, which wires each cell's click to CellUsed. CellUsed
 * forwards the info and the matching cell to the callback set by SetGemsCallback.
 * ReloadCellsWithoutInstantiate refreshes the existing cells with new info.
 */
using System.Collections.Generic;
using System.Linq;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopGemsViewController : ViewControllerImplementation<ShopGemsView>
{
    private ShopViewController.OnGemsPackClicked _onItemClicked;

    private IMetagamePlayerShopCacheReadonly _playerShopCache;
    private ShopGemsFactory _gemsFactory;

    public ShopGemsViewController(ShopGemsView viewPrefab, IMetagamePlayerShopCacheReadonly shopCache, ShopGemsFactory gemsFactory) : base(viewPrefab)
    {
        _playerShopCache = shopCache;
        _gemsFactory = gemsFactory;
        // Cells are created during construction; the click callback is attached later through
        // SetGemsCallback.
        FirstSetupCells();
    }

    public void SetGemsCallback(ShopViewController.OnGemsPackClicked callback)
    {
        _onItemClicked = callback;
    }

    public void FirstSetupCells()
    {
        View.InstantiateCells(GetCellsInfo());
        foreach (GameObject cell in View.GetCellList())
        {
            // Binds every instance to CellUsed; ReloadCellsWithoutInstantiate keeps these bindings
            // because it reuses the same cells.
            cell.GetComponent<ShopGemsViewCell>().SetupCallback(CellUsed);
        }
        View.SetParent();
    }

    public void ReloadCellsWithoutInstantiate()
    {
        View.ReloadCellsWithoutInstantiate(GetCellsInfo());
    }

    public List<ShopGemsInfo> GetCellsInfo()
    {
        List<ShopGemsInfo> cellsInfos = new List<ShopGemsInfo>();
        foreach (ShopPurchasePackData data in _playerShopCache.ShopGems.Values)
        {
            MetagameShopGems gemPack = _gemsFactory.GetCell(data.Id);
            string title = LocalizationManager.Instance.GetLocalizedString(data.NameKey);
            int reward = data.GemsReward;
            Sprite image = gemPack.cellImage;
            string price = _playerShopCache.GetIAPPrice(data.SKU);
            // The flags are fixed here: every pack is big, not promotional and not marked enough.
            cellsInfos.Add(new ShopGemsInfo(data.Id, title, reward, image, price, true, false, false));
        }

        // Sorted ascending by reward, so packs rewarding 500, 100 and 1200 appear as 100, 500,
        // 1200. OrderBy is stable, so equal rewards keep the cache order.
        return cellsInfos.OrderBy(o=> o.cellReward).ToList();
    }

    public void CellUsed(ShopGemsInfo cellInfo)
    {
        // Looks the cell up by id, so the receiver gets the tile registered for that pack;
        // _onItemClicked must be set before any click.
        _onItemClicked(cellInfo, View.GetCellWithPackId(cellInfo.cellId));    
    }


    public override void Present()
    {

    }
    
    public override void Dismiss()
    {

    }
}
