/*
 * Turns the coin packs in the player's shop cache into cells. Each ShopPurchasePackData supplies
 * the name key, gold reward and gem price, while ShopCoinsFactory supplies the cell id and image.
 * Present does nothing here, so cells appear only when a caller runs SetupCells. A click passes
 * the pack data, plus its cell found by id in cwb, to the OnCoinsPackClicked callback from
 * SetCoinsCallback.
 */
using System.Linq;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ShopCoinsViewController : ViewControllerImplementation<ShopCoinsView>
{
    ShopViewController.OnCoinsPackClicked _onItemClicked;
    ShopCoinsFactory _coinsFactory;
    IMetagamePlayerShopCacheReadonly _playerShopCache;

    public ShopCoinsViewController(ShopCoinsView viewPrefab, ShopCoinsFactory coinsFactory, IMetagamePlayerShopCacheReadonly playerShopCache) : base(viewPrefab)
    {
        _coinsFactory = coinsFactory;
        _playerShopCache = playerShopCache;
    }

    public void SetupCells()
    {
        cwb.Setup(GetCellsInfo());
        foreach(GameObject cell in cwb.GetCellList())
        {
            cell.GetComponent<ShopCoinsViewCell>().SetupCallback(CellUsed);
        }
        cwb.SetParent();
    }
    
    public void CellUsed(ShopCoinsInfo cellInfo)
    {
        // The id used is the factory's cellId, the same field ShopCoinsView keys its cells by.
        _onItemClicked.Invoke(cellInfo, cwb.GetCellWithPackId(cellInfo.cellId));
    }

    public void SetCoinsCallback(ShopViewController.OnCoinsPackClicked callback)
    {
        _onItemClicked = callback;
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }
    
    public List<ShopCoinsInfo> GetCellsInfo()
    {
        List<ShopCoinsInfo> result = new List<ShopCoinsInfo>();
        
        foreach (ShopPurchasePackData item in _playerShopCache.ShopCoins.Values)
        {
            MetagameShopCoins shopCoins = _coinsFactory.GetCell(item.Id);
            
            string coinPackName = LocalizationManager.Instance.GetLocalizedString(item.NameKey);
            int coinPackReward = item.GoldReward;
            Sprite coinPackSprite = shopCoins.cellImage;
            int gemprice = item.GemsPrice;
            result.Add(new ShopCoinsInfo(shopCoins.cellId, coinPackName, coinPackReward, coinPackSprite, gemprice));
        }

        // Sorted ascending by gem price, so the cheapest pack comes first.
        return result.OrderBy(o => o.cellPrice).ToList();
    }
}
