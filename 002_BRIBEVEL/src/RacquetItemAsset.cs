/*
 * Editor-authored asset naming a racquet item's id and the asset names of its sprite, frame and
 * material. Unity sets the serialized private fields, and code reads them through the properties.
 */
using UnityEngine;

public class RacquetItemAsset : ScriptableObject, IItemAsset
{
  [SerializeField]
  private string _itemId;
  public string ItemId { get { return _itemId; } }
  [SerializeField]
  private string _itemSpriteAssetName;
  public string ItemSpriteAssetName { get { return _itemSpriteAssetName; } }
  [SerializeField]
  private string _racquetFrameAssetName;
  public string RacquetFrameAssetName { get { return _racquetFrameAssetName; } }
  [SerializeField]
  private string _materialAssetName;
  public string MaterialAssetName { get { return _materialAssetName; } }
}
