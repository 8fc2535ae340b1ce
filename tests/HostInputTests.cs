using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("PlayerLoop")]
public class HostInputTests {
  // A new player's GameScene, driven by an input script as a user would: the onboarding's first
  // dialog is waited for; tapping its button twice (welcome, then the score page) leaves the
  // dialog for the goal view; a name nothing answers to is reported and the run goes on, and so
  // does it after a click whose listener throws: the exception is logged, as the event system does.
  [Fact]
  public void GameSceneOnboardingDialogIsTappedThroughToTheGoalView() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    PlayerLoop.Reset();
    Managers.Reset();
    try {
      Program.Play("GameScene", Path.Combine(root, "002_BRIBEVEL", "Data"), temp);
      // The startup waits on the backend and the strings' download, on threads of their own: the
      // dialog's button is waited for, as host/examples/onboarding.txt does.
      var first = new StringWriter();
      new InputScript(new StringReader("waitfor TutorialDialogView/OkButton 6000\nscreen\n"), first).Run();
      Assert.Contains("  TutorialDialogView\n    _dialogTitle: \"", first.ToString().Replace("\r", ""));

      var output = new StringWriter();
      new GameObject("Thrower").AddComponent<Button>().onClick.AddListener(() => throw new InvalidOperationException("listener"));
      string logged = null;
      Application.LogCallback onLog = (condition, stackTrace, type) => { if (type == LogType.Exception) logged = condition; };
      Application.logMessageReceived += onLog;
      new InputScript(new StringReader("tap Thrower\ntap TutorialDialogView/OkButton\nwait 2\ntap OkButton\ntap Nobody\nwait 2\nscreen\n"), output).Run();
      Application.logMessageReceived -= onLog;
      Assert.Equal("InvalidOperationException: listener", logged);
      string screen = output.ToString();
      Assert.Contains("[Input] tap Nobody: nothing active answers to that name", screen);
      Assert.Contains("  TutorialGoalView", screen);
      Assert.DoesNotContain("TutorialDialogView", screen);
      Assert.False(PlayerLoop.CrashRequested);
    } finally {
      PlayerLoop.SendApplicationQuit();
      PlayerLoop.Reset();
      SynchronizationContext.SetSynchronizationContext(context);
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }
}
