/*
 * Downloads a JSON configuration from a remote endpoint, keeps the latest response in PlayerPrefs
 * and hands out typed sections of it by top-level key. The singleton is created after the first
 * scene loads. Awake starts the native Android wrapper, and Start begins a download and pushes any
 * stored copy to that wrapper. A successful download goes through UpdateLocalConfig, which
 * persists the text, clears the per-key object cache and raises Changed or ConfigUnchanged. Get
 * deserializes a section once and serves it from the cache until the configuration changes or
 * ForceUpdate runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using SimpleJson;
using BRIBEVEL.Core;
using UnityEngine;

namespace BRIBEVEL.Modules
{
    public class RemoteConfig : AutoCreateManager<RemoteConfig>
    {
        /// <summary>
        /// Signature of the pluggable GET transport; the callback receives a success flag and the
        /// response body. Initialize accepts a replacement; otherwise a default built on
        /// SecureNetworking.Get is installed.
        /// </summary>
        public delegate void HTTPClientGet(string url, string path, string login = null, string password = null, Action<bool, string> callback = null, NameValueCollection queryParameters = null);

        private const string _prefsKeyCacheData = "RemoteConfig.CacheData";
        /// <summary>
        /// Seconds after the last download start beyond which resuming the app triggers a refresh:
        /// 660 s is 11 minutes.
        /// </summary>
        private const float _expireTime = 660f;
        /// <summary>
        /// _downloading keeps at most one request in flight. _downloadAgain marks that the
        /// in-flight response must be thrown away and a new request sent.
        /// </summary>
        private bool _downloading;
        private bool _downloadAgain;
        private float _downloadTime;

        /// <summary>
        /// Raw config text. Reads fall back to PlayerPrefs whenever the in-memory copy is null or
        /// empty. Writes save to PlayerPrefs at once and then update memory. Both go through
        /// Instance, so the singleton's copy is used whichever object calls.
        /// </summary>
        private string _data {
            get {
                if (string.IsNullOrEmpty(Instance._dataCached))
                {
                    Instance._dataCached = PlayerPrefs.GetString(_prefsKeyCacheData);
                }
                return Instance._dataCached;
            }
            set {
                PlayerPrefs.SetString(_prefsKeyCacheData, value);
                PlayerPrefs.Save();
                Instance._dataCached = value;
            }
        }

        string _dataCached;

        RemoteConfig.HTTPClientGet httpClientGet;

        public static string ApiVersion {
            get { return "2.1.0"; }
        }
        public static event Action DownloadFinished;
        Monitor _monitor;

        /// <summary>
        /// Extra query collections appended to every download request by GetQueryParameters.
        /// </summary>
        List<NameValueCollection> _customParametersList = new List<NameValueCollection>();

        AndroidJavaClass _androidRemoteConfig;
        /// <summary>
        /// Maps a root key to the object deserialized for it; it is cleared whenever the stored
        /// text changes.
        /// </summary>
        Dictionary<string, object> _objectCache = new Dictionary<string, object>();

        public static event Action Changed;
        public static event Action ConfigUnchanged;

        /// <summary>
        /// Ignores null or empty collections and one already in the list. Stored collections are
        /// read again at each later download, so later changes to them are sent too.
        /// </summary>
        public static void AddCustomParameters(NameValueCollection customParameters)
        {
            if (customParameters != null && customParameters.Count > 0 &&
                !Instance._customParametersList.Contains(customParameters))
            {
                Instance._customParametersList.Add(customParameters);
            }
        }

        /// <summary>
        /// T needs a parameterless constructor so a default can be made when none is passed and the
        /// key is missing.
        /// </summary>
        public static T Get<T>(string rootElement, T defaultValue = null) where T : class, new()
        {
            return Instance.InstanceGet(rootElement, defaultValue);
        }

        /// <summary>
        /// Foces the update.
        /// </summary>
        public static void ForceUpdate()
        {
            // If a request is in flight, the Download call below returns at once; this flag makes
            // that request's callback drop its response and start a fresh one. Stored text and
            // cache are emptied first, so Get returns defaults until new data arrives.
            if (Instance._downloading)
            {
                Instance._downloadAgain = true;
            }

            Instance._data = string.Empty;
            Instance._objectCache.Clear();
            Instance.Download();
        }

        /// <summary>
        /// Runs after the first scene loads and sets up the default transport.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void InitializeOnLoadMethod()
        {
            Initialize();
        }

        public static void Initialize(RemoteConfig.HTTPClientGet clientGet = null)
        {
            // A supplied client replaces the current one after Reset. Without one, an existing
            // client is kept, and the default is installed only when none is set.
            if (clientGet != null)
            {
                Instance.Reset();
                Instance.httpClientGet = clientGet;
            }

            if (Instance.httpClientGet == null)
            {
                // Default transport: a null response counts as failure with empty text. Otherwise
                // success follows Response.IsSuccess (2xx or 304).
                Instance.httpClientGet = (string url, string path, string login, string password, Action<bool, string> callback, NameValueCollection queryParameters) =>
                {
                    SecureNetworking.Get(url, path, login, password, (SecureNetworking.Response response) =>
                    {
                        if (callback != null)
                        {
                            var success = response != null && response.IsSuccess;
                            var responseText = response == null ? string.Empty : response.DataAsText;

                            callback(success, responseText);
                        }
                    },
                    queryParameters);
                };
            }

            Create();
        }

        void Awake()
        {
            base.Awake();
            RemoteConfigInitialize();
        }

        /// <summary>
        /// With the default transport the response arrives later, so the copy stored by an earlier
        /// run reaches the native wrapper first. UpdateLocalConfig replaces it once the download
        /// succeeds.
        /// </summary>
        void Start()
        {
            Download();
            string data = _data;
            if (!string.IsNullOrEmpty(data))
            {
                RemoteConfigUpdateData(data);
            }
        }

        void OnApplicationPause(bool paused)
        {
            // Only on resume. For example, resuming 700 s after the last download start refreshes,
            // while 600 s does not.
            if (!paused && Time.realtimeSinceStartup - _downloadTime > _expireTime)
            {
                Download();
            }
        }

        T InstanceGet<T>(string rootElement, T defaultValue) where T : class, new()
        {
            // check cache

            object root;
            // A cached entry is reused only if it has the requested type. Otherwise the key is
            // parsed again and the entry is overwritten.
            if (_objectCache.TryGetValue(rootElement, out root) && (root is T))
            {
                return (T)root;
            }

            if (defaultValue == null)
            {
                defaultValue = new T();
            }

            // With no stored text the default is returned but not cached, so a call after data
            // arrives still parses it.
            if (string.IsNullOrEmpty(_data))
            {
                return defaultValue;
            }

            // null comes back when the key is absent or parsing failed. The default is then cached
            // for this key until the cache is cleared.
            var configObject = FindConfigRoot(_data, rootElement, defaultValue);

            if (configObject == null)
            {
                configObject = defaultValue;
            }

            _objectCache[rootElement] = configObject;
            return configObject;
        }

        public static NameValueCollection GetQueryParameters()
        {
            var queryParameters = new NameValueCollection();

            queryParameters.Add("region", Region.Id);
            queryParameters.Add("language", Region.Locale);
            queryParameters.Add("os_v", DeviceInfo.SystemVersion);
            queryParameters.Add("device_type", DeviceInfo.Model);
            queryParameters.Add("adid", Analytics.AdId);
            queryParameters.Add("activation_date", Analytics.ActivationDate);
            queryParameters.Add("fiu", Analytics.FirstInstallId);
            queryParameters.Add("fresh_install", Analytics.IsFirstSession.ToString());

            var platform = string.Empty;
            platform = "android";

            queryParameters.Add("platform", platform);
            queryParameters.Add("build_n", BRIBEVEL.Core.BuildInfo.BuildNumber);
            queryParameters.Add("lib_v", ApiVersion);
            queryParameters.Add("game_v", BRIBEVEL.Core.BuildInfo.AppVersion);
            queryParameters.Add("bundle_id", Application.identifier);

            // Merged with NameValueCollection.Add, so an existing key gains an extra value instead
            // of being replaced. CreateRequest then emits one key=value pair per value, for
            // example region twice.
            foreach (var remoteConfig in Instance._customParametersList)
            {
                queryParameters.Add(remoteConfig);
            }
            return queryParameters;
        }

        public static void UpdateLocalConfig(string newConfig)
        {
            // Plain string comparison with the stored text: an identical download raises
            // ConfigUnchanged and leaves the object cache intact.
            if (Instance._data != newConfig)
            {
                Instance._data = newConfig;
                Instance._objectCache.Clear();
                Instance.RemoteConfigUpdateData(Instance._data);
                if (Changed != null)
                {
                    Changed();
                }
            }
            else
            {
                if (RemoteConfig.ConfigUnchanged != null)
                {
                    RemoteConfig.ConfigUnchanged();
                }
            }
        }

        void Download()
        {
            // Calls made while a request is pending are dropped.
            if (_downloading)
            {
                return;
            }

            _downloading = true;
            // Records the start, not the completion, of the request; OnApplicationPause measures
            // expiry from it.
            _downloadTime = Time.realtimeSinceStartup;

            NameValueCollection queryParameters = GetQueryParameters();

            DateTime startTime = AppDateTime.UtcNow;

            httpClientGet("https://rc.remoteconfig.example", "/config", "REMOTE_CONFIG_USER", "REMOTE_CONFIG_PASSWORD", (bool success, string response) =>
            {
                _downloading = false;

                // When a refresh was requested meanwhile, this response is not applied and
                // DownloadFinished is not raised; the follow-up request's callback does that.
                if (_downloadAgain)
                {
                    _downloadAgain = false;
                    Download();
                }
                else if (success)
                {
                    // DownloadFinished fires after the Changed or ConfigUnchanged event raised
                    // inside UpdateLocalConfig. A failed download leaves the stored text
                    // untouched.
                    UpdateLocalConfig(response);

                    if (RemoteConfig.DownloadFinished != null)
                    {
                        RemoteConfig.DownloadFinished();
                    }
                }

                // Logged for every completed request, including discarded ones. The body is
                // included only on failure, and duration is in milliseconds measured from before
                // the call.
                Dictionary<string, string> parameters = new Dictionary<string, string>();

                parameters.Add("success", success.ToString());

                if (!success)
                {
                    parameters.Add("response", response);
                }

                parameters.Add("duration", ((int)(AppDateTime.UtcNow - startTime).TotalMilliseconds).ToString());

                LogMonitorEvent("download", parameters);
            }, queryParameters);
        }

        /// <summary>
        /// Parses the whole text, takes the value under rootElement, turns it back into JSON with
        /// ToString and deserializes that into T. Returns default(T) when the text is not an
        /// object, the key is missing or parsing throws; only the last case logs the full text.
        /// </summary>
        T FindConfigRoot<T>(string data, string rootElement, T defaultValue)
        {
            try
            {
                JsonObject mainObject = SimpleJson.SimpleJson.DeserializeObject(data) as JsonObject;
                object rootObject;
                if (mainObject != null && mainObject.TryGetValue(rootElement, out rootObject))
                {
                    return SimpleJson.SimpleJson.DeserializeObject<T>(rootObject.ToString(), defaultValue);
                }
            }
            catch
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("response", data);
                LogMonitorEvent("failToDeserializeResponse", parameters);
            }
            return default(T);
        }

        void LogMonitorEvent(string eventId, IDictionary<string, string> parameters = null)
        {
            // Created on first use under the name RemoteConfig and reused afterwards.
            if (_monitor == null)
            {
                _monitor = new Monitor("RemoteConfig");
            }
            _monitor.LogEvent(eventId, parameters);
        }

        /// <summary>
        /// Skipped in the editor. Elsewhere it initializes Analytics and creates the native wrapper
        /// once, passing the current Unity activity to its Init.
        /// </summary>
        void RemoteConfigInitialize()
        {
            if (Application.isEditor)
            {
                return;
            }

            Analytics.Initialize();

            if (_androidRemoteConfig == null)
            {
                _androidRemoteConfig = new AndroidJavaClass("com.bribevel.libs.remoteconfig.unity.RemoteConfigWrapper");
                using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (var activity = player.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        _androidRemoteConfig.CallStatic("Init", activity);
                    }
                }
            }
        }

        /// <summary>
        /// Hands the raw text to the native wrapper. Does nothing in the editor or before the
        /// wrapper exists.
        /// </summary>
        void RemoteConfigUpdateData(string data)
        {
            if (Application.isEditor)
            {
                return;
            }

            if (_androidRemoteConfig != null)
            {
                _androidRemoteConfig.CallStatic("SetData", data);
            }
        }

    }
}
