using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// The developer scenes' debug menu (InternalTennisDebugMenu with TennisDebugMenu's groups), used
// through the host's input as a user would.
[Collection("PlayerLoop")]
public class DebugMenuTests {
  // Four taps on its invisible button open the menu's IMGUI screen; the Practice group's Skip,
  // tapped by label, stores the highscore that lets the player play online.
  [Fact]
  public void FourTapsOpenTheMenuAndItsPracticeSkipStoresTheHighscore() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    SynchronizationContext context = SynchronizationContext.Current;
    PlayerLoop.Reset();
    try {
      Program.Play("PracticeScene", Path.Combine(root, "002_BRIBEVEL", "Data"), temp);
      Assert.False(new PlayerHighscore().CanPlayOnline());

      var output = new StringWriter();
      new InputScript(new StringReader("wait 2\ntap DebugMenu\ntap DebugMenu\ntap DebugMenu\ntap DebugMenu\nwait 2\n"
        + "tap Practice\nwait 1\ntap Skip\nwait 1\nscreen\n"), output).Run();

      Assert.Contains("  GUI InternalTennisDebugMenu (DebugMenu)\n    button (selected) \"Buttons\"", output.ToString().Replace("\r", ""));
      Assert.DoesNotContain("[Input]", output.ToString());
      Assert.True(new PlayerHighscore().CanPlayOnline());
    } finally {
      PlayerLoop.SendApplicationQuit();
      PlayerLoop.Reset();
      SynchronizationContext.SetSynchronizationContext(context);
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }
}
