/*
 * Wraps a single AssetBundle with lookups for assets and scenes, plus a Loaded event that fires at
 * once for any subscriber added while a bundle is held.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AssetBundleWrapper : IAssetBundleWrapper
{
    private AssetBundle _assetBundle;
    public event System.Action Loaded {
        add {
            // When a bundle is already present, the handler runs immediately and is not stored, so
            // removing it later has no effect.
            if (_assetBundle != null) {
                value();
                return;
            }
            loaded += value; 
        }
        remove { 
            loaded -= value; 
        }
    }
    public AsyncOperation LoadOperation { get; private set; }
    private System.Action loaded;

    public AssetBundleWrapper(AssetBundle assetBundle)
    {
		_assetBundle = assetBundle;
    }
        
    public bool Contains(string assetName)
	{
        return _assetBundle.Contains(assetName);
	}

    public bool ContainsAsset(string assetName) {
        // Unlike Contains, this returns false instead of dereferencing a null bundle.
        if (_assetBundle == null) return false;
        return _assetBundle.Contains(assetName);
    }

    public bool ContainsScene(string sceneName) {
        if (_assetBundle == null) return false;
        IList<string> scenes = _assetBundle.GetAllScenePaths();
        // Matches full paths only: "Court" is looked up as "Assets/Tennis/App/Scenes/Court.unity".
        return scenes.Contains("Assets/Tennis/App/Scenes/" + sceneName + ".unity");
    }

	public object LoadAsset(string assetName)
	{
		return _assetBundle.LoadAsset (assetName);
	}
}
