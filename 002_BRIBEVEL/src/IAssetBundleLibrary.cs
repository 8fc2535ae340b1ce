/*
 * Access to six named asset bundles. LoadEssentials calls back when the essential bundles are
 * ready and returns load progress, and remote bundles are loaded by name through a web request or
 * checked for download.
 */
using System;
using UnityEngine.Networking;

public interface IAssetBundleLibrary {
    IAssetBundleWrapper BundleViewPrefabs { get; }
    IAssetBundleWrapper BundleTennisCourtPrefabs { get; }
    IAssetBundleWrapper BundleGameplayPrefabs { get; }
    IAssetBundleWrapper BundleGameplayParameters { get; }
    IAssetBundleWrapper BundleItemAssets { get; }
    IAssetBundleWrapper BundleEmojiAssets { get; }
    ILoadProgress LoadEssentials(Action completion);
    UnityWebRequestAsyncOperation LoadRemoteBundle(string name, Action completion);
    bool IsRemoteSceneDownloaded(string name);
}
