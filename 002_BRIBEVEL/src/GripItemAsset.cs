/*
 * Serialized asset record with an item id, a sprite asset name and a material asset name. It is
 * readable through IItemAsset, so ItemAssetsCollection can find it by id.
 */
using UnityEngine;

public class GripItemAsset : ScriptableObject, IItemAsset
{
    [SerializeField] private string _itemId;

    [SerializeField] private string _itemSpriteAssetName;

    [SerializeField] private string _materialAssetName;

    public string ItemId
    {
        get { return _itemId; }
    }

    public string ItemSpriteAssetName
    {
        get { return _itemSpriteAssetName; }
    }

    public string MaterialAssetName
    {
        get { return _materialAssetName; }
    }
}
