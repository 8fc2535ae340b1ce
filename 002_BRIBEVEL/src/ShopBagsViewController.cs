/*
 * Builds the shop's bag offers from the player's shop cache and wires each resulting cell back to
 * this controller. Present runs SetupCells, which calls GetCellsInfo, passes the sorted list to
 * cwb.Setup, registers CellUsed on each cell's ShopBagsViewCell and then lets cwb parent the
 * cells. A click travels from the cell to CellUsed and on to the OnBagClicked callback given
 * through SetBagsCallback. That callback also receives the cell that cwb finds for the bag's id.
 * SetBagsCallback must run before the first click.
 */
using System.Linq;
using System.Collections.Generic;
using DesperateDevs.Utils;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ShopBagsViewController : ViewControllerImplementation<ShopBagsView>
{
    ShopViewController.OnBagClicked _onItemClick;
    ShopBagsFactory _shopBagsFactory;
    MetagameTourConfig _tourConfig;
    IMetagamePlayerShopCacheReadonly _playerShopCache;
    IMetagamePlayerCacheReadonly _playerCache;
    MetagameBagsConfig _bagsConfig;
    
    public ShopBagsViewController(ShopBagsView viewPrefab, ShopBagsFactory shopBagsFactory, IMetagamePlayerShopCacheReadonly playerShopCache,
        MetagameTourConfig tourConfig, IMetagamePlayerCacheReadonly playerCache, MetagameBagsConfig bagsConfig) : base(viewPrefab)
    {
        _shopBagsFactory = shopBagsFactory;
        _playerShopCache = playerShopCache;
        _tourConfig = tourConfig;
        _playerCache = playerCache;
        _bagsConfig = bagsConfig;
    }
    
    public void SetBagsCallback(ShopViewController.OnBagClicked callback)
    {
        _onItemClick = callback;
    }

    public void SetupCells()
    {
        cwb.Setup(GetCellsInfo());
        // GetCellList is read after Setup, so it holds the cells just built for this list.
        foreach(GameObject cell in cwb.GetCellList())
        {
            cell.GetComponent<ShopBagsViewCell>().SetupCallback(CellUsed);
        }
        cwb.SetParent();
    }

    public void SetParent(Transform grid)
    {
        cwb.transform.SetParent(grid, false);
    }
    
    public void CellUsed(ShopBagsInfo cellInfo)
    {
        _onItemClick.Invoke(cellInfo, cwb.GetCellWithPackId(cellInfo.cellId));
    }
    
    public override void Present()
    {
        SetupCells();
    }

    public override void Dismiss()
    {
    }
    
    public List<ShopBagsInfo> GetCellsInfo()
    {
        List<ShopBagsInfo> result = new List<ShopBagsInfo>();

        foreach (ShopPurchasePackData item in _playerShopCache.ShopBags.Values)
        {
            MetagameShopBags shopBag = _shopBagsFactory.GetCell(item.Id);
            // The tour is chosen from the player's trophies per tour and coins. Its TourId selects
            // the loot count below, and its TourNumber fills both the description and the tour
            // name.
            TourInfoHolder tour = _tourConfig.GetHighestAffordableUnlockedTour(_playerCache.TrophiesPerTour, _playerCache.Coins);
            MetagameBagConfig matchBagConfig = _bagsConfig.GetMatchBagConfigWithType(item.ChestRewardType);
            
            string bagName = LocalizationManager.Instance.GetLocalizedString("bag_shop_cell_title",
                LocalizationManager.Instance.GetLocalizedString(shopBag.cellName));
            string bagDescription = LocalizationManager.Instance.GetLocalizedString("tour_label", tour.TourNumber);
            
            // tourName reuses the tour_label text, lowercased and then passed through
            // UppercaseFirst.
            string tourName = LocalizationManager.Instance.GetLocalizedString("tour_label", _tourConfig.GetTourById(tour.TourId).TourNumber).ToLower().UppercaseFirst();
            Sprite bagSprite = shopBag.cellImage;
            int gemPrice = item.GemsPrice;
            int lootTotal = matchBagConfig.PrizePerTour[tour.TourId].NumberOfRandomItems;

            float rareProb = matchBagConfig.RarityToProbability["rare"];
            float epicProb = matchBagConfig.RarityToProbability["epic"];
            // The cast truncates toward zero: with rareProb 0.25 and lootTotal 10, 2.5 becomes 2
            // rare items, and epic works the same way.
            int rare = (int)(rareProb * lootTotal);
            int epic = (int)(epicProb * lootTotal);
            
            result.Add(new ShopBagsInfo(shopBag.cellId, bagName, bagDescription, bagSprite, gemPrice, tourName, lootTotal, rare, epic));

        }

        // Sorted ascending by gem price, so the cheapest bag comes first.
        return result.OrderBy(o => o.cellPrice).ToList();
    }
}
