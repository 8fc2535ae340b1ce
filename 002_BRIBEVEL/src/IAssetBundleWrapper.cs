/*
 * One asset bundle: checks for assets and scenes, untyped asset loading, its load operation and a
 * Loaded event.
 */
using System;
using UnityEngine;

public interface IAssetBundleWrapper {
    bool ContainsAsset(string assetName);
    bool ContainsScene(string sceneName);
    object LoadAsset(string assetName);
    AsyncOperation LoadOperation { get; }
    event Action Loaded;
}
