/*
 * Editor-authored asset naming a shoes item's id, sprite and material asset names. Unity fills the
 * serialized fields, which are exposed read-only.
 */
using UnityEngine;

public class ShoesItemAsset : ScriptableObject, IItemAsset
{
  [SerializeField]
  private string _itemId;
  public string ItemId { get { return _itemId; } }
  [SerializeField]
  private string _itemSpriteAssetName;
  public string ItemSpriteAssetName { get { return _itemSpriteAssetName; } }

  [SerializeField]
  private string _materialAssetName;
  public string MaterialAssetName { get { return _materialAssetName; } }
}
