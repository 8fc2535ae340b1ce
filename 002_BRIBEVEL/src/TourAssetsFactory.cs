/*
 * Builds a tour's main menu arena: finds its asset names in the collection, instantiates the arena
 * prefab from the asset bundle, and parents a stadium camera copy under it.
 */
using BRIBEVEL;
using UnityEngine;
using Object = UnityEngine.Object;

public class TourAssetsFactory
{
    private IAssetBundleWrapper _tourAssetBundle;

    private TourAssetsCollection _tourAssetsCollection;

    public TourAssetsFactory(IAssetBundleWrapper tourAssetBundle, TourAssetsCollection tourAssetsCollection)
    {
        _tourAssetBundle = tourAssetBundle;
        _tourAssetsCollection = tourAssetsCollection;
    }

    public GameObject GetMainMenuArena(string tourId)
    {
        TourCourtAssets tourAssets = _tourAssetsCollection.GetTourAssetsById(tourId);
        
        var arena = Object.Instantiate((GameObject)_tourAssetBundle.LoadAsset(tourAssets.mainMenuArenaName));

        // worldPositionStays true keeps the camera's prefab world pose rather than offsetting it
        // by the arena's transform.
        Object.Instantiate(_tourAssetsCollection.stadiumCamera, arena.transform, true);
        
        return arena;
    }
}
