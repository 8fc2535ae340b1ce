// Stand-in for the Unity engine (UnityEngine): Application, as an editor-less desktop player
// (LinuxPlayer). The host may set the paths, version and identifier; Quit sets a flag the host reads.
using System;
using System.IO;

namespace UnityEngine {
  public enum RuntimePlatform {
    OSXEditor = 0,
    OSXPlayer = 1,
    WindowsPlayer = 2,
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11,
    LinuxPlayer = 13,
    LinuxEditor = 16,
    WebGLPlayer = 17,
    WSAPlayerX86 = 18,
    WSAPlayerX64 = 19,
    WSAPlayerARM = 20,
    PS4 = 25,
    XboxOne = 27,
    tvOS = 31,
    Switch = 32,
  }

  public enum NetworkReachability {
    NotReachable = 0,
    ReachableViaCarrierDataNetwork = 1,
    ReachableViaLocalAreaNetwork = 2,
  }

  public enum SystemLanguage {
    Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
    Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
    Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
    Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
    Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
    Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    Hungarian = 18,
  }

  public enum ApplicationInstallMode {
    Unknown = 0,
    Store = 1,
    DeveloperBuild = 2,
    Adhoc = 3,
    Enterprise = 4,
    Editor = 5,
  }

  public static class Application {
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public delegate void LowMemoryCallback();
    public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

    internal static bool s_QuitRequested;
    internal static int s_ExitCode;
    internal static bool s_CrashRequested;

    /// <summary>
    /// Every path falls back to a folder named after productName under the system temp directory.
    /// Unity instead derives dataPath from the player's install folder and persistentDataPath from
    /// the user's profile.
    /// </summary>
    static string Default(string folder) {
      var path = Path.Combine(Path.GetTempPath(), "unity-player", productName, folder);
      return path;
    }

    static string Ensure(string path) {
      try { Directory.CreateDirectory(path); } catch (Exception) { }
      return path;
    }

    static string s_PersistentDataPath, s_TemporaryCachePath, s_StreamingAssetsPath, s_DataPath;

    public static string persistentDataPath { get => Ensure(s_PersistentDataPath ?? Default("persistent")); set => s_PersistentDataPath = value; }
    public static string temporaryCachePath { get => Ensure(s_TemporaryCachePath ?? Default("cache")); set => s_TemporaryCachePath = value; }
    public static string streamingAssetsPath { get => s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); set => s_StreamingAssetsPath = value; }
    public static string dataPath { get => s_DataPath ?? Default("data"); set => s_DataPath = value; }
    public static string consoleLogPath => "";

    /// <summary>
    /// platform and the flags below it are fixed values, so code always sees a Linux desktop player
    /// whatever machine it runs on. Unity reports the platform the player was built for.
    /// </summary>
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    public static bool isEditor => false;
    public static bool isPlaying => true;
    public static bool isMobilePlatform => false;
    public static bool isConsolePlatform => false;
    /// <summary>
    /// isBatchMode is settable here, while in Unity it is read-only and reflects the command line.
    /// </summary>
    public static bool isBatchMode { get; set; }
    public static bool isFocused { get; private set; } = true;
    public static bool genuine => true;
    public static bool genuineCheckAvailable => false;
    public static ApplicationInstallMode installMode => ApplicationInstallMode.Unknown;

    public static string version { get; set; } = "1.0";
    public static string identifier { get; set; } = "com.DefaultCompany.BRIBEVEL";
    public static string productName { get; set; } = "BRIBEVEL";
    public static string companyName { get; set; } = "DefaultCompany";
    public static string unityVersion => "2018.4.0f1";
    public static string buildGUID => "";
    public static string cloudProjectId => "";

    public static int targetFrameRate { get; set; } = -1;
    public static bool runInBackground { get; set; }
    public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
    /// <summary>
    /// internetReachability and systemLanguage are plain settable values with fixed defaults.
    /// Unity's are read-only and come from the device's network state and the OS language.
    /// </summary>
    public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

    public static event LogCallback logMessageReceived;
    public static event LogCallback logMessageReceivedThreaded;
    public static event LowMemoryCallback lowMemory;
    public static event Action<bool> focusChanged;
    public static event Action quitting;
    public static event Func<bool> wantsToQuit;

    internal static void RaiseLog(string condition, string stackTrace, LogType type, bool mainThread) {
      logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
      if (mainThread) logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    internal static void RaiseFocusChanged(bool focus) {
      isFocused = focus;
      focusChanged?.Invoke(focus);
    }

    internal static void RaiseQuitting() {
      PlayerPrefs.Save();
      quitting?.Invoke();
    }

    /// <summary>Asks the host to end the loop (PlayerLoop.QuitRequested; the exit code in PlayerLoop.ExitCode).</summary>
    public static void Quit() => Quit(0);

    public static void Quit(int exitCode) {
      if (wantsToQuit != null) {
        foreach (Func<bool> f in wantsToQuit.GetInvocationList()) if (!f()) return;
      }
      s_QuitRequested = true;
      s_ExitCode = exitCode;
    }

    // The player would crash here: the stand-in logs it and asks the host to stop, with exit code 1.
    public static void ForceCrash(int mode) {
      Debug.LogError("Application.ForceCrash(" + mode + ")");
      s_CrashRequested = true;
      s_QuitRequested = true;
      s_ExitCode = 1;
    }

    // No browser here: the URL is logged.
    public static void OpenURL(string url) {
      Debug.Log("Application.OpenURL: " + url);
    }

    public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) => false;

    public static bool CanStreamedLevelBeLoaded(string levelName) => true;

    public static bool HasUserAuthorization(UserAuthorization mode) => false;
  }

  public enum UserAuthorization {
    WebCam = 1,
    Microphone = 2,
  }
}
