/*
 * Keeps two key/value string tables, English and one selected language, built from JSON files
 * shipped in StreamingAssets/Localization and downloaded copies in
 * persistentDataPath/RemoteLocalization. Downloaded values override the shipped ones key by key.
 * Initialize must run first: it sets both folders, reads the build-time metadata and installs an
 * empty English table, which is what Initialized tests. LoadLanguageStrings then fills the tables,
 * and GetLocalizedString looks in the selected table, then English, then returns the key.
 * SetPreferredLanguage swaps the selected table, and DownloadStrings asks RemoteAssetsClient for a
 * newer file, chosen by comparing bribevel_i18n_version entries, and merges it in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

using JetBrains.Annotations;

using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.Networking;

using Debug = UnityEngine.Debug;

namespace BRIBEVEL.Modules
{
    /// <summary>Manages the game's localization</summary>
    [ExecuteInEditMode]
    public partial class LocalizationManager : MonoBehaviour
    {
        private static LocalizationManager _instance;

        public static LocalizationManager Instance
        {
            get
            {
                // The UnityEngine.Object bool conversion is used, so a destroyed component counts
                // as missing and starts a new scene search.
                if (_instance)
                    return _instance;

                // Try to find it in the scene
                _instance = FindObjectOfType<LocalizationManager>();
                if (_instance)
                    return _instance;

                // With no LocalizationManager in the scene, null is returned, and every later
                // access searches and warns again.
                DLogWarn("Instance is null. Make sure that the LocalizationManager class is located on the Scene.");

                return _instance;
            }
        }

        #region Settings
        /// <summary>
        /// Id of the fallback table. Selecting this language loads no second table.
        /// </summary>
        private const string EnglishLangId = "en-US";

        /// <summary>
        /// Both folders are set only by Initialize. Every read that combines them needs Initialize
        /// to have run, since Path.Combine rejects a null path.
        /// </summary>
        private string StringsPath { get; set; } // Path to strings
        public string DownloadedStringsPath { get; private set; } // Path to downloaded strings
        private const string KeyLocalizationSelectedLanguage = "Localization.SelectedLanguage";

        /// <summary>
        /// Null or empty means not read yet, so an empty stored preference is read from PlayerPrefs
        /// again on every get.
        /// </summary>
        private string _selectedLanguageCache;
        public string SelectedLanguage
        {
            get
            {
                if (string.IsNullOrEmpty(_selectedLanguageCache))
                    _selectedLanguageCache = PlayerPrefs.GetString(KeyLocalizationSelectedLanguage, "");
                return _selectedLanguageCache;
            }
            private set
            {
                // The comparison is against the cache field. If the cache is still empty, a value
                // equal to the stored one is written again.
                if (_selectedLanguageCache == value)
                    return; // Don't do anything if the value is the same
                // Persists the choice so later sessions read it back through the getter.
                PlayerPrefs.SetString(KeyLocalizationSelectedLanguage, value);
                _selectedLanguageCache = value;
            }
        }

        #endregion

        #region Variables
        /// <summary>
        /// Result reported by DownloadStrings. SameLanguage or DifferentLanguage follows a
        /// completed download, depending on whether the returned language matches the request.
        /// AlreadyDownloaded means no download was needed, and NotFound and Timeout match those
        /// server results. UnexpectedError covers internal, unauthorized and unresolved-host errors
        /// and is also the starting value.
        /// </summary>
        public enum DownloadStatus
        {
            SameLanguage,
            DifferentLanguage,
            AlreadyDownloaded,
            LatestLocal,
            NotFound,
            Timeout,
            UnexpectedError
        }

        /// <summary>
        /// Set from the build-time metadata. When true, DownloadStrings accepts every remote file
        /// without comparing versions.
        /// </summary>
        private bool _isUsingLocalizationKeep;

        /// <summary>
        /// Whether this is null is exactly what Initialized reports.
        /// </summary>
        private Dictionary<string, string> _englishStrings; // Localized strings dictionary in English
        /// <summary>
        /// Null when the selection is English or its strings are not loaded yet; lookups then fall
        /// through to English.
        /// </summary>
        private Dictionary<string, string> _otherLanguageStrings; // Localized strings dictionary in the selected language

        private List<LocalizationLanguage> _buildTimeLanguages; // Languages that were downloaded at build time

        /// <summary>
        /// Turns true inside Initialize as soon as the empty English table is installed, before any
        /// string has been loaded.
        /// </summary>
        public bool Initialized { get { return _englishStrings != null; } }
        public List<LocalizationLanguage> BuildTimeLanguages { get { return _buildTimeLanguages; } }

        #endregion

        #region Initialization

        void Awake()
        {
        }

        void Start()
        {
        }

        /// <summary>
        /// Reads localization metadata and selects the given language
        /// </summary>
        public void Initialize(string langId = EnglishLangId)
        {
            // Get the paths for both build-time languages and downloaded languages
            StringsPath = Path.Combine(Application.streamingAssetsPath,"Localization");
            // Downloaded files live in writable persistent storage, apart from the read-only
            // shipped copies. Both use the same "<langId>.json" names, so the two can be merged
            // key by key.
            DownloadedStringsPath = Path.Combine(Application.persistentDataPath,"RemoteLocalization");

            // Read the build-time language metadata
            ReadLocalizationMetadata(out _buildTimeLanguages, out _isUsingLocalizationKeep);

            // Overwrites the persisted preference with langId, which defaults to English. A caller
            // that wants the stored choice must read SelectedLanguage before this call and pass it
            // in.
            SelectedLanguage = langId;
            // Any earlier English table is discarded, so a repeated Initialize needs another
            // LoadLanguageStrings. The other-language table is left as it was.
            _englishStrings = new Dictionary<string, string>(); // We enable the lib even if the language is not ready to be used yet
        }
        #endregion


        #region Get String
        /// <summary>
        /// Tries to read a string by key in the following order:
        /// (1) Try to get the string in the SelectedLanguage (build-time json or downloaded json (downloaded will override))
        ///   This will go thru default and overrider strings.
        /// (2) If it wasn't found, try to get from English (build-time json or downloaded json (downloaded will override))
        ///   This will go thru default and overrider strings.
        /// (3) If it wasn't found, just return the key (will also happen before initialization)
        /// </summary>
        /// <param name="key">String key</param>
        /// <param name="args">Arguments (format)</param>
        /// <returns>String from written language or key</returns>
        public string GetLocalizedString(string key, params object[] args)
        {
            // Before Initialize the raw key comes back unformatted, even when args are given.
            if (!Initialized)
                return key;

            if (_otherLanguageStrings != null && _otherLanguageStrings.ContainsKey(key))
            {
                // Example: "score" mapped to "Score: {0}" with args [42] gives "Score: 42". A
                // template that uses {1} with only one argument throws FormatException, which is
                // logged, and the lookup falls through to the English template.
                try { return string.Format(_otherLanguageStrings[key], args); }
                catch (FormatException e) { DLogError(string.Format("Format exception: {0}", e.Message)); }
            }

            if (_englishStrings != null && _englishStrings.ContainsKey(key))
            {
                try { return string.Format(_englishStrings[key], args); }
                catch (FormatException e) { DLogError(string.Format("Format exception: {0}", e.Message)); }
            }

            // Reached when neither table has the key or both templates failed to format, so
            // missing text shows the key itself.
            return key;
        }
        #endregion

        #region Load Strings

        /// <summary>
        /// Runs LoadLanguageStrings as a coroutine on this component, so loading moves forward only
        /// while the component's GameObject stays active.
        /// </summary>
        public void StartLoadLanguageStrings(Action onComplete = null)
        {
            StartCoroutine(LoadLanguageStrings(onComplete));
        }
        /// <summary>
        /// Loads languages strings in the following order:
        /// (1) English local strings (from build time + remote strings)
        /// (2) SelectedLanguage local strings, if it's not English (from build time + remote strings)
        /// </summary>
        public IEnumerator LoadLanguageStrings(Action onComplete = null)
        {
            DLog(string.Format("Loading language strings for {0}", SelectedLanguage));

            // English
            yield return ReadLocalAndDownloadedLanguagesAsync(EnglishLangId, (Dictionary<string, string> dict) =>
            {
                // Replaces the English table with a fresh merge of the shipped and downloaded
                // English files.
                _englishStrings = dict;
            });

            // Other language
            if (SelectedLanguage != EnglishLangId)
            {
                // Only a non-English selection gets a second table. For English,
                // _otherLanguageStrings is left as it was.
                yield return ReadLocalAndDownloadedLanguagesAsync(SelectedLanguage, (Dictionary<string, string> dict) =>
                {
                    _otherLanguageStrings = dict;
                });
            }

            // Call OnComplete callback set by the caller
            if (onComplete != null) onComplete();
        }

        #region Read Downloaded JSON

        /// <summary>
        /// Synchronous read of "&lt;DownloadedStringsPath&gt;/&lt;langId&gt;.json". It returns null
        /// when the file is absent or fails to parse, and a parse failure is logged as a warning.
        /// </summary>
        private Dictionary<string, string> ReadDownloadedLanguageJson(string langId)
        {
            string downloadedPath = Path.Combine(DownloadedStringsPath, string.Format("{0}.json", langId));
            Dictionary<string, string> result = null;
            if (File.Exists(downloadedPath))
            {
                try { result = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(downloadedPath)); }
                catch (Exception e) { DLogWarn(string.Format("Failed to read downloaded file in {0}: {1}", downloadedPath, e.Message)); }
            }

            return result;
        }
        /// <summary>
        /// Reads the downloaded file on a worker thread, polls a flag once per frame, and hands the
        /// dictionary to onComplete. A missing or unreadable file, or JSON that parses to null,
        /// gives an empty dictionary, never null.
        /// </summary>
        private IEnumerator ReadDownloadedLanguageAsync(string langId, Action<Dictionary<string, string>> onComplete)
        {
            string localFileName = string.Format("{0}.json", langId);
            string downloadedPath = Path.Combine(DownloadedStringsPath, localFileName);

            bool isDone = false;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // File reading and JSON parsing run off the main thread, so a large file does not
            // stall frames. The thread writes only the local dict and the flag.
            new Thread(() =>
            {
                try
                {
                    string localJsonString = File.ReadAllText(downloadedPath);
                    var downloadedDictionary =
                        JsonConvert.DeserializeObject<Dictionary<string, string>>(localJsonString);
                    if (downloadedDictionary != null) dict = downloadedDictionary;
                    else DLogWarn("Could not deserialize json, string is: " + localJsonString);
                }
                catch (Exception e)
                {
                    DLogWarn("Failed to downloaded local JSON file " + downloadedPath + ": " + e.Message);
                }

                // Set on every path, failures included, so the polling loop below ends.
                isDone = true;
            }).Start();

            while (!isDone) yield return null;
            
            // The callback runs in the coroutine, on Unity's main thread, so it may modify the
            // manager's tables.
            onComplete(dict);
        }
        #endregion

        #region Load Local JSON and merge with Remote JSON
        /// <summary>
        /// Builds the merged table for langId: the shipped file is read through UnityWebRequest,
        /// then the downloaded file is laid over it on a worker thread, and the result goes to
        /// onComplete.
        /// </summary>
        private IEnumerator ReadLocalAndDownloadedLanguagesAsync(string langId, Action<Dictionary<string, string>> onComplete)
        {
            string localFileName = string.Format("{0}.json", langId);
            string localPath = Path.Combine(StringsPath, localFileName);
            string downloadedPath = Path.Combine(DownloadedStringsPath, localFileName);

            // First read build-time stings:
            UnityWebRequest localReader = UnityWebRequest.Get(localPath);
            localReader.downloadHandler = new DownloadHandlerBuffer();
            // A request is used instead of File APIs because on Android the StreamingAssets folder
            // lies inside the compressed package and can only be reached through a web request.
            localReader.SendWebRequest();

            // Yields one frame per poll, so the read never blocks the main thread.
            while (!localReader.isDone)
            {
                yield return null;
            }

            // Parse errors here are not caught: invalid shipped JSON ends the coroutine with an
            // exception, and onComplete is not called.
            Dictionary<string, string> dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(localReader.downloadHandler.text);
            
            // A null parse result becomes an empty table, so the merge and the callback always get
            // a dictionary.
            if (dict == null) dict = new Dictionary<string, string>();
            
            bool isDone = false;
            // Only the downloaded-file read and merge run on the worker. The shipped table was
            // already built on the main thread.
            new Thread(() =>
            {
                // Then overrider with downloaded strings:
                if (File.Exists(downloadedPath))
                {
                    try
                    {
                        var downloadedDictionary =
                            JsonConvert.DeserializeObject<Dictionary<string, string>>(
                                File.ReadAllText(downloadedPath));
                        if (downloadedDictionary != null)
                        {
                            // Example: shipped {a:A, b:B} and downloaded {b:B2, c:C} merge to
                            // {a:A, b:B2, c:C}. Downloaded values win, new keys are added, and no
                            // key is removed.
                            foreach (KeyValuePair<string, string> pair in downloadedDictionary)
                            {
                                if (dict.ContainsKey(pair.Key))
                                    dict[pair.Key] = pair.Value;
                                else
                                    dict.Add(pair.Key, pair.Value);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // If the downloaded file cannot be read or parsed, the shipped table is
                        // kept and only a warning is logged.
                        DLogWarn("Failed to load downloaded json: " + e.Message);
                    }
                }

                isDone = true;
            }).Start();

            while (!isDone) yield return null;

            // Called whether or not a downloaded file existed or could be read.
            onComplete(dict);
        }
        /// <summary>
        /// Synchronous read of the build-time localization strings json
        /// </summary>
        /// <param name="langId"></param>
        /// <returns></returns>
        private Dictionary<string, string> ReadLocalLanguageJson(string langId)
        {
            string localFileName = string.Format("{0}.json", langId);
            string localPath = Path.Combine(StringsPath, localFileName);
            
            Dictionary<string, string> result = null;
            try
            {
                // ReadFileInStreamingAssets handles the Android package case. Any read or parse
                // failure is caught and logged, leaving result null.
                result = JsonConvert.DeserializeObject<Dictionary<string, string>>(ReadFileInStreamingAssets(localPath));
            }
            catch (Exception e)
            {
                DLogWarn("Failed to load JSON file " + localPath + ": " + e.Message);
            }

            // Null means the shipped file was missing or unusable; the caller replaces it with an
            // empty table.
            return result;
        }
        /// <summary>
        /// Synchronous form of ReadLocalAndDownloadedLanguagesAsync with the same override rule:
        /// shipped strings first, then downloaded values replace or add keys.
        /// </summary>
        private Dictionary<string, string> LoadMergedLocalAndRemoteStrings(string langId)
        {
            // English may be loaded before Initialize, but any other language returns null until
            // Initialize has run.
            if (!Initialized && langId != EnglishLangId)
            {
                DLogError(string.Format("Cannot load language strings, instance was not initialized"));
                return null;
            }
            // First read build-time stings:
            Dictionary<string, string> dict = ReadLocalLanguageJson(langId);
            if (dict == null) dict = new Dictionary<string, string>();

            // Then overrider with downloaded strings:
            var downloadedDictionary = ReadDownloadedLanguageJson(langId);
            if (downloadedDictionary != null)
            {
                foreach (KeyValuePair<string, string> pair in downloadedDictionary)
                {
                    if (dict.ContainsKey(pair.Key))
                        dict[pair.Key] = pair.Value;
                    else
                        dict.Add(pair.Key, pair.Value);
                }
            }

            return dict;
        }

        #endregion

        #endregion

        #region Select Language
        /// <summary>
        /// Runs SetPreferredLanguage as a coroutine on this component.
        /// </summary>
        public void StartSetPreferredLanguage([NotNull] string langId, Action onComplete = null)
        {
            StartCoroutine(SetPreferredLanguage(langId, onComplete));
        }
        /// <summary>
        /// Selects a new language and loads its strings (build-time + downloaded),
        /// releasing the strings of the previously selected language.
        /// </summary>
        public IEnumerator SetPreferredLanguage([NotNull] string languageId, Action onComplete = null)
        {
            // Argument Exceptions
            if (languageId == null) throw new ArgumentNullException("languageId");

            // Before Initialize nothing changes, yet onComplete still fires, so the callback alone
            // does not show whether the switch happened.
            if (!Initialized)
            {
                DLogError("Cannot set language before initializing the lib.");
                if (onComplete != null) onComplete();
                yield break;
            }
            
            // Selecting the current language again does no reload and completes at once.
            if (SelectedLanguage == languageId)
            {
                if (onComplete != null) onComplete();
                yield break;
            }

            // Remove previous strings
            DLog(string.Format("Selecting language {0}", languageId));
            // The choice is persisted before the new strings load, so the new language stays
            // stored even if its load fails.
            SelectedLanguage = languageId;

            // Dropping the old table first means lookups fall back to English while the new table
            // loads.
            _otherLanguageStrings = null;
            // Load strings from new language
            if (languageId == EnglishLangId)
            {
                // English needs no load, because the English table stays loaded alongside every
                // selection.
                if (onComplete != null)
                    onComplete();
            }
            else
            {
                // onComplete runs inside the load callback, after the new table is installed.
                yield return ReadLocalAndDownloadedLanguagesAsync(languageId, (Dictionary<string, string> dict) =>
                {
                    _otherLanguageStrings = dict;
                    if (onComplete != null)
                        onComplete();
                });
            }
        }
        #endregion
        
        #region Download Strings
        /// <summary>
        /// Asks RemoteAssetsClient for the selected language's file and lets the metadata callback
        /// decide whether to fetch it. It then waits for the result callback. If the download
        /// finished for the language that is still selected, the file is merged into the matching
        /// table; then the status and language go to onComplete.
        /// </summary>
        public IEnumerator DownloadStrings(Action<DownloadStatus, string> onComplete)
        {
            // The requested language is captured so that a reply for another language can be
            // reported as DifferentLanguage.
            string requestLang = SelectedLanguage;
            DLog("Requesting download for " + requestLang);
            
            bool requestFinished = false;
            // Every handled return code overwrites this starting value.
            DownloadStatus finishedStatus = DownloadStatus.UnexpectedError;
            string downloadedLang = "";

            // Two callbacks: the first receives the file, the language and the HTTP result; the
            // second receives the remote metadata and returns whether to download.
            RemoteAssetsClient.Instance.AddLocalizationRequest(
                DownloadedStringsPath,
                new[] { SelectedLanguage },
                delegate(string file, string lang, RemoteAssetsClient.HttpReturnCode rc)
                {
                    switch (rc)
                    {
                        case RemoteAssetsClient.HttpReturnCode.Ok:
                            DLog(string.Format("Successfully downloaded {0} to file {1}", lang, file));
                            finishedStatus = lang == requestLang ? DownloadStatus.SameLanguage : DownloadStatus.DifferentLanguage;
                            break;
                        case RemoteAssetsClient.HttpReturnCode.NoDownloadNeeded:
                            DLog(string.Format("No download needed for {0}", requestLang));
                            finishedStatus = DownloadStatus.AlreadyDownloaded;
                            break;
                        case RemoteAssetsClient.HttpReturnCode.Internal:
                            DLogError(string.Format("Error on download: INTERNAL"));
                            finishedStatus = DownloadStatus.UnexpectedError;
                            break;
                        case RemoteAssetsClient.HttpReturnCode.Timeout:
                            DLogError(string.Format("Error on download: Timed out"));
                            finishedStatus = DownloadStatus.Timeout;
                            break;
                        case RemoteAssetsClient.HttpReturnCode.Unauthorized:
                            DLogError(string.Format("Error on download: Unauthorized"));
                            finishedStatus = DownloadStatus.UnexpectedError;
                            break;
                        case RemoteAssetsClient.HttpReturnCode.CouldNotResolveHost:
                            DLogError(string.Format("Error on download: Could not resolve host"));
                            finishedStatus = DownloadStatus.UnexpectedError;
                            break;
                        case RemoteAssetsClient.HttpReturnCode.ResourceNotFound:
                            DLog("Resource was not found on the server");
                            finishedStatus = DownloadStatus.NotFound;
                            break;
                        default:
                            // A return code not listed here throws inside the callback, before
                            // requestFinished is set.
                            throw new ArgumentOutOfRangeException("rc", rc, null);
                    }

                    // Recorded for every handled result, failures included, and passed to
                    // onComplete.
                    downloadedLang = lang;
                    // Releases the polling loop below once the status is set.
                    requestFinished = true;
                },
                delegate(string lang, string metadata)
                {
                    // With the keep marker the version check is skipped and every remote file is
                    // fetched.
                    if (_isUsingLocalizationKeep)
                    {
                        DLog("Game is using localization keep, therefore we always download new strings.");
                        return true;
                    }

                    // The metadata is parsed as a flat string map, and only its
                    // bribevel_i18n_version entry is used.
                    Dictionary<string, string> dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(metadata);
                    if (!dictionary.ContainsKey("bribevel_i18n_version"))
                    {
                        DLogError(
                            "File metadata does not contain the bribevel_i18n_version key, it means it was updated without the i18n command line tool, ignoring download");
                        // A remote file without the version entry is never downloaded.
                        return false;
                    }

                    string remoteLocalizationVersion = dictionary["bribevel_i18n_version"];
                    // The local version is the "bribevel_i18n_version" entry inside the in-memory
                    // table of the currently selected language.
                    string localLocalizationVersion = GetLocalLocalizationVersion();   

                    // An empty local version means no table or no version entry is loaded for the
                    // selection, so the remote file is fetched.
                    if (localLocalizationVersion == "")
                    {
                        DLogWarn("Local language version was not found, this implies that the language is not available locally or it is incomplete (.localization.keep), will download it from the server.");
                        return true;
                    }

                    try
                    {
                        // System.Version compares each part as a number. A remote "1.10" against a
                        // local "1.9" counts as newer and is downloaded, while an ordinal string
                        // comparison would put "1.10" first.
                        Version vRemote = new Version(remoteLocalizationVersion);
                        Version vLocal = new Version(localLocalizationVersion);

                        if (vRemote == vLocal)
                        {
                            DLog("Remote version is the same as local one, ignoring download");
                            return false;
                        }
                        if (vRemote < vLocal)
                        {
                            DLog("Remote version is the SMALLER than local one, ignoring download");
                            return false;
                        }

                        return true; // if the remote version > local version, we're good to download the file
                    }
                    catch (Exception e)
                    {
                        // A version System.Version cannot parse, such as a lone "5" without a
                        // minor part, blocks the download.
                        DLogError(string.Format("Failed to create version objects from strings {0} and {1}, ignoring remote download: {2}", localLocalizationVersion, remoteLocalizationVersion, e.Message));
                        return false;
                    }
                }
            );

            // Polls once per frame until the result callback sets requestFinished. If that
            // callback never runs, the coroutine keeps waiting.
            while (!requestFinished) { yield return null; }

            DLog("Download finished: " + finishedStatus);

            // Only SameLanguage leads to a merge. Every other status, DifferentLanguage included,
            // goes straight to onComplete.
            if (finishedStatus == DownloadStatus.SameLanguage)
            {
                // Read Downloaded JSON
                if (SelectedLanguage != downloadedLang)
                {
                    // If the selection changed during the download, the coroutine ends here and
                    // onComplete is not called.
                    DLogWarn("The language was changed before it was finished being downloaded!");
                    yield break;
                }
                else
                {
                    // The downloaded file is merged into the table of its language with the same
                    // override rule as loading: downloaded values replace or add keys, and none
                    // are removed.
                    yield return ReadDownloadedLanguageAsync(downloadedLang, (Dictionary<string, string> dict) =>
                    {
                        if (downloadedLang == EnglishLangId)
                        {
                            foreach (KeyValuePair<string, string> pair in dict)
                            {
                                // Requires Initialize to have run, since the English table is used
                                // without a null check.
                                if (_englishStrings.ContainsKey(pair.Key))
                                    _englishStrings[pair.Key] = pair.Value;
                                else
                                    _englishStrings.Add(pair.Key, pair.Value);
                            }
                        }
                        else
                        {
                            // A missing table, as after SetPreferredLanguage cleared it, is
                            // created, so the downloaded strings alone fill it.
                            if (_otherLanguageStrings == null)
                                _otherLanguageStrings = new Dictionary<string, string>();

                            foreach (KeyValuePair<string, string> pair in dict)
                            {
                                if (_otherLanguageStrings.ContainsKey(pair.Key))
                                    _otherLanguageStrings[pair.Key] = pair.Value;
                                else
                                    _otherLanguageStrings.Add(pair.Key, pair.Value);
                            }
                        }
                    });

                }
            }
            
            // Call OnComplete callback set by the caller
            onComplete(finishedStatus, downloadedLang);
        }

        /// <summary>
        /// Returns the currently loaded language localization version, empty string if not loaded
        /// </summary>
        /// <returns></returns>
        private string GetLocalLocalizationVersion()
        {
            // The version comes from the table that serves the selected language; for English that
            // is the English table.
            if (SelectedLanguage == EnglishLangId)
            {
                if (_englishStrings == null || !_englishStrings.ContainsKey("bribevel_i18n_version"))
                    return ""; // we didn't success yet finding the right file OR the file is incomplete
                return _englishStrings["bribevel_i18n_version"];
            }
            if (_otherLanguageStrings == null || !_otherLanguageStrings.ContainsKey("bribevel_i18n_version"))
                return ""; // we didn't success yet finding the right file OR the file is incomplete
            return _otherLanguageStrings["bribevel_i18n_version"];
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Sends OnLocalizationManagerStringsLoaded to the GameObject of each active LocalizedText
        /// and to its children, where LocalizedText redraws its Text. A LocalizedText nested under
        /// another one receives the message once for each such ancestor and once for itself.
        /// </summary>
        public static void BroadcastStringsLoadedMessage()
        {
            foreach (LocalizedText text in FindObjectsOfType(typeof(LocalizedText)))
            {
                if (text != null)
                    text.gameObject.BroadcastMessage("OnLocalizationManagerStringsLoaded");
            }
        }
        /// <summary>
        /// Same pattern with OnLocalizationManagerLanguageChanged, which makes each LocalizedText
        /// take the current SelectedLanguage and redraw.
        /// </summary>
        public static void BroadcastLanguageChangedMessage()
        {
            foreach (LocalizedText text in FindObjectsOfType(typeof (LocalizedText)))
            {
                if (text != null)
                    text.gameObject.BroadcastMessage("OnLocalizationManagerLanguageChanged");
            }
        }

        /// <summary>
        /// Synchronous StreamingAssets read used by ReadLocalLanguageJson. Android reads through a
        /// UnityWebRequest because its files sit inside the package, and other platforms read the
        /// file directly.
        /// </summary>
        private static string ReadFileInStreamingAssets(string path)
        {
            string result;
            if (Application.platform == RuntimePlatform.Android)
            {
                UnityWebRequest localFileReader = UnityWebRequest.Get(path);
                localFileReader.downloadHandler = new DownloadHandlerBuffer();
                localFileReader.SendWebRequest();

                // Spins on the calling thread until the request completes, so that thread is
                // blocked for the whole read.
                while (!localFileReader.isDone)
                {
                    // Wait until file is read
                }

                result = localFileReader.downloadHandler.text;
            }
            else
            {
                // File.ReadAllText throws on a missing file; ReadLocalLanguageJson catches that
                // and logs it.
                result = File.ReadAllText(path);
            }

            return result;
        }
        #endregion

        #region Logs
        /// <summary>
        /// The three log helpers tag every message with the class name, so its output can be
        /// filtered in the Unity console.
        /// </summary>
        private static void DLog(string msg) { Debug.Log(string.Format("[BRIBEVEL.LocalizationManager] {0}",msg)); }
        private static void DLogWarn(string msg) { Debug.LogWarning(string.Format("[BRIBEVEL.LocalizationManager] {0}", msg)); }
        private static void DLogError(string msg) { Debug.LogError(string.Format("[BRIBEVEL.LocalizationManager] {0}", msg)); }
        #endregion
    }
}
