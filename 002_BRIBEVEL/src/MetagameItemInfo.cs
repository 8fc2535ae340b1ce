/*
 * Holds an item's display name key, rarity, type, category flags, unlock tour id and per-level
 * upgrade requirements, read from a metagame JSON object. The upgrade list is indexed by the
 * current level: entry n gives the copies needed to move up from level n. Both
 * GetCopiesForNextLevel and IsUpgradeAvailable check the level against the list's count before
 * indexing.
 */
using System;
using System.Collections.Generic;
using Entitas;
using CustomExtensions;

/// <summary>
/// Contiene la información para mostrar en la tienda metagame de un itemconfig
/// </summary>
public class MetagameItemInfo
{
	private ItemRarity _itemRarity;
	private ItemType _itemType;
	private MetagameItemCategory _category;
	private List<MetagameItemUpgradeInfo> _upgradeInfo;
	private string _displayNameKey;
	private string _unlockTourId;

	public string DisplayNameKey { get { return _displayNameKey; } }
	public ItemRarity Rarity { get { return _itemRarity; } }
	public ItemType Type { get { return _itemType; } }
	public MetagameItemCategory Category { get { return _category; } }
	public string UnlockTourId { get { return _unlockTourId; } }

	public MetagameItemInfo()
	{
		// With no upgrades, HasUpgrades returns false, GetCopiesForNextLevel returns -1 and
		// IsUpgradeAvailable returns false.
		_upgradeInfo = new List<MetagameItemUpgradeInfo>();
	}

	public MetagameItemInfo(SimpleJson.JsonObject metagameInfo)
	{
		string displayName = metagameInfo.Get<string>("name");
		string tour = metagameInfo.Get<string>("tour");
		ItemRarity rarity 		= (ItemRarity)metagameInfo.Get<int>("rarity");
		ItemType type 			= (ItemType)metagameInfo.Get<int>("type");
		int category 			= metagameInfo.Get<int>("category");

		List<MetagameItemUpgradeInfo> upgrades = new List<MetagameItemUpgradeInfo>();
		foreach(SimpleJson.JsonObject jsonObj in (SimpleJson.JsonArray)metagameInfo["upgrades"])
		{
			upgrades.Add(new MetagameItemUpgradeInfo(jsonObj));
		}

		Setup(displayName, rarity, type, category, upgrades, tour);
	}

	public MetagameItemUpgradeInfo GetMetagameItemUpgradeInfo(int level)
	{
		return _upgradeInfo[level];
	}

	public bool HasUpgrades()
	{
		return _upgradeInfo.Count > 0;
	}

	/// <summary>
	/// With two upgrade entries, levels 0 and 1 return those entries' quantities, and level 2 or
	/// higher returns -1.
	/// </summary>
	public int GetCopiesForNextLevel(int currentLevel)
	{
		if (_upgradeInfo.Count <= currentLevel)
		{
			return -1;
		}
		else
		{
			return _upgradeInfo[currentLevel].Quantity;
		}
	}

	public bool IsUpgradeAvailable(int currentLevel, int copiesOwned)
	{
		if (currentLevel > _upgradeInfo.Count - 1)
		{
			return false;
		}
		MetagameItemUpgradeInfo upgradeInfo = GetMetagameItemUpgradeInfo(currentLevel);
		// Example: 3 copies against a quantity of 5 gives false, and 5 copies gives true.
		return copiesOwned >= upgradeInfo.Quantity;
	}


	private void Setup(string displayName, ItemRarity rarity, ItemType itemType, int category, List<MetagameItemUpgradeInfo> upgradeInfo, string tourId)
	{
		_itemRarity = rarity;
		_itemType = itemType;
		_category = new MetagameItemCategory(category);
		_upgradeInfo = upgradeInfo;
		_displayNameKey = displayName;
		_unlockTourId = tourId;
	}

	public void Fake(int amountAlready)
	{
		_unlockTourId = "Tour" + amountAlready;
	}

	public MetagameItemInfo ShallowCopy()
	{
		// The clone shares the upgrade list and the category object; only the top-level fields
		// become independent. That is enough for Fake's change of the tour id.
		return (MetagameItemInfo)this.MemberwiseClone();
	}
}
