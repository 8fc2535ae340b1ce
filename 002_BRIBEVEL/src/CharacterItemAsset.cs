/*
 * Editor-serialized data asset for a character item that holds three asset names: item sprite,
 * prefab and end-game sprite. ItemAssetsFactory loads assets by these names from the items bundle,
 * and the properties only read the serialized fields.
 */
using UnityEngine;

public class CharacterItemAsset : ScriptableObject, IItemAsset
{
	[SerializeField]
	private string _itemId;
    
	[SerializeField]
	private string _itemSpriteAssetName;
    
	[SerializeField]
	private string _prefabAssetName;
    
	[SerializeField]
	private string _endGameSpriteAssetName;

	public string ItemId
	{
		get { return _itemId; }
	}
    
	public string ItemSpriteAssetName
	{
		get { return _itemSpriteAssetName; }
	}
    
	public string PrefabAssetName
	{
		get { return _prefabAssetName; }
	}
    
	public string EndGameSpriteAssetName
	{
		get { return _endGameSpriteAssetName; }
	}
}
