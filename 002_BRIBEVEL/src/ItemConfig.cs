/*
 * Describes one item: its id, its metagame info, its fixed physics and a list of physics values
 * indexed by level. The JSON constructor splits an item object into these parts and builds each
 * one, and both constructors store them through Setup. Level queries rely on that list: level n is
 * element n, and the highest level is the last index. GetAttributeDelta compares two neighbouring
 * entries to show what one upgrade changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemConfig
{
	private MetagameItemInfo _metagameInfo;
	private List<PhysicsItemInfo> _physicsInfoList;
	private ConstantPhysicsItemInfo _constantPhysicsItemInfo;
	private string _itemId;

	public string Id { get { return _itemId; } }
	public MetagameItemInfo MetagameInfo { get { return _metagameInfo; } }

	public ItemConfig(SimpleJson.JsonObject item)
	{
		string itemId = (string)item["id"];
		// The order of the "physics" array sets the levels: its first object becomes level 0.
		SimpleJson.JsonArray physicsArray = (SimpleJson.JsonArray)item["physics"];
		// A missing "non_upgradable_physics" key yields an empty object, so the constant physics
		// get the defaults from ConstantPhysicsItemInfo's reads.
		SimpleJson.JsonObject nonUpgradablePhysics = item.ContainsKey("non_upgradable_physics")
			? (SimpleJson.JsonObject)item["non_upgradable_physics"] : new SimpleJson.JsonObject();

		SimpleJson.JsonObject itemMetagameInfoJson = (SimpleJson.JsonObject)item["metagame"];
		List<PhysicsItemInfo> itemPhysicsInfo = new List<PhysicsItemInfo>();
		foreach (SimpleJson.JsonObject physicInfo in physicsArray)
		{
			itemPhysicsInfo.Add(new PhysicsItemInfo(physicInfo));
		}

		Setup(itemId, new MetagameItemInfo(itemMetagameInfoJson),
			new ConstantPhysicsItemInfo(nonUpgradablePhysics), itemPhysicsInfo);

	}

	public ItemConfig(string itemId, MetagameItemInfo metagameInfo, ConstantPhysicsItemInfo constantPhysics, List<PhysicsItemInfo> physicsInfoList)
	{
		Setup(itemId, metagameInfo, constantPhysics, physicsInfoList);
	}

	/// <summary>
	/// Subtracts the physics at fromLevel from those at the next level. GetNextLevel clamps at the
	/// top, so with three entries (max level 2) a fromLevel of 2 compares entry 2 with itself and
	/// every field of the result is 0.
	/// </summary>
	public PhysicsItemInfo GetAttributeDelta(int fromLevel)
	{
		PhysicsItemInfo physics0 = GetPhysics(fromLevel);
		PhysicsItemInfo physics1 = GetPhysics(GetNextLevel(fromLevel));
		PhysicsItemInfo delta = new PhysicsItemInfo(
				physics1.PowerServe 		- physics0.PowerServe,
				physics1.PowerBackhand 		- physics0.PowerBackhand,
				physics1.PowerForehand 		- physics0.PowerForehand,
				physics1.PowerVolley 		- physics0.PowerVolley,
				physics1.AccuracyServe 		- physics0.AccuracyServe,
				physics1.AccuracyBackhand 	- physics0.AccuracyBackhand,
				physics1.AccuracyForehand 	- physics0.AccuracyForehand,
				physics1.AccuracyVolley 	- physics0.AccuracyVolley,
				physics1.Speed 				- physics0.Speed,
				physics1.Stamina 			- physics0.Stamina,
				physics1.ResponseTime 		- physics0.ResponseTime,
				physics1.MaxRecoverTime 	- physics0.MaxRecoverTime,
				physics1.MinRecoverTime 	- physics0.MinRecoverTime
			);

		return delta;
	}

	public bool IsUpgradeAvailable(int currentLevel, int copiesOwned)
	{
		return _metagameInfo.IsUpgradeAvailable(currentLevel, copiesOwned);
	}

	/// <summary>
	/// Retorna los datos fisicos del item en el nivel indicado.
	/// </summary>
	/// <param name="level"></param>
	/// <returns>PhysicsItemInfo</returns>
	public PhysicsItemInfo GetPhysics(int level)
	{
		return _physicsInfoList[level];
	}

	public ConstantPhysicsItemInfo GetConstantPhysics()
	{
		return _constantPhysicsItemInfo;
	}

	public int GetNextLevel(int level)
	{
		int result = level + 1;

		// Clamps only at the top, to GetMaxLevel. There is no lower clamp, so a negative level
		// stays negative: -3 gives -2.
		if(result > GetMaxLevel())
		{
			result = GetMaxLevel();
		}
		return result;
	}

	public int GetMaxLevel()
	{
		return _physicsInfoList.Count-1;
	}

	private void Setup(string itemId, MetagameItemInfo metagameInfo, ConstantPhysicsItemInfo constantPhysics, List<PhysicsItemInfo> physicsInfoList)
	{
		_metagameInfo = metagameInfo;
		_physicsInfoList = physicsInfoList;
		_constantPhysicsItemInfo = constantPhysics;
		_itemId = itemId;
	}

	public ItemConfig	ShallowCopy()
	{
		// MemberwiseClone leaves the physics list and the constant physics shared between the copy
		// and this instance.
		ItemConfig newItemConfig = (ItemConfig)this.MemberwiseClone();
		// The copy gets its own metagame info object, so changes to it leave the source's alone.
		newItemConfig._metagameInfo = _metagameInfo.ShallowCopy();
		return newItemConfig;
	}

	public void Fake(int amountAlready)
	{
		_itemId = Guid.NewGuid().ToString();
		_metagameInfo.Fake(amountAlready);
	}
}
