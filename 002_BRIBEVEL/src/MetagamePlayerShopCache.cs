/*
 * Caches the shop catalogue sent by the server: upgradable item packs, gold, chest, gem and
 * consumable packs, gem promotions and a time-limited tour offer, plus store prices per SKU.
 * UpdateCache rebuilds every collection from the JSON and then recomputes the coins-per-gem rate
 * from the gold packs, so it must run before the lookups, whose collections are null until then.
 * PlayerPrefs keeps a shop-seen marker and the id and seen flag of the current tour offer across
 * sessions. SKUsLoadedSuccessfully supplies price strings separately.
 */
using System;
using SimpleJson;
using CustomExtensions;
using System.Collections.Generic;
using UnityEngine;

public class MetagamePlayerShopCache : MetagameCache<IMetagamePlayerShopCacheReadonly>, IMetagamePlayerShopCacheReadonly
{
	/// <summary>
	/// PlayerPrefs keys: the first stores the id of the latest tour offer, the second a 0/1 flag
	/// for whether it has been seen.
	/// </summary>
	private string HasSeenArenaOfferId = "hasSeenArenaOfferKey";
	private string HasSeenArenaOfferBool = "hasSeenArenaOfferBool";

	private List<PlayerStoreItem> _shopItems;
	private Dictionary<string, ShopPurchasePackData> _shopCoins;
	private Dictionary<string, ShopPurchasePackData> _shopBags;
	private Dictionary<string, ShopPurchasePackData> _shopGems;
	private Dictionary<string, ShopPurchasePackData> _gemsPromotions;
	private Dictionary<string, ShopPurchasePackData> _shopConsumable;
	private Dictionary<string, ShopArenaOfferPackData> _arenaPromotions;
	
	private float _coinsPerGem;

	/// <summary>
	/// Starts empty, so GetIAPPrice returns empty strings until SKUsLoadedSuccessfully replaces it.
	/// </summary>
	private Dictionary<string, string> _skuPriceDict = new Dictionary<string, string> ();

	private DateTime _expirationDate;
	
	private SafeClock _clock;

	public List<PlayerStoreItem> ShopItems
	{
		get { return _shopItems; }
	}

	public Dictionary<string, ShopPurchasePackData> ShopCoins
	{
		get { return _shopCoins; }
	}
	
	public Dictionary<string, ShopPurchasePackData> ShopBags
	{
		get { return _shopBags; }
	}

	public Dictionary<string, ShopPurchasePackData> ShopGems
	{
		get { return _shopGems; }
	}

	public Dictionary<string, ShopPurchasePackData> GemsPromotions
	{
		get { return _gemsPromotions; }
	}

	public Dictionary<string, ShopPurchasePackData> ShopConsumable
	{
		get { return _shopConsumable; }
	}

	public Dictionary<string, ShopArenaOfferPackData> ArenaPromotions
	{
		get { return _arenaPromotions; }
	}

	public float CoinsPerGem
	{
		get { return _coinsPerGem; }
	}

	public DateTime ExpirationDate
	{
		get { return _expirationDate; }
	}
	
	public MetagamePlayerShopCache(SafeClock clock)
	{
		_clock = clock;
	}

	public void UpdateBoughtItem(string id)
	{
		// The id must be present: FindIndex gives -1 for a missing id and the indexer then throws
		// ArgumentOutOfRangeException. The returned item is written back in place.
		int pos = _shopItems.FindIndex(x => x.id == id);
		_shopItems[pos] = _shopItems[pos].UpdateBoughtItem();
	}

	/// <summary>
	/// Uses the gold pack with the lowest gem price, the first one on ties. Example: packs of 500
	/// gold for 10 gems and 3000 gold for 50 gems give 500 / 10 = 50 coins per gem. With no gold
	/// packs both values stay int.MaxValue and the rate is 1.
	/// </summary>
	public void UpdateGemsConversion()
	{
		int minGold = int.MaxValue;
		int bestGemsPrice = int.MaxValue;
		foreach(ShopPurchasePackData packData in _shopCoins.Values)
		{
			if (packData.GemsPrice < bestGemsPrice)
			{
				bestGemsPrice = packData.GemsPrice;
				minGold = packData.GoldReward;
			}
		}
		_coinsPerGem = minGold / (float)bestGemsPrice;
	}
	
	public override void UpdateCache(JsonObject data)
	{
		// Collections are replaced before the null check, so null data leaves an empty shop rather
		// than the previous one.
		_shopItems = new List<PlayerStoreItem>();
		_shopCoins = new Dictionary<string, ShopPurchasePackData>();
		_shopBags = new Dictionary<string, ShopPurchasePackData>();
		_shopGems = new Dictionary<string, ShopPurchasePackData>();
		_shopConsumable = new Dictionary<string, ShopPurchasePackData>();
		_gemsPromotions = new Dictionary<string, ShopPurchasePackData>();
		_arenaPromotions = new Dictionary<string, ShopArenaOfferPackData>();

		if (data == null)
		{
			return;
		}
		
		JsonArray shopJsonArray = (JsonArray)data["itemPacks"];
		
		foreach(JsonObject itemPack in shopJsonArray)
		{
			JsonObject packInfo = itemPack.Get<JsonObject>("packInfo");				
			JsonObject buyInfo = packInfo.Get<JsonObject>("buyInfo");
			JsonObject rewardInfo = packInfo.Get<JsonObject>("reward");
						
			int gems = buyInfo.Get<int>("hardCurrency");
			int deltaPrice =  packInfo.Get<int>("priceDeltaPerPurchase");
			int purchaseLimit =  packInfo.Get<int>("purchaseCountLimit");
			
			int purchaseCount = itemPack.Get<int>("purchaseCount");
			string itemPackName = packInfo.Get<string>("packId");
			
			JsonObject rewardItems = rewardInfo.Get<JsonObject>("items");
			string rewardName = null;

			// Keeps the last key of the reward items; an empty items object leaves the name null.
			foreach (string key in rewardItems.Keys)
			{
				rewardName = key;
			}
			
			_shopItems.Add(new PlayerStoreItem(itemPackName, gems, rewardName, deltaPrice, purchaseLimit, purchaseCount));
		}
		
		// Sorts by price delta ascending: deltas 10 and 5 put the 5 item first.
		_shopItems.Sort((a, b) => a.priceDelta - b.priceDelta);
						
		// Gold packs
		
		JsonArray goldPacksArray = (JsonArray)data["goldPacks"];

		foreach(JsonObject goldPack in goldPacksArray)
		{
			JsonObject packInfo = goldPack.Get<JsonObject>("packInfo");
			// Dictionary.Add throws ArgumentException if two packs in a list share a packId.
			_shopCoins.Add(packInfo.Get<string>("packId"), new ShopPurchaseGenericPackData(packInfo));
		}

		// Bags packs
		JsonArray bagsArray = (JsonArray)data["chestPacks"];
		
		foreach (JsonObject bagPack in bagsArray)
		{
			JsonObject packInfo = bagPack.Get<JsonObject>("packInfo");
			_shopBags.Add(packInfo.Get<string>("packId"), new ShopPurchaseGenericPackData(packInfo));
		}

		// Gems packs
		JsonArray gemsArray = (JsonArray)data["iapPacks"];
		foreach (JsonObject gemsPack in gemsArray)
		{
			JsonObject packInfo = gemsPack.Get<JsonObject>("packInfo");
			// Packs without displayOnShop go to the regular gem list; those marked false go to the
			// promotions, which the SKU lookups still search.
			if (packInfo.GetWithDefault<bool>("displayOnShop", true))
			{
				_shopGems.Add(packInfo.Get<string>("packId"), new ShopPurchaseGenericPackData(packInfo));	
			}
			else
			{
				_gemsPromotions.Add(packInfo.Get<string>("packId"), new ShopPurchaseGenericPackData(packInfo));
			}
		}

		// Tour promotion
		JsonObject arenaPack = data.GetWithDefault<JsonObject>("tourPack", null);
		// The tour offer is optional; its validity string is read only when the offer exists, and
		// AddArenaOffer also updates the seen state in PlayerPrefs.
		if (arenaPack != null)
		{
			AddArenaOffer(new ShopArenaOfferPackData(arenaPack.Get<JsonObject>("packInfo"), data.Get<string>("tourPackValidUntil")));
		}

		// Consumable packs
		JsonArray consumableArray = (JsonArray)data["consumablePacks"];
		foreach (JsonObject consumablePack in consumableArray)
		{
			JsonObject packInfo = consumablePack.Get<JsonObject>("packInfo");
			_shopConsumable.Add(packInfo.Get<string>("packId"), new ShopPurchaseGenericPackData(packInfo));
		}
				
		_expirationDate = DateTime.Parse(data.Get<string>("itemPacksValidUntil"));

		// Resets the shop-seen marker on first run or once the item packs have passed their
		// expiry, compared against local time.
		if (!PlayerPrefs.HasKey("shopSeen") || DateTime.Now > _expirationDate)
		{
			UpdateExpirationDate();
		}
		
		// Runs last because it reads the gold packs built above.
		UpdateGemsConversion();
	}

	/// <summary>
	/// Writes the marker as 0 and saves at once, so the shopSeen key exists from then on.
	/// </summary>
	public void UpdateExpirationDate()
	{
		PlayerPrefs.SetInt("shopSeen", 0);
		PlayerPrefs.Save();
	}

	public void SKUsLoadedSuccessfully(Dictionary<string, string> skuPriceDict)
	{
		_skuPriceDict = skuPriceDict;
	}

	public string GetIAPPrice(string SKU) 
	{
		// An unknown SKU gives an empty string rather than throwing.
		return _skuPriceDict.ContainsKey(SKU) ? _skuPriceDict[SKU] : "";
	}

	/// <summary>
	/// First match wins, searched in gem packs, gem promotions, then tour offers; null if none
	/// match.
	/// </summary>
	public ShopPurchasePackData GetIAPWithSKU(string SKU)
	{
		foreach (ShopPurchasePackData value in _shopGems.Values)
		{
			if (value.SKU.Equals(SKU))
			{
				return value;
			}
		}

		foreach (ShopPurchasePackData value in _gemsPromotions.Values)
		{
			if (value.SKU.Equals(SKU))
			{
				return value;
			}
		}

		foreach (ShopArenaOfferPackData value in _arenaPromotions.Values)
		{
			if (value.SKU.Equals(SKU))
			{
				return value;
			}
		}

		return null;
	}

	/// <summary>
	/// Because the test is &lt;=, a later pack at the same distance replaces an earlier one: for
	/// 150 with packs of 100 and 200 gold, whichever is enumerated last is returned. Returns null
	/// when there are no gold packs.
	/// </summary>
	public ShopPurchasePackData GetCoinsPackIdClosestTo(int value)
	{
		ShopPurchasePackData packId = null;
		int minDif = int.MaxValue;
		
		foreach (ShopPurchasePackData pack in _shopCoins.Values)
		{
			if (Math.Abs(pack.GoldReward - value) <= minDif)
			{
				packId = pack;
				minDif = Math.Abs(pack.GoldReward - value);
			}
		}
		
		return packId;
	}
	
	/// <summary>
	/// Same search over the gem packs by gem reward, with the same tie rule.
	/// </summary>
	public ShopPurchasePackData GetGemsPackIdClosestTo(int value)
	{
		ShopPurchasePackData packId = null;
		int minDif = int.MaxValue;
		
		foreach (ShopPurchasePackData pack in _shopGems.Values)
		{
			if (Math.Abs(pack.GemsReward - value) <= minDif)
			{
				packId = pack;
				minDif = Math.Abs(pack.GemsReward - value);
			}
		}
		
		return packId;
	}

	/// <summary>
	/// Maps a pack id to its SKU in the same search order as GetIAPWithSKU; null if the id is not
	/// found.
	/// </summary>
	public string GetSKU(string id)
	{
		foreach (ShopPurchasePackData value in _shopGems.Values)
		{
			if (value.Id.Equals(id))
			{
				return value.SKU;
			}
		}
		
		foreach (ShopPurchasePackData value in _gemsPromotions.Values)
		{
			if (value.Id.Equals(id))
			{
				return value.SKU;
			}
		}
		
		foreach (ShopArenaOfferPackData value in _arenaPromotions.Values)
		{
			if (value.Id.Equals(id))
			{
				return value.SKU;
			}
		}
		
		return null;
	}

	public bool ShouldShowOfferLabel()
	{
		// True only once an offer id is recorded and its flag is still 0.
		return (PlayerPrefs.HasKey(HasSeenArenaOfferId) && PlayerPrefs.GetInt(HasSeenArenaOfferBool) == 0);
	}

	public void ArenaOfferSeen()
	{
		// No Save call here; the flag is written to disk by the next PlayerPrefs.Save.
		PlayerPrefs.SetInt(HasSeenArenaOfferBool, 1);
	}

	/// <summary>
	/// Re-adding an offer with the same id overwrites it. A different id is stored and resets the
	/// seen flag.
	/// </summary>
	public void AddArenaOffer(ShopArenaOfferPackData offer)
	{
		_arenaPromotions[offer.Id] = offer;

		if (PlayerPrefs.HasKey(HasSeenArenaOfferId))
		{
			if (!PlayerPrefs.GetString(HasSeenArenaOfferId).Equals(offer.Id))
			{
				PlayerPrefs.SetString(HasSeenArenaOfferId, offer.Id);
				PlayerPrefs.SetInt(HasSeenArenaOfferBool, 0);	
			}
		}
		else
		{
			PlayerPrefs.SetString(HasSeenArenaOfferId, offer.Id);
			PlayerPrefs.SetInt(HasSeenArenaOfferBool, 0);
		}
		PlayerPrefs.Save();
	}
	
	public void RemoveArenaOffer(ShopArenaOfferPackData offer)
	{
		// Removes the offer from memory only; its recorded id and seen flag stay in PlayerPrefs.
		_arenaPromotions.Remove(offer.Id);
	}

	public bool HasArenaOffer()
	{
		return GetArenaOffer() != null;
	}

	public ShopArenaOfferPackData GetArenaOffer()
	{
		ShopArenaOfferPackData offer = null;
		// Keeps the last offer in enumeration order for which SecondsToCollect returns more than
		// -1; null when none qualifies, which also makes HasArenaOffer false.
		foreach (string key in _arenaPromotions.Keys)
		{
			ShopArenaOfferPackData possibleOffer = _arenaPromotions[key];
			if (MetagameUtil.SecondsToCollect(possibleOffer.TimeWhenOfferExpires, _clock) > -1)
			{
				offer = possibleOffer;
			}
		}
		return offer;
	}

}
