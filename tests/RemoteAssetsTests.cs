using System;
using System.Collections.Generic;
using System.IO;
using BRIBEVEL.Modules;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class RemoteAssetsTests {
  // A new player's game asks the remote assets server (the folder Defines.remoteAssetsServer names)
  // for its language's strings: the server's version is newer than none, so the native client copies
  // the strings under the persistent data path and the game reads them. Asked again with that
  // version in hand, the client downloads nothing.
  [Fact]
  public void NewerStringsAreDownloadedOnceAndTheSameVersionNotAgain() {
    string root = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(root, "002_BRIBEVEL"))) root = Path.GetDirectoryName(root);
    string data = Path.Combine(root, "002_BRIBEVEL", "Data");
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    PlayerLoop.Reset();
    try {
      Program.Start("GameScene", data, temp);
      var manager = LocalizationManager.Instance;
      string language = manager.SelectedLanguage;
      string server = Path.Combine(data, "RemoteAssets", language);
      string version = JsonConvert.DeserializeObject<Dictionary<string, string>>(
        File.ReadAllText(Path.Combine(server, "metadata.json")))["bribevel_i18n_version"];
      for (int i = 0; i < 600 && manager.GetLocalizedString("bribevel_i18n_version") != version; i++) PlayerLoop.Tick(1f / 60f);

      string file = Path.Combine(temp, "RemoteLocalization", language + ".json");
      Assert.Equal(File.ReadAllText(Path.Combine(server, "strings.json")), File.ReadAllText(file));
      Assert.Equal(version, manager.GetLocalizedString("bribevel_i18n_version"));

      DateTime written = File.GetLastWriteTimeUtc(file);
      LocalizationManager.DownloadStatus? status = null;
      manager.StartCoroutine(manager.DownloadStrings((s, lang) => status = s));
      for (int i = 0; i < 120 && status == null; i++) PlayerLoop.Tick(1f / 60f);
      Assert.Equal(LocalizationManager.DownloadStatus.AlreadyDownloaded, status);
      Assert.Equal(written, File.GetLastWriteTimeUtc(file));
    } finally {
      // No OnApplicationQuit: the game's managers would stay quit for the scenes later tests start.
      PlayerLoop.Reset();
      if (Directory.Exists(temp)) Directory.Delete(temp, true);
    }
  }
}
