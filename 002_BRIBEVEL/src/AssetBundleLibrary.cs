/*
 * Loads the game's local asset bundles from the streaming assets folder and downloads scene
 * bundles from a remote server, wrapping each loaded AssetBundle in an AssetBundleWrapper.
 * getInstance hands out a single shared instance. LoadEssentials must run before the remote scene
 * methods, because it creates the BundlesRemoteScenes dictionary that they read and write. Calling
 * LoadEssentials again replaces that dictionary. Local bundles go through the AsyncLoader as one
 * batch, and each bundle property stays null until its own load operation completes. Remote
 * downloads go through UnityWebRequest, and MakeRequest turns each finished request into a bundle,
 * or into null on failure.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

public class AssetBundleLibrary : IAssetBundleLibrary {

    /// <summary>
    /// Key that names the essential bundle batch when it is handed to the AsyncLoader.
    /// </summary>
    private const string assetBundlesTasksProgressTaskKey = "asset_bundles_essential_progress";

    /// <summary>
    /// Shared instance; it is created on the first getInstance call and returned by every later
    /// call.
    /// </summary>
    private static AssetBundleLibrary _library;
    private AsyncLoader _asyncLoader;

    private IAssetBundleWrapper _bundleWrapperViewsPrefabs;
    private IAssetBundleWrapper _bundleWrapperTennisCourtPrefabs;
    private IAssetBundleWrapper _bundleWrapperGameplayPrefabs;
    private IAssetBundleWrapper _bundleWrapperGameplayParametersPrefabs;
    private IAssetBundleWrapper _bundleWrapperTutorialGameplayPrefabs;
    private IAssetBundleWrapper _bundleWrapperItemAssets;
    private IAssetBundleWrapper _bundleWrapperEmojiAssets;

    public IAssetBundleWrapper BundleViewPrefabs => _bundleWrapperViewsPrefabs;
    public IAssetBundleWrapper BundleTennisCourtPrefabs => _bundleWrapperTennisCourtPrefabs;
    public IAssetBundleWrapper BundleGameplayPrefabs => _bundleWrapperGameplayPrefabs;
    public IAssetBundleWrapper BundleGameplayParameters => _bundleWrapperGameplayParametersPrefabs;
    public IAssetBundleWrapper BundleItemAssets => _bundleWrapperItemAssets;
    public IAssetBundleWrapper BundleEmojiAssets => _bundleWrapperEmojiAssets;
    /// <summary>
    /// Remote scene bundles, keyed by the name passed to LoadRemoteBundle; this is null until
    /// LoadEssentials runs.
    /// </summary>
    public IDictionary<string, IAssetBundleWrapper> BundlesRemoteScenes { get; set; }

    /// <summary>
    /// The asyncLoader argument is used only on the first call; later calls ignore it and return
    /// the existing instance.
    /// </summary>
    public static AssetBundleLibrary getInstance(AsyncLoader asyncLoader) {
        if (_library == null) {
            _library = new AssetBundleLibrary(asyncLoader);
        }
        return _library;
    }

    private AssetBundleLibrary(AsyncLoader asyncLoader) {
        this._asyncLoader = asyncLoader;
    }

    /// <summary>
    /// Queues all six local bundles as one high-priority batch and returns its progress. completion
    /// goes to the loader unchanged, and each OnCompleted handler stores its bundle in the matching
    /// field as that bundle finishes.
    /// </summary>
    public ILoadProgress LoadEssentials(Action completion) {
        BundlesRemoteScenes = new Dictionary<string, IAssetBundleWrapper>();
        
        var viewsPrefabsPath = Path.Combine(Application.streamingAssetsPath, "viewsassetbundle");
        var viewsPrefabsOperation = new AsyncOperationData(viewsPrefabsPath, 0);
        // The loader must deliver an AssetBundleCreateRequest here, or the cast throws; the same
        // holds for the five handlers below.
        viewsPrefabsOperation.OnCompleted += (operation) => {
            _bundleWrapperViewsPrefabs = new AssetBundleWrapper(((AssetBundleCreateRequest)operation).assetBundle);
        };

        var tennisCourtPrefabsPath = Path.Combine(Application.streamingAssetsPath, "tenniscourtsassetbundle");
        var tennisCourtPrefabsOperation = new AsyncOperationData(tennisCourtPrefabsPath, 0);
        tennisCourtPrefabsOperation.OnCompleted += (operation) => {
            _bundleWrapperTennisCourtPrefabs = new AssetBundleWrapper(((AssetBundleCreateRequest)operation).assetBundle);
        };

        var gameplayPrefabsPath = Path.Combine(Application.streamingAssetsPath, "gameplayassetbundle");
        var gameplayPrefabsOperation = new AsyncOperationData(gameplayPrefabsPath, 0);
        gameplayPrefabsOperation.OnCompleted += (operation) => {
            _bundleWrapperGameplayPrefabs = new AssetBundleWrapper(((AssetBundleCreateRequest)operation).assetBundle);
        };

        var gameplayParametersPrefabsPath = Path.Combine(Application.streamingAssetsPath, "gameplayparametersassetbundle");
        var gameplayParametersPrefabsOperation = new AsyncOperationData(gameplayParametersPrefabsPath, 0);
        gameplayParametersPrefabsOperation.OnCompleted += (operation) => {
            _bundleWrapperGameplayParametersPrefabs = new AssetBundleWrapper(((AssetBundleCreateRequest)operation).assetBundle);
        };

        var itemsPrefabsPath = Path.Combine(Application.streamingAssetsPath, "itemsassetbundle");
        var itemsPrefabsOperation = new AsyncOperationData(itemsPrefabsPath, 0);
        itemsPrefabsOperation.OnCompleted += (operation) => {
            _bundleWrapperItemAssets = new AssetBundleWrapper(((AssetBundleCreateRequest)operation).assetBundle);
        };

        var emojiPrefabsPath = Path.Combine(Application.streamingAssetsPath, "emojiassetbundle");
        var emojiPrefabsOperation = new AsyncOperationData(emojiPrefabsPath, 0);
        emojiPrefabsOperation.OnCompleted += (operation) => {
            _bundleWrapperEmojiAssets = new AssetBundleWrapper(((AssetBundleCreateRequest)operation).assetBundle);
        };

        var loadProgress = _asyncLoader.LoadAssetBundlesAsyncHighPriority(assetBundlesTasksProgressTaskKey,
                                                                          completion,
                                                                          viewsPrefabsOperation,
                                                                          tennisCourtPrefabsOperation,
                                                                          gameplayPrefabsOperation,
                                                                          gameplayParametersPrefabsOperation,
                                                                          itemsPrefabsOperation, emojiPrefabsOperation);

        return loadProgress;
    }
    /// <summary>
    /// Downloads the bundle called name from the remote folder for this platform and build, then
    /// stores it under name. completion is called only on success; a failed download is logged and
    /// completion is never called.
    /// </summary>
    public UnityWebRequestAsyncOperation LoadRemoteBundle(string name, Action completion) {

        UnityWebRequestAsyncOperation operation = MakeRequest(
             loadOperationGen: () => {
                 // If BuildNumber does not parse, TryParse leaves version at 0, so both the URL
                 // and the cache version use 0.
                 uint.TryParse(BRIBEVEL.Core.BuildInfo.BuildNumber, out uint version);
                 // For example, build 57 and name "court" give bundlesUrl, then the platform, then
                 // "/57/court".
                 var url = $"{Defines.bundlesUrl}{Defines.platform}/{version}/{name}";
                 Logger.Log("Send download scene request: " + url);
                 // Passing the build number as the version makes Unity's bundle cache key its copy
                 // on that build; a CRC of 0 skips the checksum check.
                 return UnityWebRequestAssetBundle.GetAssetBundle(url, version, 0).SendWebRequest();
             },
             completion: (assetBundle) => {
                 if (assetBundle == null) return;
                 // Dictionary.Add throws if name is already stored, so a repeat download of the
                 // same name fails here; IsRemoteSceneDownloaded reports whether name is present.
                 BundlesRemoteScenes.Add(name, new AssetBundleWrapper(assetBundle));
                 // The bundle must hold at least one scene, or indexing the first scene path
                 // throws before completion runs.
                 var sceneName = Path.GetFileNameWithoutExtension(assetBundle.GetAllScenePaths()[0]);
                 Debug.LogWarning("Scene path: " + sceneName);
                 completion();
             }
         );
        return operation;
    }
    public bool IsRemoteSceneDownloaded(string name) {
        return BundlesRemoteScenes.ContainsKey(name);
    }

    /// <summary>
    /// Starts the request built by loadOperationGen and attaches a handler. The handler passes
    /// completion the downloaded bundle, or null on a network or HTTP error.
    /// </summary>
    private UnityWebRequestAsyncOperation MakeRequest(Func<UnityWebRequestAsyncOperation> loadOperationGen, Action<AssetBundle> completion) {

        UnityWebRequestAsyncOperation operation = loadOperationGen();
        operation.completed += (op) => {
            UnityWebRequest request = ((UnityWebRequestAsyncOperation)op).webRequest;
            if (request.isNetworkError || request.isHttpError) {
                Logger.Log("Error on downloading remote scene: " + request.error);
                completion(null);
            } else {
                AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(request);
                completion(bundle);
            }
            // The request is disposed after completion returns, so completion must work from the
            // bundle and not from the request.
            request.Dispose();
        };
        return operation;
    }
}
