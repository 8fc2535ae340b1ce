using DG.Tweening;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIBEVEL.Modules;
using static BRIBEVEL.Modules.Iap;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopViewController : TabBarItemViewController<ShopView>, IMainMenuTabBarItemViewController, ITabBarItemViewController, IMainMenuTabBarItem, ITabBarItem, IIAPObserver
{
	public delegate void OnBagClicked(ShopBagsInfo bagInfo, ShopBagsViewCell cell);

	public delegate void OnCardClicked(ShopCardsInfo cardInfo);

	public delegate void OnCoinsPackClicked(ShopCoinsInfo coinsInfo, ShopCoinsViewCell cell);

	public delegate void OnConsumableClicked(ShopConsumableInfo consumableInfo);

	public delegate void OnGemsPackClicked(ShopGemsInfo gemsInfo, ShopGemsViewCell cell);

	private ItemConfigCollection _itemsConfig;

	private ShopCardsViewController _shopCardsViewController;

	private ShopCoinsViewController _shopCoinsViewController;

	private ShopGemsViewController _shopGemsViewController;

	private ShopBagsViewController _shopBagsViewController;

	private ShopArenaOfferViewController _tourOfferViewController;

	private ShopConsumableViewController _shopConsumableViewController;

	private MetagameShopClient _shopClient;

	private IMetagamePlayerCacheReadonly _playerCache;

	private IMetagamePlayerShopCacheReadonly _playerShopCache;

	private IPlayerInventoryCacheReadonly _inventoryCache;

	private ViewControllerFactory _vcFactory;

	private ICurrencyAnimator _currencyAnimator;

	private MetagameBagsClient _bagsClient;

	private ITennisAnalytics _analytics;

	private MainMenuTabBarItemView _tabItemView;

	public ShopViewController(ShopView viewPrefab, ViewControllerFactory viewFactory, IMetagamePlayerCacheReadonly playerCache, IMetagamePlayerShopCacheReadonly playerShopCache, IPlayerInventoryCacheReadonly inventoryCache, MetagameBagsClient bagsClient, MetagameShopClient shopClient, ShopCardsViewController shopCardsViewController, ShopGemsViewController gemsViewController, ShopCoinsViewController coinsViewController, ShopBagsViewController bagsViewController, ShopConsumableViewController shopConsumableViewController, ItemConfigCollection itemsConfig, ITennisAnalytics analytics)
		: base(viewPrefab)
	{
		_playerCache = playerCache;
		_playerShopCache = playerShopCache;
		_inventoryCache = inventoryCache;
		_bagsClient = bagsClient;
		_shopClient = shopClient;
		_itemsConfig = itemsConfig;
		_vcFactory = viewFactory;
		_currencyAnimator = new NullCurrencyAnimator();
		_shopCardsViewController = shopCardsViewController;
		_shopGemsViewController = gemsViewController;
		_shopCoinsViewController = coinsViewController;
		_shopBagsViewController = bagsViewController;
		_shopConsumableViewController = shopConsumableViewController;
		_analytics = analytics;
		// Registration happens in the constructor and is undone only in the finalizer. The shop
		// client therefore keeps this controller referenced, and the finalizer cannot run while it
		// is still registered.
		_shopClient.AddIAPObserver(this);
		Setup();
	}

	~ShopViewController()
	{
		_shopClient.RemoveIAPObserver(this);
	}

	public void SetCurrencyAnimator(ICurrencyAnimator currencyAnimator)
	{
		_currencyAnimator = currencyAnimator;
	}

	public void SetupTabItemView(MainMenuTabBarItemView tabItemView)
	{
		_tabItemView = tabItemView;
		UpdateTabItemView();
	}

	public void IAPTransaction(bool active)
	{
		_shopGemsViewController.ReloadCellsWithoutInstantiate();
	}

	public void UpdateCells()
	{
		_shopCardsViewController.UpdateCells();
	}

	public void UpdateTabItemView()
	{
		// The badge stays on until Present first stores shopSeen=1. After that it never returns,
		// because nothing shown resets the key.
		if (PlayerPrefs.GetInt("shopSeen", 0) == 0)
		{
			_tabItemView.ActivateBadge("!", MainMenuTabBarItemView.BadgeType.Red);
		}
		else
		{
			_tabItemView.DeactivateBadge();
		}
		if (_playerShopCache.ShouldShowOfferLabel())
		{
			_tabItemView.ActivateMessage("Special offer available!");
		}
		else
		{
			_tabItemView.DeactivateMessage();
		}
	}

	public override void Present()
	{
		PlayerPrefs.SetInt("shopSeen", 1);
		PlayerPrefs.Save();
		_playerShopCache.ArenaOfferSeen();
		UpdateTabItemView();
		// The arena offer observes IAP events only while the tab is presented. Dismiss removes it,
		// and the expiry and purchase paths remove it before the controller is nulled.
		if (_tourOfferViewController != null)
		{
			_shopClient.AddIAPObserver(_tourOfferViewController);
		}
	}

	public override void Dismiss()
	{
		if (_tourOfferViewController != null)
		{
			_shopClient.RemoveIAPObserver(_tourOfferViewController);
		}
	}

	private void Setup()
	{
		_shopCardsViewController.SetCardsCallback(CardsClickedCallback);
		_shopCoinsViewController.SetCoinsCallback(CoinsPackClickedCallback);
		_shopGemsViewController.SetGemsCallback(GemsPackClickedCallback);
		_shopBagsViewController.SetBagsCallback(BagClickedCallback);
		_shopConsumableViewController.SetConsumablesCallback(ConsumableClickedCallback);
		_shopCardsViewController.SetupCells();
		_shopCoinsViewController.SetupCells();
		_shopBagsViewController.SetupCells();
		_shopConsumableViewController.SetupCells();
		AddArenaOfferSection();
		TypedView.Setup(_shopCardsViewController.View().transform, _shopBagsViewController.View().transform, _shopConsumableViewController.View().transform, _shopCoinsViewController.View().transform, _shopGemsViewController.View().transform);
		// Gem prices and offer rewards come from the store product data, so the cells are
		// refreshed without re-instantiating them once that data arrives. The offer may already
		// have expired by then, which is why it is null-checked.
		_shopClient.FetchProductsData(delegate
		{
			_shopGemsViewController.ReloadCellsWithoutInstantiate();
			if (_tourOfferViewController != null)
			{
				_tourOfferViewController.SetPackRewards();
			}
		});
	}

	private void AddArenaOfferSection()
	{
		if (_playerShopCache.HasArenaOffer())
		{
			_tourOfferViewController = _vcFactory.CreateShopArenaOfferViewController();
			_tourOfferViewController.SetBuyCallback(BuyArenaOfferCallback);
			_tourOfferViewController.SetupCells();
			// The section title is handed back to the offer controller so it can drive the title's
			// countdown subtitle.
			ShopSectionTitle sectionTitle = TypedView.AddSection(_tourOfferViewController.View().transform, LocalizationManager.Instance.GetLocalizedString("arena_offer_section_title"), LocalizationManager.Instance.GetLocalizedString("shop_arena_offer_ends_subtitle"), new Color(0.6431373f, 0.20392157f, 0.14509805f));
			_tourOfferViewController.SetOfferTitle(sectionTitle);
			// On expiry the offer is torn down the same way as after a purchase. Nulling the field
			// makes later Present, Dismiss and fetch callbacks skip it.
			_tourOfferViewController.SetOfferExpiredCallback(delegate
			{
				_shopClient.RemoveIAPObserver(_tourOfferViewController);
				_tourOfferViewController.DestroyViewOnShop();
				_tourOfferViewController = null;
			});
		}
	}

	private void BuyArenaOfferCallback(ShopArenaOfferPackData packData, ShopArenaOfferViewController arenaOfferViewController)
	{
		// The "waitingForIAPResponse" PlayerPrefs flag is shared with GemsPackClickedCallback, so
		// only one in-app purchase can be pending at a time across both flows. Because it is
		// stored in PlayerPrefs, a value of 1 outlives the process if neither callback ran before
		// exit.
		if (PlayerPrefs.GetInt("waitingForIAPResponse") == 1)
		{
			ShowPurchaseInProgress();
			return;
		}
		// The flag is set before the request is sent, so a second tap during the store round trip
		// reaches ShowPurchaseInProgress. Both the success and the failure callbacks reset it to
		// 0.
		PlayerPrefs.SetInt("waitingForIAPResponse", 1);
		_shopClient.BuyItemAtLocation(packData.SKU, "Shop", delegate(ShopPurchasePackData packDataResponse)
		{
			// The position is captured here because the offer view is destroyed further down in
			// this callback. The delayed chest animations reuse this value after the view is gone.
			Vector3 arenaOfferViewPosition = arenaOfferViewController.View().transform.position;
			_analytics.GemsVariation(packData.GemsReward, "ArenaOfferReward");
			_analytics.CoinsVariation(packData.GoldReward, "ArenaOfferReward");
			if (packData.GoldReward > 0)
			{
				// The start value is the cached balance minus the reward, so the counter animates
				// up to the current total. For example, 1500 coins with a 500 reward animates from
				// 1000 by 500. This assumes the cache already holds the rewarded balance when the
				// callback runs.
				_currencyAnimator.RunCoinsAnimation(_playerCache.Coins - packData.GoldReward, packData.GoldReward, arenaOfferViewPosition);
			}
			if (packData.GemsReward > 0)
			{
				_currencyAnimator.RunGemsAnimation(_playerCache.Gems - packData.GemsReward, packData.GemsReward, arenaOfferViewPosition);
			}
			if (!string.IsNullOrEmpty(packDataResponse.ChestRewardType))
			{
				Debug.Log("Opening Arena Offer Bag: " + packDataResponse.ChestRewardType);
				BagOpenViewController bagOpenVc = _vcFactory.CreateBagOpenViewController();
				// The chest from an arena offer is taken from the pending-chest slot 0 rather than
				// bought here. The bag screen is presented only after the server returns the bag,
				// and it is dismissed on error.
				_bagsClient.CollectPendingChest(0, delegate(MetagameMatchBag bag)
				{
					bagOpenVc.SetupBag(packDataResponse.ChestRewardType);
					TabBarViewController.ViewController().PresentViewController(bagOpenVc);
				}, delegate(MetagameBagPrize prize)
				{
					_analytics.GemsVariation(prize.HardCurrency, "ArenaOfferRewardOnChest");
					_analytics.CoinsVariation(prize.SoftCurrency, "ArenaOfferRewardOnChest");
					_analytics.BuyBag(packDataResponse.SKU, 0, "ArenaOfferReward");
					bagOpenVc.ShowPrize(prize, delegate
					{
						TabBarViewController.ViewController().DismissViewController(bagOpenVc);
						bagOpenVc.Destroy();
						if (prize.SoftCurrency > 0)
						{
							// Prize currency is animated only after the prize screen closes, so
							// the counters move once the bag overlay is gone.
							_currencyAnimator.RunCoinsAnimation(_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, arenaOfferViewPosition);
						}
						if (prize.HardCurrency > 0)
						{
							_currencyAnimator.RunGemsAnimation(_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, arenaOfferViewPosition);
						}
					});
				}, delegate(string code, JsonObject data)
				{
					bagOpenVc.Dismiss();
				});
			}
			// The offer is one-time, so after any successful purchase it is unregistered as an IAP
			// observer, removed from the shop client and its view destroyed. This runs even while
			// the chest request above is still in flight.
			_shopClient.RemoveIAPObserver(_tourOfferViewController);
			_shopClient.RemoveArenaOffer(packData);
			arenaOfferViewController.DestroyViewOnShop();
			_tourOfferViewController = null;
			PlayerPrefs.SetInt("waitingForIAPResponse", 0);
		}, delegate
		{
			PlayerPrefs.SetInt("waitingForIAPResponse", 0);
		});
	}

	private void ShowPurchaseInProgress()
	{
		IGenericPopupViewController popup = _vcFactory.CreateGenericPopupViewController();
		popup.Setup(LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_title"), LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_description"));
		popup.SetupSingleButton(LocalizationManager.Instance.GetLocalizedString("popup_button_ok"), delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		}, delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		});
		TabBarViewController.ViewController().PresentViewController(popup);
	}

	public string GetName()
	{
		return LocalizationManager.Instance.GetLocalizedString("tab_shop_label");
	}

	public Sprite GetIcon()
	{
		return TypedView.GetIcon();
	}

	public void CardsClickedCallback(ShopCardsInfo packInfo)
	{
		ItemCardInfoViewController popup = _vcFactory.CreateItemCardViewController();
		SetupItemCardInfoView(popup, packInfo);
		TabBarViewController.ViewController().PresentViewController(popup);
	}

	public void CoinsPackClickedCallback(ShopCoinsInfo packInfo, ShopCoinsViewCell cell)
	{
		ShopBuyPopupController popup = _vcFactory.CreateCoinsBuyPopupController(packInfo);
		popup.CloseFunction = delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		};
		popup.BuyFunction = delegate
		{
			MetagamePurchaseBroker purchaseBroker = new MetagamePurchaseBroker(_playerCache, _playerShopCache);
			// The gem check runs against local caches first. The server call and the coin
			// animation start immediately on success without waiting for the server reply, and
			// only the analytics wait for it.
			purchaseBroker.ShopPurchaseWithGems(packInfo.cellPrice, delegate
			{
				_shopClient.BuyCoinsPackWithId(packInfo.cellId, delegate
				{
					_analytics.BuyGold(packInfo.cellId, packInfo.cellPrice, "Shop");
					_analytics.CoinsVariation(packInfo.cellReward, "CoinsPackReward");
					_analytics.GemsVariation(-packInfo.cellPrice, "CoinsPackPrice");
				});
				popup.CloseFunction();
				_currencyAnimator.RunCoinsAnimation(this._playerCache.Coins - packInfo.cellReward, packInfo.cellReward, cell.transform.position);
			}, delegate(int missingGems)
			{
				_analytics.CancelBuyGold(packInfo.cellId, packInfo.cellPrice, "NotEnoughGems", "Shop");
				// The gems promotion is shown on top of the still-open buy popup, so closing the
				// promotion leaves the purchase popup in place.
				DisplayGemsPromotionPopup(popup, missingGems, "Shop");
			});
		};
		TabBarViewController.ViewController().PresentViewController(popup);
	}

	public void GemsPackClickedCallback(ShopGemsInfo packInfo, ShopGemsViewCell cell)
	{
		if (PlayerPrefs.GetInt("waitingForIAPResponse") == 1)
		{
			ShowPurchaseInProgress();
			return;
		}
		ShopBuyPopupController popup = _vcFactory.CreateGemsBuyPopupController(packInfo);
		popup.CloseFunction = delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		};
		popup.BuyFunction = delegate
		{
			PlayerPrefs.SetInt("waitingForIAPResponse", 1);
			// The popup closes before the store flow starts, so the platform purchase UI is not
			// shown over it.
			popup.CloseFunction();
			MetagameShopClient shopClient = _shopClient;
			// The SKU is looked up by cellId in the shop cache. An id that is missing there throws
			// a KeyNotFoundException before the request is sent, and the waiting flag stays at 1.
			string sku = _playerShopCache.ShopGems[packInfo.cellId].SKU;
			string productLocation = "Shop";
			Action<ShopPurchasePackData> onSuccess = delegate(ShopPurchasePackData packData)
			{
				_currencyAnimator.RunGemsAnimation(this._playerCache.Gems - packInfo.cellReward, packInfo.cellReward, cell.transform.position);
				_analytics.GemsVariation(packInfo.cellReward, "GemsPackReward");
				PlayerPrefs.SetInt("waitingForIAPResponse", 0);
			};
			shopClient.BuyItemAtLocation(sku, productLocation, onSuccess, delegate
			{
				PlayerPrefs.SetInt("waitingForIAPResponse", 0);
			});
		};
		TabBarViewController.ViewController().PresentViewController(popup);
	}

	public void BagClickedCallback(ShopBagsInfo bagInfo, ShopBagsViewCell cell)
	{
		ShopBuyBagsPopupController popup = _vcFactory.CreateShopBuyBagsPopupController(bagInfo);
		popup.CloseFunction = delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		};
		popup.BuyFunction = delegate
		{
			MetagamePurchaseBroker purchaseBroker = new MetagamePurchaseBroker(_playerCache, _playerShopCache);
			purchaseBroker.ShopPurchaseWithGems(bagInfo.cellPrice, delegate
			{
				BagOpenViewController bagOpenVc = _vcFactory.CreateBagOpenViewController();
				// The bag screen is built and shown before the server responds. ShowPrize is
				// called once the prize arrives.
				bagOpenVc.SetupBag(_playerShopCache.ShopBags[bagInfo.cellId].ChestRewardType);
				_shopClient.BuyBagPackWithId(bagInfo.cellId, delegate(MetagameBagPrize prize, string chestType)
				{
					_analytics.GemsVariation(-bagInfo.cellPrice, "GemsPackReward");
					_analytics.BuyBag(bagInfo.cellId, bagInfo.cellPrice, "Shop");
					bagOpenVc.ShowPrize(prize, delegate
					{
						if (prize.SoftCurrency > 0)
						{
							_currencyAnimator.RunCoinsAnimation(_playerCache.Coins - prize.SoftCurrency, prize.SoftCurrency, cell.transform.position);
						}
						if (prize.HardCurrency > 0)
						{
							_currencyAnimator.RunGemsAnimation(_playerCache.Gems - prize.HardCurrency, prize.HardCurrency, cell.transform.position);
						}
						TabBarViewController.ViewController().DismissViewController(bagOpenVc);
						bagOpenVc.Destroy();
					});
				});
				popup.CloseFunction();
				TabBarViewController.ViewController().PresentViewController(bagOpenVc);
			}, delegate(int missingGems)
			{
				_analytics.CancelBuyBag(bagInfo.cellId, bagInfo.cellPrice, "NotEnoughGems", "Shop");
				DisplayGemsPromotionPopup(popup, missingGems, "Shop");
			});
		};
		TabBarViewController.ViewController().PresentViewController(popup);
	}

	public void ConsumableClickedCallback(ShopConsumableInfo consumableInfo)
	{
		// The equipped STRING item is the baseline for the percentage differences below. A deck
		// without a STRING entry throws here.
		PlayerItemInfo deckItemInfo = _inventoryCache.Deck.Items[ItemType.STRING];
		PlayerItemInfo itemInfo = null;
		ItemConfig itemConfig = _itemsConfig.GetItemConfig(consumableInfo.cellId);
		ItemConfig deckItemConfig = _itemsConfig.GetItemConfig(deckItemInfo.ItemId);
		if (_inventoryCache.Inventory.ContainsKey(consumableInfo.cellId))
		{
			itemInfo = _inventoryCache.Inventory[consumableInfo.cellId];
		}
		else
		{
			// Items the player has never owned are shown as level 0 with 0 copies, so the stats
			// preview can still be computed.
			itemInfo = new PlayerItemInfo(consumableInfo.cellId, 0, 0);
		}
		ConsumableInfoViewController popup = _vcFactory.CreateConsumableInfoViewController();
		// The stats come from the whole deck with this item swapped into its slot, not from the
		// item alone.
		popup.SetupAttributes(new ItemAttributeParser().Parse(new PhysicsAggregator(_itemsConfig).AggregatePhysicsItems(Enumerable.Select(_inventoryCache.GetDeckWithItem(itemConfig.MetagameInfo.Type, itemConfig, itemInfo), (KeyValuePair<ItemType, PlayerItemInfo> kv) => new ServerItem(kv.Value.ItemId, kv.Value.Level)).ToList())));
		popup.SetupAbsolutePercentageContributions(new ItemAttributeParser().ParseDifference(itemConfig.GetPhysics(itemInfo.Level), deckItemConfig.GetPhysics(deckItemInfo.Level)));
		popup.SetupConsumable(consumableInfo.cellTitle, itemInfo.CopiesOwned, consumableInfo.cellImage, GetConsumablesInfo(consumableInfo), itemInfo, delegate(ShopConsumableInfo consumableCellInfo)
		{
			MetagamePurchaseBroker purchaseBroker = new MetagamePurchaseBroker(_playerCache, _playerShopCache);
			purchaseBroker.ShopPurchaseWithGems(consumableCellInfo.cellPrice, delegate
			{
				_shopClient.BuyConsumableWithId(consumableCellInfo.packId, consumableCellInfo.cellId, consumableCellInfo.cellQuantity, consumableCellInfo.cellPrice, delegate
				{
					_analytics.BuyConsumable(consumableInfo.cellId, consumableInfo.cellPrice, "Shop");
					_analytics.GemsVariation(-consumableCellInfo.cellPrice, "CoinsPackPrice");
				});
				// The copy count is re-read right after the purchase request is sent, not in the
				// server callback, so it may still show the count from before the purchase.
				popup.UpdateInformation(_inventoryCache.GetCopiesOwned(consumableInfo.cellId), consumableCellInfo.cellImage, itemInfo, itemConfig.MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM));
			}, delegate(int missingGems)
			{
				_analytics.CancelBuyConsumable(consumableInfo.cellId, consumableInfo.cellPrice, "NotEnoughGems", "Shop");
				DisplayGemsPromotionPopup(popup, missingGems, "Shop");
			});
		}, _itemsConfig.GetItemConfig(itemInfo.ItemId).MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM));
		popup.SetupStore(isInteractable: true);
		popup.SetCallbacks(delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		}, delegate
		{
		});
		TabBarViewController.ViewController().PresentViewController(popup);
	}

	public void DisplayGemsPromotionPopup(UI.ViewController vc, int gemsNecessity, string location)
	{
		GemsPromotionViewController popup = _vcFactory.CreateGemsPromotionViewController(gemsNecessity, location);
		popup.SetupCallbacks(delegate
		{
			popup.DismissViewController();
			popup.Destroy();
		}, delegate(ShopGemsInfo gemsInfo)
		{
			_analytics.GemsVariation(gemsInfo.cellReward, "GemsPromotionForShopPurchase");
		}, delegate
		{
		});
		vc.PresentViewController(popup);
	}

	private List<ShopConsumableInfo> GetConsumablesInfo(ShopConsumableInfo item)
	{
		List<ShopConsumableInfo> list = new List<ShopConsumableInfo>();
		// Every consumable pack that rewards the same item becomes a separate quantity/price
		// option in the popup. If there are none, the list is empty.
		foreach (ShopPurchasePackData value in _playerShopCache.ShopConsumable.Values)
		{
			if (item.cellId == value.ItemReward)
			{
				list.Add(new ShopConsumableInfo(value.Id, item.cellId, item.cellTitle, item.cellImage, value.ItemRewardQuantity, value.GemsPrice));
			}
		}
		return list;
	}

	private void SetupItemCardInfoView(ItemCardInfoViewController popup, ShopCardsInfo packInfo)
	{
		PlayerItemInfo playerItemInfo = null;
		ItemConfig itemConfig = _itemsConfig.GetItemConfig(packInfo.cellId);
		bool isOwned = _inventoryCache.Inventory.ContainsKey(packInfo.cellId);
		if (isOwned)
		{
			playerItemInfo = _inventoryCache.Inventory[packInfo.cellId];
		}
		else
		{
			playerItemInfo = new PlayerItemInfo(packInfo.cellId, 0, 0);
		}
		popup.Setup(packInfo.cellImage, itemConfig.MetagameInfo.Rarity, packInfo.cellTitle, playerItemInfo.CopiesOwned, itemConfig.MetagameInfo.GetCopiesForNextLevel(playerItemInfo.Level), playerItemInfo.DisplayLevel);
		popup.SetupBuy(packInfo.purchaseLimitReached, packInfo.cellPrice, isOwned);
		popup.DisableUpgrade();
		popup.SetupEquipButton(isEnabled: false);
		popup.SetupAttributes(new ItemAttributeParser().Parse(new PhysicsAggregator(_itemsConfig).AggregatePhysicsItems(Enumerable.Select(_inventoryCache.GetDeckWithItem(itemConfig.MetagameInfo.Type, itemConfig, playerItemInfo), (KeyValuePair<ItemType, PlayerItemInfo> kv) => new ServerItem(kv.Value.ItemId, kv.Value.Level)).ToList())));
		popup.SetCallbacks(delegate
		{
			TabBarViewController.ViewController().DismissViewController(popup);
			popup.Destroy();
		}, delegate
		{
		}, delegate
		{
		}, delegate
		{
			MetagamePurchaseBroker purchaseBroker = new MetagamePurchaseBroker(_playerCache, _playerShopCache);
			purchaseBroker.ShopPurchaseWithGems(packInfo.cellPrice, delegate
			{
				// On success the card cells and this same popup are rebuilt from fresh cell info,
				// so the limit, price and copy counts reflect the purchase.
				this._shopClient.BuyCardWithId(packInfo.packId, packInfo.cellId, packInfo.cellPrice, delegate
				{
					_analytics.BuyCard(packInfo.cellId, packInfo.cellPrice, "Shop");
					_analytics.GemsVariation(-packInfo.cellPrice, "GemsPackPrice");
					_analytics.StoreContents();
					_shopCardsViewController.UpdateCells();
					SetupItemCardInfo(popup, packInfo.cellId);
				});
			}, delegate(int missingGems)
			{
				_analytics.CancelBuyCard(packInfo.cellId, packInfo.cellPrice, "NotEnoughGems", "Shop");
				DisplayGemsPromotionPopup(popup, missingGems, "Shop");
			});
		});
	}

	private void SetupItemCardInfo(ItemCardInfoViewController popup, string cellId)
	{
		ShopCardsInfo cellInfo = _shopCardsViewController.GetCellInfo(cellId);
		SetupItemCardInfoView(popup, cellInfo);
	}
}
