/*
 * Drives the double-loss offer popup. The constructor turns the offer's gold reward into gems at
 * the shop's coin rate and shows that as the old price. Present only logs the popup, and the
 * view's buy and close buttons call ClickedBuy and ClickedClose. A buy goes through a gem purchase
 * check and then the shop request. A successful buy or a close clears the one-time offer and tears
 * this controller down. A gem shortfall instead opens the gem promotion popup on top.
 */
using UnityEngine;
using BRIBEVEL.Modules;
using UI;

public class DoubleLossOfferViewController : SceneViewControllerImplementation<DoubleLossOfferView>
{
	private IMetagamePlayerShopCacheReadonly _playerShopCache;
    private IMetagamePlayerCacheReadonly _playerCache;
    private IMetagameOneTimeOfferCacheReadonly _oneTimeOfferCache;
	private MetagameShopClient _shopClient;
	private MetagameTourConfig _tourConfig;
	private ViewControllerFactory _vcFactory;
	private ITennisAnalytics _analytics;
    private TourInfoHolder _tourInfo;

    private MatchEndOfferMessage _packData;

    public DoubleLossOfferViewController(string tourId, MatchEndOfferMessage packData,
		MetagameShopClient shopClient, MetagameTourConfig tourConfig, MetagameCacheCollection cacheCollection, ViewControllerFactory vcFactory,
		ITennisAnalytics analytics, DoubleLossOfferView viewPrefab) : base (viewPrefab) {

		_shopClient = shopClient;
		_playerCache = cacheCollection.PlayerCache;
		_playerShopCache = cacheCollection.PlayerShopCache;
		_oneTimeOfferCache = cacheCollection.OneTimeOfferCache;
		_vcFactory = vcFactory;
		_analytics = analytics;
        _packData = packData;
		_tourConfig = tourConfig;
        _tourInfo = tourConfig.GetTourById(tourId);

        // This is the gold reward's worth in gems, shown as the old price. For example, 1000 gold
        // at 10 coins per gem gives 100.
        int gemsAmount = Mathf.RoundToInt(packData.GoldReward / _playerShopCache.CoinsPerGem);
        // ClickedClose becomes the view's back action and ClickedBuy its buy action.
        _view.Setup(packData.GoldReward, gemsAmount, packData.GemsPrice, _tourInfo.TourNumber, LocalizationManager.Instance.GetLocalizedString(_tourInfo.TourNameKey), ClickedClose, ClickedBuy);
	}

    public override void Present () {
		_analytics.DoubleDefeatOfferPopUpShow (_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems, _playerCache.Coins,
			_tourInfo.TourId, _tourInfo.EntryFee, _packData.GoldReward, _packData.GemsPrice);
	}

    public override void Dismiss() {
    }

	/// <summary>
	/// The price and id sent to the shop come from the one-time offer cache, while every analytics
	/// call reports _packData's values.
	/// </summary>
	public void ClickedBuy () {
        MatchEndOfferMessage offerMessage = _oneTimeOfferCache.GetOffer();
        var broker = new MetagamePurchaseBroker(_playerCache, _playerShopCache);
        // The broker calls the first action to go on with the purchase, or the second with a count
        // that is passed on as the gems needed.
        broker.ShopPurchaseWithGems(offerMessage.GemsPrice, () => {
            _shopClient.BuyTemporaryPack(offerMessage.Id, (softCurrencyCost, hardCurrencyCost, softCurrencyReward, hardCurrencyReward) => {
                _analytics.DoubleDefeatOfferPopUpClick(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems, _playerCache.Coins,
                    _tourInfo.TourId, _tourInfo.EntryFee, _packData.GoldReward, _packData.GemsPrice, "", true);

                // Costs and rewards arrive separately, and each positive one is logged as a signed
                // variation, with costs negative.
                if (softCurrencyCost > 0) {
                    _analytics.CoinsVariation(-softCurrencyCost, "DoubleLossOffer");
                }
                if (hardCurrencyCost > 0) {
                    _analytics.GemsVariation(-hardCurrencyCost, "DoubleLossOffer");
                }
                if (softCurrencyReward > 0) {
                    _analytics.CoinsVariation(softCurrencyReward, "DoubleLossOffer");
                }
                if (hardCurrencyReward > 0) {
                    _analytics.GemsVariation(hardCurrencyReward, "DoubleLossOffer");
                }

                _oneTimeOfferCache.ResetOffer();

                DismissViewController();
                Destroy();
            }, () => {
                _analytics.DoubleDefeatOfferPopUpClick(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems, _playerCache.Coins,
                    _tourInfo.TourId, _tourInfo.EntryFee, _packData.GoldReward, _packData.GemsPrice, "RequestFail", false);
            });
        }, (missingGems) => {
            _analytics.DoubleDefeatOfferPopUpClick(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems, _playerCache.Coins,
                _tourInfo.TourId, _tourInfo.EntryFee, _packData.GoldReward, _packData.GemsPrice, "NotEnoughGems", false);
			// The promotion popup opens over this offer, which stays open beneath it.
			DisplayGemsPromotionPopup(missingGems, "DoubleLossOffer");
		});
	}

	public void ClickedClose () {
        _analytics.DoubleDefeatOfferPopUpClick(_playerCache.HighestUnlockedTour(_tourConfig).TourId, _playerCache.Trophies, _playerCache.Gems, _playerCache.Coins,
            _tourInfo.TourId, _tourInfo.EntryFee, _packData.GoldReward, _packData.GemsPrice, "CloseClicked", false);
        // Declining also clears the one-time offer, the same as a successful buy does.
        _oneTimeOfferCache.ResetOffer();
		DismissViewController ();
		Destroy ();
	}

    /// <summary>
    /// The promotion's close action dismisses and destroys only that popup. Its purchase action
    /// logs the gems gained, and its third action does nothing.
    /// </summary>
    public void DisplayGemsPromotionPopup(int gemsNecessity, string location)
    {
        var popup = _vcFactory.CreateGemsPromotionViewController(gemsNecessity, location);
        popup.SetupCallbacks(() => {
            DismissViewController(popup);
            popup.Destroy();
        }, (gemsInfo) => {
            _analytics.GemsVariation(gemsInfo.cellReward, "GemsPromotionForDoubleLossOffer");
        }, () => { });
        PresentViewController(popup);
    }
}
