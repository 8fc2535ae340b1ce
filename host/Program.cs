// Stands in for the Unity player that loads a scene: it runs the modules' load methods, loads the
// named scene with its root delegate, and runs the player loop until the game quits. With
// --input, it first plays the user's input commands from the file (or - for standard input; see
// InputScript), then runs on for the frames or seconds given.
// Usage: Host <SceneName> [frames | <seconds>s] [persistentDataPath] [--input <file | ->] [--game-option value]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
  // Each scene's root and the delegate it holds.
  public static readonly Dictionary<string, Type> Scenes = new Dictionary<string, Type> {
    { "GameScene", typeof(App.AppDelegate) },
    { "ServerScene", typeof(App.ServerDelegate) },
    { "OnlineScene", typeof(App.OnlineDelegate) },
    { "PracticeScene", typeof(App.PracticeDelegate) },
    { "ReplayScene", typeof(App.ReplayDelegate) },
  };

  // A developer scene is played with the scenes it needs open beside it: the practice, with its arena.
  static readonly Dictionary<string, string[]> OpenedWith = new Dictionary<string, string[]> {
    { "PracticeScene", new[] { "NewYorkArena" } },
  };
  // Scenes named with --with <Scene> are opened beside the first, e.g. the match server beside the game.
  public static readonly List<string> With = new List<string>();

  public static int Main(string[] arguments) {
    // Options for the game (e.g. the server's --pitaya-server-id <id>) are left to it.
    var args = new List<string>();
    string input = null;
    for (int i = 0; i < arguments.Length; i++) {
      if (arguments[i] == "--input" && i + 1 < arguments.Length) input = arguments[++i];
      else if (arguments[i].StartsWith("--")) {
        if (arguments[i] == "--with" && i + 1 < arguments.Length) With.Add(arguments[i + 1]);
        i++;
      }
      else args.Add(arguments[i]);
    }
    if (args.Count == 0 || !Scenes.ContainsKey(args[0])) {
      Console.Error.WriteLine("usage: Host <" + string.Join("|", Scenes.Keys) + "> [frames | <seconds>s] [persistentDataPath] [--input <file | ->] [--game-option value]");
      return 2;
    }
    string run = args.Count > 1 ? args[1] : null;
    string persistent = args.Count > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "BRIBEVEL", args[0]);
    // As the player's log: an exception's stack trace follows its message.
    Application.logMessageReceived += (message, stackTrace, type) => {
      if (type == LogType.Exception) Console.Error.WriteLine(stackTrace);
    };
    Play(args[0], FindData(), persistent);
    if (input != null) {
      using (TextReader commands = input == "-" ? Console.In : File.OpenText(input))
        new InputScript(commands, Console.Out).Run();
    }
    if (run == null) PlayerLoop.RunRealtime();
    else if (run.EndsWith("s")) PlayerLoop.RunRealtime(double.Parse(run.TrimEnd('s')));
    else PlayerLoop.RunFrames(int.Parse(run), 1f / 60f);
    // A try that ran its frames or seconds ends with 0 unless the game quit with a code.
    int exitCode = PlayerLoop.CrashRequested ? 1 : PlayerLoop.QuitRequested ? PlayerLoop.ExitCode : 0;
    Console.WriteLine("[Host] " + args[0] + ": " + Time.frameCount + " frames, " + (PlayerLoop.QuitRequested ? "quit with " + exitCode : "still running"));
    PlayerLoop.SendApplicationQuit();
    return exitCode;
  }

  /// <summary>Starts the scene as the player does (see Start) on this thread as the player's main thread:
  /// async continuations come back to the loop, and the scripts' OnGUI runs once a frame.</summary>
  public static GameObject Play(string sceneName, string dataPath, string persistentDataPath) {
    SynchronizationContext.SetSynchronizationContext(new MainThreadContext());
    GameObject root = Start(sceneName, dataPath, persistentDataPath);
    UnityEngine.Object.DontDestroyOnLoad(new GameObject("MainThreadContext", typeof(MainThreadContext.Pump)));
    UnityEngine.Object.DontDestroyOnLoad(new GameObject("GuiPass", typeof(GuiPass)));
    return root;
  }

  /// <summary>Loads the scene as the player does: load methods, the scene and its root delegate, then the after-load methods.</summary>
  public static GameObject Start(string sceneName, string dataPath, string persistentDataPath) {
    Application.dataPath = dataPath;
    Application.persistentDataPath = persistentDataPath;
    Assembly game = Scenes[sceneName].Assembly;
    PlayerLoop.RunRuntimeInitializeOnLoadMethods(game, RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
      RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad);
    // The scene's root and its delegate's serialized fields come from Data/Scenes/<SceneName>.json (see SceneManager).
    // The scenes named with --with (the match server) would be players of their own: here they
    // share the game's statics, and two scenes loading the essential bundles at once collide in the
    // one AssetBundleLibrary. They are opened first and load theirs before the first scene starts.
    if (With.Count > 0) {
      foreach (string other in With) SceneManager.LoadScene(other, other == With[0] ? LoadSceneMode.Single : LoadSceneMode.Additive);
      PlayerLoop.RunFrames(10, 1f / 60f);
      SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
      SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
    }
    else SceneManager.LoadScene(sceneName);
    if (OpenedWith.TryGetValue(sceneName, out string[] others))
      foreach (string other in others) SceneManager.LoadScene(other, LoadSceneMode.Additive);
    GameObject root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.GetComponent(Scenes[sceneName]) != null)
      ?? new GameObject(sceneName, Scenes[sceneName]);
    PlayerLoop.RunRuntimeInitializeOnLoadMethods(game, RuntimeInitializeLoadType.AfterSceneLoad);
    return root;
  }

  // 002_BRIBEVEL/Data, looked for above the program and above the current directory.
  static string FindData() {
    foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
      for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent) {
        string data = Path.Combine(dir.FullName, "002_BRIBEVEL", "Data");
        if (Directory.Exists(data)) return data;
      }
    }
    throw new DirectoryNotFoundException("002_BRIBEVEL/Data not found");
  }
}

// The player's synchronization context: what is posted to it runs in the next frame, and what
// throws there is logged, as the player does.
class MainThreadContext : SynchronizationContext {
  static readonly Queue<(SendOrPostCallback, object)> s_Posted = new Queue<(SendOrPostCallback, object)>();

  public override void Post(SendOrPostCallback d, object state) {
    lock (s_Posted) s_Posted.Enqueue((d, state));
  }

  public class Pump : MonoBehaviour {
    void Update() {
      while (true) {
        (SendOrPostCallback d, object state) next;
        lock (s_Posted) {
          if (s_Posted.Count == 0) return;
          next = s_Posted.Dequeue();
        }
        try { next.d(next.state); } catch (Exception e) { Debug.LogException(e); }
      }
    }
  }
}
