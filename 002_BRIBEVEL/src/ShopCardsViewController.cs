/*
 * Builds card offers from the player's store items and feeds them to cwb. Present runs SetupCells
 * once, and UpdateCells later refreshes the same cell instances in place and re-registers CellUsed
 * on each one. Every PlayerStoreItem goes through CreateCard, which finds the reward's ItemConfig,
 * localizes its name, checks ownership and compares purchase count with the limit. Clicks reach
 * the OnCardClicked callback set by SetCardsCallback.
 */
using System.Linq;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ShopCardsViewController : ViewControllerImplementation<ShopCardsView>
{
    ShopViewController.OnCardClicked _onItemClick;
    ItemAssetsFactory _itemAssetsFactory;
    ItemConfigCollection _itemConfig;
    IMetagamePlayerShopCacheReadonly _playerShopCache;
    IPlayerInventoryCacheReadonly _inventoryCache;

    public ShopCardsViewController(ShopCardsView viewPrefab, ItemAssetsFactory itemAssetsFactory, ItemConfigCollection itemConfig,
        IPlayerInventoryCacheReadonly inventoryCache, IMetagamePlayerShopCacheReadonly playerShopCache) : base(viewPrefab)
    {
        _itemAssetsFactory = itemAssetsFactory;
        _playerShopCache = playerShopCache;
        _inventoryCache = inventoryCache;
        _itemConfig = itemConfig;
    }
    
    public void SetCardsCallback(ShopViewController.OnCardClicked callback)
    {
        _onItemClick = callback;
    }

    public void SetupCells()
    {
        List<ShopCardsInfo> cells = GetCellsInfo();
        cwb.Setup(cells);
        foreach(GameObject cell in cwb.GetCellList())
        {
            cell.GetComponent<ShopCardsViewCell>().SetupCallback(CellUsed);
        }
        cwb.SetParent();
    }

    public void UpdateCells()
    {
        List<ShopCardsInfo> cells = GetCellsInfo();
        cwb.UpdateCells(cells);
        foreach(GameObject cell in cwb.GetCellList())
        {
            cell.GetComponent<ShopCardsViewCell>().SetupCallback(CellUsed);
        }
    }

    public void SetParent(Transform grid)
    {
        cwb.transform.SetParent(grid, false);
    }
    
    public void CellUsed(ShopCardsInfo cellInfo)
    {
        _onItemClick.Invoke(cellInfo);
    }
    
    public override void Present()
    {
        SetupCells();
    }

    public override void Dismiss()
    {
    }
    
    ShopCardsInfo CreateCard(PlayerStoreItem storeItem)
    {
        ItemConfig match = null;
        // This is a linear search, and the first config whose Id equals the store item's reward
        // wins.
        foreach (ItemConfig itemConfig in _itemConfig.GetAllItemsList())
        {
            if (itemConfig.Id == storeItem.reward)
            {
                match = itemConfig;
                break;
            }
        }
        if (match == null)
        {
            Logger.LogError("Item id not found: " + storeItem.reward);
            // When no config matches, an error is logged and a placeholder comes back titled
            // "UNKNOWN", with no sprite and a price of -1. The struct then turns that price into
            // -5.
            return new ShopCardsInfo(storeItem.reward, storeItem.id, "UNKNOWN", -1, false, false, ItemRarity.COMMON,null);
        }

        string packTitle = LocalizationManager.Instance.GetLocalizedString(match.MetagameInfo.DisplayNameKey);
        Sprite spriteCell = _itemAssetsFactory.GetItemSprite(storeItem.reward);
        // A card is owned when the inventory holds the reward id. The limit is reached once
        // purchaseCount is at or above purchaseLimit, as with 3 of 3.
        return new ShopCardsInfo(match.Id, storeItem.id, packTitle, storeItem.cost, _inventoryCache.Inventory.ContainsKey(storeItem.reward),(storeItem.purchaseCount >= storeItem.purchaseLimit), match.MetagameInfo.Rarity, spriteCell);
    }
    
    public List<ShopCardsInfo> GetCellsInfo()
    {
        List<ShopCardsInfo> result = new List<ShopCardsInfo>();

        foreach (PlayerStoreItem item in _playerShopCache.ShopItems)
        {
            ShopCardsInfo card = CreateCard(item);
            result.Add(card);
        }

        // Sorting is by the adjusted price, so an unowned card with base cost 100 (shown as 500)
        // sorts after an owned card costing 300.
        return result.OrderBy(o => o.cellPrice).ToList();
    }

    public ShopCardsInfo GetCellInfo(string id)
    {
        ShopCardsInfo result = new ShopCardsInfo();
        
        foreach (PlayerStoreItem item in _playerShopCache.ShopItems)
        {
            // Matching is on reward, not id, and the first match is returned. With no match the
            // default struct comes back: null strings, zero price and both flags false.
            if (id.Equals(item.reward))
            {
                return CreateCard(item);
            }
        }

        return result;
    }
}
