/*
 * Turns item ids into loaded assets. Each id's type comes from the item config, the asset record
 * comes from ItemAssetsCollection, and textures, materials and prefabs are loaded by name from the
 * items asset bundle. Sprite getters wrap whole textures. Material and object getters return new
 * instances. AssembleCharacter combines racquet, grip, strings and shoes onto a character
 * instance.
 */
using System;
using Pitaya;
using UnityEngine;
using Object = UnityEngine.Object;

public class ItemAssetsFactory 
{
    private IAssetBundleWrapper _itemsAssetBundle;
    private ItemAssetsCollection _itemAssetsCollection;
    private ItemConfigCollection _itemConfigCollection;
    
    public ItemAssetsFactory( IAssetBundleWrapper itemsAssetBundle,
        ItemAssetsCollection itemAssetsCollection, ItemConfigCollection itemConfigCollection)
    {
        _itemsAssetBundle = itemsAssetBundle;
        _itemAssetsCollection = itemAssetsCollection;
        _itemConfigCollection = itemConfigCollection;
    }
    
    /// <summary>
    /// Each id is routed by its configured type into one slot. A later id of the same type
    /// overwrites an earlier one, and types outside the five cases are ignored.
    /// </summary>
    public EquippedVisualItemAssets GetEquippedVisualItemAssets(string[] itemIds)
    {
        EquippedVisualItemAssets assets = new EquippedVisualItemAssets();
        foreach (string itemId in itemIds)
        {
            switch (_itemConfigCollection.GetItemConfig(itemId).MetagameInfo.Type)
            {
                case ItemType.CHARACTER:
                    assets.Character = _itemAssetsCollection.GetCharacterAssetById(itemId);
                    break;
                case ItemType.RACKET:
                    assets.Racquet = _itemAssetsCollection.GetRacquetAssetById(itemId);
                    break;
                case ItemType.GRIP:
                    assets.Grip = _itemAssetsCollection.GetGripAssetById(itemId);
                    break;
                case ItemType.SHOES:
                    assets.Shoes = _itemAssetsCollection.GetShoesAssetById(itemId);
                    break;
                case ItemType.STRING:
                    assets.Strings = _itemAssetsCollection.GetStringsAssetById(itemId);
                    break;
            }
        }
        return assets;
    }

    /// <summary>
    /// The slots should all be filled: Character is read directly, and the other four are passed to
    /// getters that read their asset names.
    /// </summary>
    public GameObject GetCharacterPrefab(EquippedVisualItemAssets equippedVisual)
    {
	    GameObject gameObject = AssembleCharacter(equippedVisual.Character.PrefabAssetName, equippedVisual.Racquet,
		    equippedVisual.Grip, equippedVisual.Strings, equippedVisual.Shoes);
        return gameObject;
    }
    
    public GameObject GetCharacterPrefab(string[] itemIds)
    {
        EquippedVisualItemAssets assets = GetEquippedVisualItemAssets(itemIds);
        return GetCharacterPrefab(assets);
    }
    
    public Sprite GetItemSprite(string itemId)
    {
        return GetItemSprite(_itemAssetsCollection.GetItemAssetById(itemId));
    }
    
    /// <summary>
    /// The callback runs synchronously before this method returns.
    /// </summary>
    public void GetItemSprite(string itemId, Action<Sprite> callback)
    {
        IItemAsset itemAsset = _itemAssetsCollection.GetItemAssetById(itemId);
        
        // The sprite covers the whole texture, with a centred pivot and 100 pixels per unit. The
        // same recipe is used by every sprite getter here.
        Texture2D spriteTexture = (Texture2D) _itemsAssetBundle.LoadAsset(itemAsset.ItemSpriteAssetName);
        Sprite sprite = Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), 
            new Vector2(0.5f, 0.5f), 100.0f);
        
        callback( sprite);
    }
    
    /// <summary>
    /// Loads the placeholder shadow texture registered for a whole item type rather than for a
    /// single item.
    /// </summary>
    public Sprite GetLockedItemShadowSprite(ItemType type)
    {
        Texture2D spriteTexture = (Texture2D) _itemsAssetBundle.LoadAsset( _itemAssetsCollection.GetItemLockedShadowAssetName( type));
        Sprite sprite = Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), 
            new Vector2(0.5f, 0.5f), 100.0f);
        return sprite;
    }

    public Sprite GetCharacterSprite(string itemId)
    {
        return GetCharacterSprite(_itemAssetsCollection.GetCharacterAssetById(itemId));
    }
    
    public Material GetRacquetMaterial(string itemId)
    {
        return GetRacquetMaterial( _itemAssetsCollection.GetRacquetAssetById( itemId));
    }
    
    public GameObject GetRacquetFrame(string itemId)
    {
        return GetRacquetFrame( _itemAssetsCollection.GetRacquetAssetById( itemId));
    }
    
    public Material GetShoesMaterial(string itemId)
    {
        return GetShoesMaterial( _itemAssetsCollection.GetShoesAssetById( itemId));
    }

    public void GetItemSprite(IItemAsset itemAsset, Action<Sprite> completion)
    {
        Texture2D spriteTexture = (Texture2D) _itemsAssetBundle.LoadAsset(itemAsset.ItemSpriteAssetName);
        Sprite sprite = Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), 
            new Vector2(0.5f, 0.5f), 100.0f);
        completion(sprite);
    }
    
    public Sprite GetItemSprite(IItemAsset itemAsset)
    {
        Texture2D spriteTexture = (Texture2D) _itemsAssetBundle.LoadAsset(itemAsset.ItemSpriteAssetName);
        Sprite sprite = Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), 
            new Vector2(0.5f, 0.5f), 100.0f);
        return sprite;
    }
    
    /// <summary>
    /// Uses the end-game sprite name rather than the item sprite name.
    /// </summary>
    public Sprite GetCharacterSprite(CharacterItemAsset itemAsset)
    {
        Texture2D spriteTexture = (Texture2D) _itemsAssetBundle.LoadAsset(itemAsset.EndGameSpriteAssetName);
        Sprite sprite = Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), 
            new Vector2(0.5f, 0.5f), 100.0f);
        return sprite;
    }

    public Material GetRacquetMaterial(RacquetItemAsset itemAsset)
    {
        // Instantiate returns a separate copy, so tinting or assigning this material does not
        // alter the asset stored in the bundle.
        return Object.Instantiate( _itemsAssetBundle.LoadAsset( itemAsset.MaterialAssetName) as Material);
    }

    public GameObject GetRacquetFrame(RacquetItemAsset itemAsset)
    {
        return Object.Instantiate( _itemsAssetBundle.LoadAsset( itemAsset.RacquetFrameAssetName) as GameObject);
    }

    public Material GetShoesMaterial(ShoesItemAsset itemAsset)
    {
        return Object.Instantiate( _itemsAssetBundle.LoadAsset( itemAsset.MaterialAssetName) as Material);
    }

    public Material GetStringsMaterial(StringsItemAsset itemAsset)
    {
        return Object.Instantiate( _itemsAssetBundle.LoadAsset( itemAsset.MaterialAssetName) as Material);
    }

    public Material GetGripMaterial(GripItemAsset gripItemAsset)
    {
        return Object.Instantiate( _itemsAssetBundle.LoadAsset( gripItemAsset.MaterialAssetName) as Material);
    }
    
    /// <summary>
    /// Each call builds fresh instances. The three racquet materials are created first and applied
    /// to a new frame through its RacquetCustomization, then the shoes material is loaded. Finally
    /// a new character is instantiated and given the racquet and shoes through its
    /// CharacterCustomization. The caller owns the returned object.
    /// </summary>
    private GameObject AssembleCharacter(string characterPrefabName, RacquetItemAsset racquetItemAsset, GripItemAsset gripItemAsset, StringsItemAsset stringsItemAsset,
	    ShoesItemAsset shoesItemAsset)
    {
	    Material racquetMaterial = GetRacquetMaterial(racquetItemAsset);
	    Material stringMaterial = GetStringsMaterial(stringsItemAsset);
	    Material gripMaterial = GetGripMaterial(gripItemAsset);
	    GameObject racqueteObj = GetRacquetFrame(racquetItemAsset);
	    // The frame object must carry a RacquetCustomization component, and the character must
	    // carry a CharacterCustomization component.
	    racqueteObj.GetComponent<RacquetCustomization>().SetRacquetMaterials( gripMaterial, racquetMaterial, stringMaterial);
	    
	    Material shoesMaterial = GetShoesMaterial(shoesItemAsset);
	    
	    // Despite the GetCharacterPrefab naming, what is returned is a live scene instance, not
	    // the bundle asset.
	    GameObject prefabObj = Object.Instantiate(_itemsAssetBundle.LoadAsset(characterPrefabName) as GameObject);
	    var characterCustomization = prefabObj.GetComponent<CharacterCustomization>();
	    characterCustomization.SetRacquet( racqueteObj);
	    characterCustomization.SetShoesMaterials( shoesMaterial);

	    return prefabObj;
    }
}
