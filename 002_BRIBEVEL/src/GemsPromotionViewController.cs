using System;
using System.Collections.Generic;
using UI;
using static BRIBEVEL.Modules.Iap;
using UnityEngine;

//View controller that instantiates everything necessary for the gems promotion view to work as intended, such as
//adding a listener that deselects the Claim button in case an error is generated on the IAP process (which would
//leave the button in the selected state), and deselecting every cell if the IAPObserver is notified that a
//transaction is still active. 
public class GemsPromotionViewController : ViewControllerImplementation<GemsPromotionView>, IIAPObserver
{
    /// <summary>
    /// Factory signature for building this popup from the two values that vary per call; the
    /// remaining dependencies are supplied by the factory.
    /// </summary>
    public delegate GemsPromotionViewController CreateGemsPromotionViewController(int gemsNecessity, 
        string location);

    private System.Action _closePopup;
    private System.Action<ShopGemsInfo> _IAPSuccess;
    private System.Action _IAPFailure;
    private System.Action<ShopGemsInfo> _cellClicked;

    private ViewControllerFactory _viewControllerFactory;
    private IMetagamePlayerShopCacheReadonly _playerShopCache;
    private MetagameShopClient _shopClient;
    private GemsPromotionFactory _gemsPromotionFactory;
    private ShopGemsFactory _gemsFactory;

    private List<ShopPurchasePackData> _normalCells;
    private List<ShopPurchasePackData> _promotionalCells;
    
    private bool _enoughGemsFound;

    //Analytics
    private ITennisAnalytics _analytics;
    private IMetagamePlayerCacheReadonly _playerCache;
    private MetagameTourConfig _tourConfig;
    private ShopPurchasePackData _promotionalCellInfo;
    private string _location;

    public GemsPromotionViewController(ITennisAnalytics analytics, ViewControllerFactory viewControllerFactory, 
        MetagameShopClient shopClient, GemsPromotionView viewPrefab, IMetagamePlayerCacheReadonly playerCache,
        IMetagamePlayerShopCacheReadonly shopCache, MetagameTourConfig tourConfig, ShopGemsFactory gemsFactory, 
        GemsPromotionFactory gemsPromotionFactory, int gemsNecessity, string location)
        :base(viewPrefab)
    {
        _viewControllerFactory = viewControllerFactory;
        _shopClient = shopClient;
        _playerShopCache = shopCache;
        _gemsFactory = gemsFactory;
        _gemsPromotionFactory = gemsPromotionFactory;
        _normalCells = new List<ShopPurchasePackData>();
        _promotionalCells = new List<ShopPurchasePackData>();
        
        // Builds the cell data first, which also fills _normalCells and _promotionalCells. The
        // loops below and the analytics depend on those lists.
        cwb.InstantiateCells(CloseView, GetCellsInfo(gemsNecessity));
        
        // The flag is stored in PlayerPrefs, so a purchase still waiting for a response keeps the
        // cells disabled even after the app restarts.
        var _IAPTransaction = (PlayerPrefs.GetInt("waitingForIAPResponse") == 1);

        foreach (var cell in cwb.GetCellList())
        {
            cell.GetComponent<ShopGemsViewCell>().SetupCallback(CellUsed);
            cell.GetComponent<ShopGemsViewCell>().SetDisabled(_IAPTransaction);
        }

        // GetCellsInfo adds exactly one promotional cell, so this loop leaves that one cell in
        // _promotionalCellInfo. Present and CellUsed read it for analytics.
        foreach (var cell in _promotionalCells)
        {
            _promotionalCellInfo = cell;
        }

        //Analytics
        _analytics = analytics;
        _playerCache = playerCache;
        _tourConfig = tourConfig;
        _location = location;
        
        // Registration for transaction state changes happens in Present and is removed in Dismiss.
        
        cwb.SetParent();
    }

    ~GemsPromotionViewController()
    {
        _shopClient.RemoveIAPObserver(this);
    }

    public void SetupCallbacks(System.Action closePopup, System.Action<ShopGemsInfo> IAPSuccess,
        System.Action IAPFailure)
    {
        _closePopup = closePopup;
        _IAPSuccess = IAPSuccess;
        _IAPFailure = IAPFailure;
    }
    
    // IAPobserver interface, that disables all buttons if any cell received click event and received the 
    // IAP transaction was still active
    public void IAPTransaction(bool active)
    {
        // Cells can already be destroyed while the controller is still registered, so null entries
        // are skipped.
        foreach (var cell in cwb.GetCellList())
        {
            if (null != cell)
            {
                cell.GetComponent<ShopGemsViewCell>().SetDisabled(active);
            }
        }
    }

    //Method called every time a cell is clicked, instantiating a fake popup in case there is an IAP transaction already
    //in progress. Otherwise, launches the IAP purchase request. Also sends analytics the player has clicked on the
    //promotion.
    public void CellUsed(ShopGemsInfo gemsInfo)
    {
        //Analytics call when cell is clicked
        List<string> skusOnPopup = new List<string>();
        foreach (var cell in _normalCells)
        {
            skusOnPopup.Add(cell.SKU);
        }
        foreach (var cell in _promotionalCells)
        {
            skusOnPopup.Add(cell.SKU);
        }
        // The flag is still set from an earlier purchase, so the player gets an info popup instead
        // of a second purchase request.
        if (PlayerPrefs.GetInt("waitingForIAPResponse") == 1)
        {
            var popup = _viewControllerFactory.CreateGenericPopupViewController();
            popup.Setup(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(
                "popup_iap_response_error_title"), BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_description"));
            popup.SetupSingleButton(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_button_ok"),
                () => {  DismissViewController(popup); popup.Destroy(); }, () => { DismissViewController(popup); popup.Destroy(); });
            PresentViewController(popup);
        }
        else
        {
            // The flag is set before the request starts, so any click made before a callback
            // arrives lands in the branch above. Both callbacks clear it again.
            PlayerPrefs.SetInt("waitingForIAPResponse", 1);
            _shopClient.BuyItemAtLocation(_playerShopCache.GetSKU(gemsInfo.cellId), "Shop", packData =>
            {
                PlayerPrefs.SetInt("waitingForIAPResponse", 0);
                if (null != _IAPSuccess)
                    _IAPSuccess(gemsInfo);
            }, transaction => {
                PlayerPrefs.SetInt("waitingForIAPResponse", 0);
                if (null != _IAPFailure)
                    _IAPFailure();
            });
            _analytics.CurrencyOfferPopUpClick(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems,
                _playerCache.Coins, "HardCurrency", _promotionalCellInfo.GemsReward,
                _playerShopCache.GetIAPPrice(_promotionalCellInfo.SKU),
                _location, skusOnPopup, _promotionalCellInfo.SKU);
            _closePopup();
        }
    }

    public void CloseView()
    {
        _closePopup();
    }
    
    public override void Present()
    {
        _shopClient.AddIAPObserver(this);
        _analytics.CurrencyOfferPopUpShow(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies,
            _playerCache.Gems,
            _playerCache.Coins, "HardCurrency", _promotionalCellInfo.GemsReward,
            _playerShopCache.GetIAPPrice(_promotionalCellInfo.SKU), _location);
    }
    
    public override void Dismiss()
    {
        _shopClient.RemoveIAPObserver(this);
    }
    
    public List<ShopGemsInfo> GetCellsInfo(int gemsNecessity)
    {
        List<ShopGemsInfo> cellList = new List<ShopGemsInfo>();
        Logger.Log("Generating promotion for " + gemsNecessity + " gems");
        // Returns 0 to Count-2, so cellStartIdx + 1 is always a valid index into the shop list.
        var cellStartIdx = SelectCellIdx(gemsNecessity);
        // Reset so that only the first cell that covers the need is flagged, checked in the order
        // below.
        _enoughGemsFound = false;
        // Order is regular at start, promotional at start+1, regular at start+1. For example, with
        // rewards 100, 500, 1200, 3000 and a need of 400, the start is 1 and the cells are 500,
        // promo[2], 1200.
        cellList.Add(FindCell(cellStartIdx, gemsNecessity));
        cellList.Add(FindPromotionalCell(cellStartIdx + 1, gemsNecessity));
        cellList.Add(FindCell(cellStartIdx + 1, gemsNecessity));
        return cellList;
    }

    //Selects the cell in which the promo will start by selecting the smallest cell that fulfills the necessity, 
    //ranging from the lowest cell to the 3rd to last cell.
    int SelectCellIdx(int gemsNecessity)
    {
        var gemDict = _playerShopCache.ShopGems;
        var shopCellList = _gemsFactory.GetShopCellList();
        int startCell;
        // Stops at Count-2 at most, even when no cell covers the need. With 4 cells and a need
        // above every reward, the result is 2.
        for (startCell = 0; startCell < shopCellList.Count - 2; startCell++)
        {
            if (gemDict[shopCellList[startCell].cellId].GemsReward >= gemsNecessity)
                break;
        }

        return startCell;
    }
    
    //Method that returns a promotional cell paired with a corresponding ShopGemInfo, also adding the promotion to
    //the list of promotional cells shown on the popup
    private ShopGemsInfo FindPromotionalCell(int idx, int gemsNecessity)
    {
        var gemDict = _playerShopCache.GemsPromotions;
        var promotionCellList = _gemsPromotionFactory.GetPromotionCellList();
        bool visibility = false;
        // Uses the same index as the shop list, so the promotion list must have at least as many
        // entries as the shop list.
        if (!_enoughGemsFound && (gemDict[promotionCellList[idx].cellId].GemsReward >= gemsNecessity))
        {
            _enoughGemsFound = true;
            visibility = true;
        }
        _promotionalCells.Add(gemDict[promotionCellList[idx].cellId]);
        return CreateCell(gemDict[promotionCellList[idx].cellId], promotionCellList[idx].cellImage, true, true, visibility);
    }
    
    //Method that returns a regular shop cell paired with a corresponding ShopGemInfo, also adding it to the list
    //of regular cells shown on the popup
    private ShopGemsInfo FindCell(int idx, int gemsNecessity)
    {
        var gemDict = _playerShopCache.ShopGems;
        var shopCellList = _gemsFactory.GetShopCellList();
        bool visibility = false;
        if (!_enoughGemsFound && (gemDict[shopCellList[idx].cellId].GemsReward >= gemsNecessity))
        {
            _enoughGemsFound = true;
            visibility = true;
        }
        _normalCells.Add(gemDict[shopCellList[idx].cellId]);
        return CreateCell(gemDict[shopCellList[idx].cellId], shopCellList[idx].cellImage, false, false, visibility);
    }

    /// <summary>
    /// The promotional cell is always passed as both big and promotional; regular cells are passed
    /// as neither.
    /// </summary>
    private ShopGemsInfo CreateCell(ShopPurchasePackData cellData, Sprite cellImage, bool cellBig, bool cellPromotional, bool cellEnough)
    {
        return new ShopGemsInfo(cellData.Id,
            BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(cellData.NameKey),
            cellData.GemsReward,cellImage,
            _playerShopCache.GetIAPPrice(cellData.SKU), cellBig, cellPromotional, cellEnough);
    }
}
