/*
 * Builds and runs one arena offer in the shop. SetupCells reads the current offer from the player
 * shop cache, picks artwork from the coin and gem packs closest to the offer's rewards, fills the
 * view, and sends cell clicks to the buy callback along with the pack data. A section title polls
 * GetStringTimeLeft for its countdown, which also calls the expiry callback whenever the time left
 * is negative. As an IAP observer, it shows or hides the loading spinner from a stored flag.
 */
using System;
using UnityEngine;
using UI;
using BRIBEVEL.Modules;
using DesperateDevs.Utils;

public class ShopArenaOfferViewController : ViewControllerImplementation<ShopArenaOfferView>, IIAPObserver
{
    private Action<ShopArenaOfferPackData, ShopArenaOfferViewController> _onCellClicked;

    private IMetagamePlayerShopCacheReadonly _playerShopCache;
    private MetagameBagsConfig _bagsConfig;
    private MetagamePlayerShopCache _shopCache;
    private ShopGemsFactory _gemsFactory;  
    private ShopCoinsFactory _coinsFactory; 
    private BagAssetsFactory _bagFactory;  
    private MetagameTourConfig _tourConfig;
    
    private ShopArenaOfferPackData _packData;

    private ShopSectionTitle _offerTitle;

    private Action _offerExpiredCallback;

    private SafeClock _clock;

    public ShopArenaOfferViewController(ShopArenaOfferView viewPrefab, IMetagamePlayerShopCacheReadonly playerShopCache, 
                                        MetagameBagsConfig bagsConfig, MetagamePlayerShopCache shopCache, 
                                        ShopCoinsFactory coinsFactory, ShopGemsFactory gemsFactory, BagAssetsFactory bagsFactory, 
                                        MetagameTourConfig tourConfig, SafeClock clock) : base(viewPrefab) {
        _playerShopCache = playerShopCache;
        _bagsConfig = bagsConfig;
        _shopCache = shopCache;
        _coinsFactory = coinsFactory;
        _gemsFactory = gemsFactory;
        _bagFactory = bagsFactory;
        _tourConfig = tourConfig;
        _clock = clock;
    }

    public void SetupCells()
    {
        SetPackRewards();

        _view.SetupCallback(CellUsed);
        // Runs after SetPackRewards so the cells exist before they are parented.
        _view.SetParent();
    }

    public void SetOfferExpiredCallback(Action callback)
    {        
        _offerExpiredCallback = callback;
    }

    public void SetOfferTitle(ShopSectionTitle title)
    {
        _offerTitle = title;
        // The title asks this controller for its text, so SetupCells must load _packData before
        // the title refreshes.
        title.SetRefreshDescriptionCallback(GetStringTimeLeft);
    }            

    public string GetStringTimeLeft()
    {
        long offerExpiresAt = _packData.TimeWhenOfferExpires;
        long timeLeft = MetagameUtil.SecondsToCollect(offerExpiresAt, _clock);

        // Fires on every refresh while the value is negative, not just once; zero does not count
        // as expired.
        if (timeLeft < 0) {
            _offerExpiredCallback();
        }

        // Example: if SecondsToCollect returns 3600, the text is the localised prefix followed by
        // the pretty form of 3600 seconds.
        return LocalizationManager.Instance.GetLocalizedString("shop_arena_offer_ends") + MetagameUtil.PrettyStringFromSeconds(timeLeft);
    }

    public void SetPackRewards()
    {
        _packData = _playerShopCache.GetArenaOffer();

        // Closest to the current rewards
        ShopPurchasePackData coinPack = _shopCache.GetCoinsPackIdClosestTo(_packData.GoldReward);
        // The closest coin and gem packs are used only to choose artwork that matches the reward
        // amounts.
        ShopPurchasePackData gemPack = _shopCache.GetGemsPackIdClosestTo(_packData.GemsReward);
        MetagameBagConfig bag = _bagsConfig.GetMatchBagConfigWithType(_packData.ChestRewardType);                
        MetagameBagAssets bagAsset = _bagFactory.GetBagAssetsByType(_packData.ChestRewardType);
        TourInfoHolder tourInfo = _tourConfig.GetTourById(_packData.TourId);

        Sprite coinsSprite = _coinsFactory.GetCellSprite(coinPack.Id);
        Sprite gemSprite = _gemsFactory.GetCellSprite(gemPack.Id);
        string priceIAP = _shopCache.GetIAPPrice(_packData.SKU);

        
        // Creating the cells
        System.Collections.Generic.List<PromotionCellInfo> cellsInfo = new System.Collections.Generic.List<PromotionCellInfo>();

        // Cells are built in the order bag, gold, gems; the bag cell passes null, so it shows no
        // currency icon.
        cellsInfo.Add( new PromotionCellInfo(LocalizationManager.Instance.GetLocalizedString("shop_arena_bag_title", bag.SubType.UppercaseFirst()), bagAsset.bagSprite, null));
        // "{0:n0}" adds group separators and drops decimals, e.g. 12500 becomes "12,500" under an
        // English culture.
        cellsInfo.Add( new PromotionCellInfo(string.Format ("{0:n0}", _packData.GoldReward), coinsSprite, _view.CoinSprite));
        cellsInfo.Add( new PromotionCellInfo(string.Format ("{0:n0}", _packData.GemsReward), gemSprite, _view.GemSprite));

        // Both texts are formatted with the tour number; the multiplier label is "x" plus
        // OfferValue, e.g. "x3".
        _view.Setup(LocalizationManager.Instance.GetLocalizedString("shop_arena_offer_tour_title", tourInfo.TourNumber)
                    , LocalizationManager.Instance.GetLocalizedString("shop_arena_offer_tour", tourInfo.TourNumber)
                    , priceIAP, "x" + _packData.OfferValue
                    , cellsInfo);        
    }

    public void CellUsed() 
    {
        // Passes this controller along with the pack data to whoever set the buy callback.
        _onCellClicked(_packData, this);
    }

    public void SetBuyCallback(Action<ShopArenaOfferPackData, ShopArenaOfferViewController> callback)
    {
        _onCellClicked = callback;    
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public void DestroyViewOnShop() {        
        // Destroys the title object as well as this controller's view, so SetOfferTitle must have
        // run first.
        GameObject.Destroy(_offerTitle.gameObject);
        Destroy();
    }    

    public void IAPTransaction(bool active)
    {
        // Ignores the active argument and reads a PlayerPrefs flag instead: 1 shows the spinner,
        // and any other value hides it.
        if (PlayerPrefs.GetInt("waitingForIAPResponse") == 1)
            _view.ShowLoadingPurchase();
        else
            _view.HideLoadingPurchase();
    }
}
