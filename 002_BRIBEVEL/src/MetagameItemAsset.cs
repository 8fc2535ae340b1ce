using UnityEngine;

/// <summary>
/// ScriptableObject que contiene los assets sprite necesarios para mostrar un item en la interfaz de usuario.
/// </summary>
[CreateAssetMenu]
public class MetagameItemAsset : ScriptableObject, IItemAsset
{

    /// <summary>
    /// El identificador del item que representan estos datos. Tiene que ser único.
    /// </summary>
    [SerializeField] private string _itemId;
    
    /// <summary>
    /// El variable que contiene el nombre del asset sprite del item.
    /// </summary>
    [SerializeField] private string _itemSpriteAssetName;

    public string ItemId
    {
        get { return _itemId; }
    }

    public string ItemSpriteAssetName
    {
        get { return _itemSpriteAssetName; }
    }
}
