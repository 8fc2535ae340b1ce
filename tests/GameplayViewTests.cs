using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestData;

[Collection("PlayerLoop")]
public class GameplayViewTests {
  // Starts the scene as the host does, runs its frames and gives the exceptions it logged.
  static List<string> Run(string scene, int frames, Action<GameObject> during = null) {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    var exceptions = new List<string>();
    Application.LogCallback log = (message, stackTrace, type) => {
      if (type == LogType.Exception) exceptions.Add(message + "\n" + stackTrace);
    };
    PlayerLoop.Reset();
    Managers.Reset();
    Application.logMessageReceived += log;
    try {
      GameObject root = Program.Start(scene, Data(), temp);
      for (int i = 0; i < frames; i++) PlayerLoop.Tick(1f / 60f);
      during?.Invoke(root);
    } finally {
      Application.logMessageReceived -= log;
      PlayerLoop.SendApplicationQuit();
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
    return exceptions;
  }

  // The online developer scene makes its match against the in-process server: the gameplay view
  // with its scores, score change, serve speed and message views, the end match view and the
  // emoji panel, then plays its first rallies.
  [Fact]
  public void OnlineSceneBuildsItsMatchViewsAndPlaysWithNoException() {
    GameplayView view = null;
    List<string> exceptions = Run("OnlineScene", 420, root => view = UnityEngine.Object.FindObjectOfType<GameplayView>());
    Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
    Assert.NotNull(view);
    Assert.NotNull(view.GetComponentInChildren<GameplayScoresView>(true));
    Assert.NotNull(view.GetComponentInChildren<GameplayScoreChangeView>(true));
    Assert.NotNull(view.GetComponentInChildren<EndMatchView>(true));
  }

  // Four taps on the developer scene's invisible button open its debug menu, which takes the
  // taps away from the game's UI; three do not.
  [Fact]
  public void FourTapsOnTheInvisibleButtonOpenThePracticeDebugMenu() {
    int enabledAfterThree = -1, enabledAfterFour = -1;
    List<string> exceptions = Run("PracticeScene", 5, root => {
      var eventSystem = new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
      var button = UnityEngine.Object.FindObjectOfType<DebugInvisibleButton>();
      for (int i = 0; i < 3; i++) button.OnClick();
      PlayerLoop.Tick(1f / 60f);
      enabledAfterThree = eventSystem.enabled ? 1 : 0;
      button.OnClick();
      PlayerLoop.Tick(1f / 60f);
      enabledAfterFour = eventSystem.enabled ? 1 : 0;
    });
    Assert.Empty(exceptions);
    Assert.Equal(1, enabledAfterThree);
    Assert.Equal(0, enabledAfterFour);
  }

  // The build-time strings: the languages the settings offer are those shipped, and a label
  // with a key shows the chosen language's text; a key no file has shows as itself.
  [Fact]
  public void StringsFilesGiveTheSettingsLanguagesAndALabelItsText() {
    PlayerLoop.Reset();
    try {
      Application.dataPath = Data();
      var manager = new GameObject("Localization").AddComponent<LocalizationManager>();
      manager.Initialize("pt-BR");
      bool loaded = false;
      manager.StartLoadLanguageStrings(() => loaded = true);
      // The file is read off the main thread, as the player does.
      for (var clock = System.Diagnostics.Stopwatch.StartNew(); !loaded && clock.Elapsed.TotalSeconds < 10; System.Threading.Thread.Sleep(1))
        PlayerLoop.Tick(1f / 60f);

      Assert.True(loaded);
      Assert.Equal(manager.GetAvailableLanguages(), manager.BuildTimeLanguages.Select(l => l.Id).ToList());
      var label = new GameObject("Label", typeof(Text));
      label.SetActive(false);
      var localized = label.AddComponent<LocalizedText>();
      localized.key = "tab_shop_label";
      localized.parameters = new List<string>();
      label.SetActive(true);
      Assert.Equal("Loja", label.GetComponent<Text>().text);
      Assert.Equal("Torneio 3", manager.GetLocalizedString("tour_label", 3));
      Assert.Equal("no_such_key", manager.GetLocalizedString("no_such_key"));
    } finally {
      PlayerLoop.Reset();
    }
  }

  // The end screen left while its coins still fly (a tap to continue before they land): its coins'
  // animation goes with it, with no exception logged.
  [Fact]
  public void EndScreenLeftWhileItsCoinsFlyLogsNoException() {
    var exceptions = new List<string>();
    Application.LogCallback log = (message, stackTrace, type) => {
      if (type == LogType.Exception) exceptions.Add(message + "\n" + stackTrace);
    };
    PlayerLoop.Reset();
    Application.logMessageReceived += log;
    try {
      AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(Data(), "StreamingAssets", "viewsassetbundle"));
      // As the match factory places it: inside the gameplay view.
      GameObject gameplay = UnityEngine.Object.Instantiate(bundle.LoadAsset<GameObject>("GameplayView"));
      var view = UnityEngine.Object.Instantiate(bundle.LoadAsset<GameObject>("EndMatchView")).GetComponent<EndMatchView>();
      view.transform.SetParent(gameplay.transform, false);
      PlayerLoop.Tick(1f / 60f);
      view.SetupResults(new EndMatchPlayerResult("1", "Player", 30, 100, 30, 200, 7, "tour_1", null, null, null, false),
        new EndMatchPlayerResult("2", "Bot", 0, -100, 0, 0, 2, "tour_1", null, null, null, false), null, false);
      view.Present();
      PlayerLoop.Tick(1f / 60f);
      UnityEngine.Object.Destroy(gameplay);
      PlayerLoop.Tick(1f / 60f);
    } finally {
      Application.logMessageReceived -= log;
      PlayerLoop.Reset();
    }
    Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
  }
}
