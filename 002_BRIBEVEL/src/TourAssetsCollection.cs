/*
 * Looks up per-tour court assets by tour id and holds the stadium camera prefab used by
 * TourAssetsFactory.
 */
using System;
using System.Collections.Generic;
using BRIBEVEL;
using UnityEngine;

public class TourAssetsCollection : MonoBehaviour
{
    [SerializeField]
    public GameObject stadiumCamera;

    [SerializeField]
    private List<TourCourtAssets> _tourCourtAssets;
    
    public string GetSceneNameById(String id)
    {
        return GetTourAssetsById(id).sceneName;
    }
    
    public string GetSceneAssetBundleById(String id)
    {
        return GetTourAssetsById(id).assetBundleName;
    }

    /// <summary>
    /// Linear scan returning the first match or null; the two helpers above dereference the result,
    /// so an unknown id throws NullReferenceException.
    /// </summary>
    public TourCourtAssets GetTourAssetsById(String id)
    {
        foreach (TourCourtAssets tourAssets in _tourCourtAssets)
        {
            if (tourAssets.tourId.Equals(id))
            {
                return tourAssets;
            }
        }
        
        return null;
    }
}
