using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class ViewPrefabTests {
  // Every view prefab of the view bundles and of Data/Prefabs (a view, or a cell or child view
  // of one) wakes as the player wakes it: a copy made by Instantiate gets Awake and OnEnable, and
  // Start on the next frame, with no exception logged. The frame's Update is left out: it draws
  // what the view's controller hands it in Setup.
  [Fact]
  public void EveryViewPrefabWakesWithNoException() {
    string data = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(data, "002_BRIBEVEL"))) data = Path.GetDirectoryName(data);
    data = Path.Combine(data, "002_BRIBEVEL", "Data");
    var folders = new[] { "StreamingAssets/viewsassetbundle", "StreamingAssets/gameplayassetbundle", "StreamingAssets/emojiassetbundle", "Prefabs" };
    var failures = new List<string>();
    string current = null;
    Application.LogCallback onLog = (condition, stackTrace, type) => {
      string message = stackTrace.Split('\n').LastOrDefault(line => line.Contains(" at ") && !line.Contains(" System.") && !line.Contains("InvokeStub_"));
      if (type == LogType.Exception && (message == null || !message.Contains(".Update()")))
        failures.Add(current + ": " + condition + "\n" + stackTrace);
    };
    PlayerLoop.Reset();
    // The views read their labels from the scene's LocalizationManager, as in the game's scenes.
    new GameObject("Localization").AddComponent<BRIBEVEL.Modules.LocalizationManager>();
    Application.logMessageReceived += onLog;
    try {
      foreach (string folder in folders) {
        AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(data, folder));
        foreach (string name in bundle.GetAllAssetNames()) {
          var prefab = bundle.LoadAsset(name) as GameObject;
          if (prefab == null || !prefab.GetComponents<MonoBehaviour>().Any(c => c is UI.View || c.GetType().Name.EndsWith("View") || c.GetType().Name.EndsWith("Cell"))) continue;
          current = folder + "/" + name;
          GameObject copy = UnityEngine.Object.Instantiate(prefab);
          PlayerLoop.Tick(1f / 60f);
          UnityEngine.Object.Destroy(copy);
          PlayerLoop.Tick(1f / 60f);
        }
      }
    } finally {
      Application.logMessageReceived -= onLog;
      PlayerLoop.Reset();
    }
    Assert.True(failures.Count == 0, string.Join("\n", failures));
  }
}
