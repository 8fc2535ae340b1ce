/*
 * Keeps serialized item asset lists, one per item kind, and answers lookups by item id. The
 * general lookup flattens all lists into one through GetAllItems and scans the result. The typed
 * lookups each search a single list and fall back to its first entry when no id is given. A
 * separate list of key/value pairs maps item types to the sprite names used for locked items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemAssetsCollection : MonoBehaviour
{

    /// <summary>
    /// Lista con todos los ScriptableObject de trajes que hay.
    /// </summary>
    [SerializeField] private List<CharacterItemAsset> _characterAssets;

    [SerializeField] private List<MetagameItemAsset> _coachAssets;

    [SerializeField] private List<MetagameItemAsset> _exerciseAssets;

    [SerializeField] private List<GripItemAsset> _gripAssets;

    [SerializeField] private List<RacquetItemAsset> _racquetAssets;

    [SerializeField] private List<ShoesItemAsset> _shoeAssets;

    [SerializeField] private List<MetagameItemAsset> _trainerAssets;

    [SerializeField] private List<StringsItemAsset> _stringsAssets;

    /// <summary>
    /// GetItemLockedShadowAssetName searches this list in order, so if a type appears twice only
    /// the first pair is used.
    /// </summary>
    [SerializeField] private List<ItemTypeShadowSpriteKeyValuePair> _lockedItemShadowAssets;

    [Serializable] public struct ItemTypeShadowSpriteKeyValuePair
    {
        public ItemType Key;
        public string   Value;
    }

    /// <summary>
    /// Returns the first asset, in GetAllItems order, whose id equals itemId, or null when none
    /// matches. If two lists share an id, the earlier list wins.
    /// </summary>
    public IItemAsset GetItemAssetById(string itemId)
    {
        foreach (IItemAsset itemAsset in GetAllItems())
        {
            if (itemAsset.ItemId.Equals(itemId))
            {
                return itemAsset;
            }
        }

        return null;
    }

    public CharacterItemAsset GetCharacterAssetById(string itemId)
	{
		// The first list entry is the default for a null or empty id, so the list must not be
		// empty. A non-empty id with no match makes Find return null instead of the default.
		CharacterItemAsset characterItemAsset = _characterAssets[0];
		if (!String.IsNullOrEmpty(itemId))
        {
			characterItemAsset = _characterAssets.Find(delegate(CharacterItemAsset cia)
			{
				return cia.ItemId.Equals(itemId);
			});
		}
		return characterItemAsset;
	}

    public GripItemAsset GetGripAssetById(string itemId)
	{
		// Same rule as GetCharacterAssetById: the first grip for an empty id, and null for an
		// unmatched one.
		GripItemAsset gripItemAsset = _gripAssets[0];
		if (!String.IsNullOrEmpty(itemId))
		{
			gripItemAsset = _gripAssets.Find(delegate(GripItemAsset gia)
			{
				return gia.ItemId.Equals(itemId);
			});
		}

		return gripItemAsset;
    }

    public RacquetItemAsset GetRacquetAssetById(string itemId)
	{
		RacquetItemAsset racquetItemAsset = _racquetAssets[0];
		if (!String.IsNullOrEmpty(itemId))
		{
			racquetItemAsset = _racquetAssets.Find(delegate (RacquetItemAsset ria)
			{
				return ria.ItemId.Equals(itemId);
			});
		}
		return racquetItemAsset;
	}

    public ShoesItemAsset GetShoesAssetById(string itemId)
	{
		ShoesItemAsset shoeItemAsset = _shoeAssets[0];
		if (!String.IsNullOrEmpty(itemId))
		{
			shoeItemAsset = _shoeAssets.Find(delegate(ShoesItemAsset sia)
			{
				return sia.ItemId.Equals(itemId);
			});
		}

		return shoeItemAsset;
    }

    public StringsItemAsset GetStringsAssetById(string itemId)
	{
		StringsItemAsset stringsItemAsset = _stringsAssets[0];
		if (!String.IsNullOrEmpty(itemId))
		{
			stringsItemAsset = _stringsAssets.Find(delegate(StringsItemAsset sia)
			{
				return sia.ItemId.Equals(itemId);
			});
		}

		return stringsItemAsset;
    }

    public string GetItemLockedShadowAssetName(ItemType type)
    {
        string shadowSpriteName = null;
        foreach (ItemTypeShadowSpriteKeyValuePair kvp in _lockedItemShadowAssets)
        {
            if (kvp.Key == type)
            {
                shadowSpriteName = kvp.Value;
                break;
            }
        }

        return shadowSpriteName;
    }

    /// <summary>
    /// Builds a fresh list on every call, in the order characters, coaches, exercises, grips,
    /// racquets, shoes, trainers, strings. That order decides which asset GetItemAssetById returns
    /// when two assets share an id.
    /// </summary>
    private List<IItemAsset> GetAllItems()
    {
        List<IItemAsset> items = new List<IItemAsset>();

        items.AddRange(_characterAssets.ToArray());
        items.AddRange(_coachAssets.ToArray());
        items.AddRange(_exerciseAssets.ToArray());
        items.AddRange(_gripAssets.ToArray());
        items.AddRange(_racquetAssets.ToArray());
        items.AddRange(_shoeAssets.ToArray());
        items.AddRange(_trainerAssets.ToArray());
        items.AddRange(_stringsAssets.ToArray());

        return items;
    }

    /// <summary>
    /// Returns the serialized list itself, not a copy, so changes made by the caller alter what
    /// later lookups see.
    /// </summary>
    public List<StringsItemAsset> GetStrings()
    {
        return _stringsAssets;
    }
}
