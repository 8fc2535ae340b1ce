/*
 * Looks up bag art by type string: a linear scan over the serialized list of MetagameBagAssets
 * returns the first entry whose bagType matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagAssetsFactory : MonoBehaviour
{
    [SerializeField]
    private List<MetagameBagAssets> _bagAssets;

    public MetagameBagAssets GetBagAssetsByType(string bagType)
    {
        foreach(var bagAsset in _bagAssets)
        {
            if (bagAsset.bagType.Equals(bagType))
            {
                return bagAsset;
            }
        }

        return null;
    }

    public Sprite GetBagSprite(string bagType)
    {
        var bagAsset = GetBagAssetsByType(bagType);
        // Gives null when no asset has that type.
        return bagAsset == null ? null : bagAsset.bagSprite;
    }
}
