using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class HostTests {
  // The host starts the headless match server as the player starts a scene: the modules' load
  // methods, then the scene with its root delegate read from the scene's data. Once the scene is
  // up, a match client reaches the server on the port ServerDefines names.
  [Fact]
  public void ServerSceneListensOnTheServerPortAMatchClientConnects() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    try {
      GameObject scene = Program.Start("ServerScene", Path.Combine(root, "002_BRIBEVEL", "Data"), temp);
      Assert.True(scene.GetComponent<App.ServerDelegate>() != null);
      // The server opens its port once its essential bundles have loaded.
      for (int i = 0; i < 10; i++) PlayerLoop.Tick(1f / 60f);

      var client = new GameClient();
      bool connected = false, failed = false;
      client.Connect("localhost", ServerDefines.listenPort, () => connected = true, () => failed = true);
      for (int i = 0; i < 60 && !connected && !failed; i++) PlayerLoop.Tick(1f / 60f);

      Assert.True(connected);
      Assert.False(PlayerLoop.CrashRequested);
      client.Disconnect();
    } finally {
      PlayerLoop.SendApplicationQuit();
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }
}
