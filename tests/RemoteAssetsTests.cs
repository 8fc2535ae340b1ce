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

  // A replay link is tapped while its download runs, then a cached replay is watched, then the
  // first link is tapped again: its replay is downloaded and handed over.
  [Fact]
  public void AReplayAskedAgainAfterACachedOneIsDownloaded() {
    string temp = Path.Combine(Path.GetTempPath(), "bribevel-" + Path.GetRandomFileName());
    Directory.CreateDirectory(temp);
    PlayerLoop.Reset();
    try {
      var writer = new UnityEngine.Networking.NetworkWriter();
      writer.Write(Application.version);
      writer.Write("other_hash");
      string a = Path.Combine(temp, "a.tcr"), b = Path.Combine(temp, "b.tcr");
      File.WriteAllBytes(a, writer.ToArray());
      var cache = new ReplayCache();
      cache.UpdateCache(b, writer.ToArray(), "hash");
      var client = new ReplayClient(new HttpClientWrapper(new CoroutineWrapper("Replays")), cache);
      var got = new List<string>();

      client.GetReplay(a, "hash", r => got.Add(a), e => got.Add(e));
      client.GetReplay(b, "hash", r => got.Add(b), e => got.Add(e));
      client.GetReplay(a, "hash", r => got.Add(a), e => got.Add(e));
      for (int i = 0; i < 300 && got.Count < 2; i++) { PlayerLoop.Tick(1f / 60f); System.Threading.Thread.Sleep(10); }
      Assert.Equal(new[] { b, a }, got);
    } finally {
      PlayerLoop.Reset();
      Directory.Delete(temp, true);
    }
  }
}
