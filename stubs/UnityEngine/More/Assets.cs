// Stand-in for the Unity engine (UnityEngine): assets. Plain: a bundle is a folder, an asset is a
// data file in it (see AssetData), Resources is the folder Resources under Application.dataPath;
// an asset with no data file is a blank placeholder of the requested type. An asynchronous load
// finishes at the next frame of the player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public class TextAsset : Object {
    public TextAsset() : this(new byte[0]) { }
    public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text ?? "")) { }
    internal TextAsset(byte[] bytes) { this.bytes = bytes; }
    public byte[] bytes { get; }
    public string text => System.Text.Encoding.UTF8.GetString(bytes);
  }

  public static class Resources {
    internal static string Root => Path.Combine(Application.dataPath, "Resources");

    public static T Load<T>(string path) where T : Object {
      return (T)Load(path, typeof(T));
    }

    public static Object Load(string path, Type type) {
      string basePath = Path.Combine(Root, path);
      if (type == typeof(TextAsset)) {
        string raw = FindRaw(basePath);
        return raw == null ? new TextAsset() { name = Path.GetFileName(path) }
                           : new TextAsset(File.ReadAllBytes(raw)) { name = Path.GetFileName(path) };
      }
      string data = basePath + AssetData.Extension;
      return File.Exists(data) ? AssetData.Read(data, type, Path.GetFileName(path), null)
                               : AssetData.Placeholder(type, Path.GetFileName(path));
    }

    // A text asset is the file itself, whatever its extension.
    private static string FindRaw(string basePath) {
      string dir = Path.GetDirectoryName(basePath);
      if (!Directory.Exists(dir)) return null;
      string file = Path.GetFileName(basePath);
      return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == file || Path.GetFileName(f) == file);
    }
  }

  public class AssetBundle : Object {
    private readonly string _folder;

    private AssetBundle(string folder) {
      _folder = folder;
      name = Path.GetFileName(folder.TrimEnd('/', '\\'));
    }

    /// <summary>The folder at path as a bundle; null (with an error logged) when there is none.</summary>
    public static AssetBundle LoadFromFile(string path) {
      if (!Directory.Exists(path)) {
        Debug.LogError("Unable to open archive file: " + path);
        return null;
      }
      return new AssetBundle(path);
    }

    public static AssetBundleCreateRequest LoadFromFileAsync(string path) {
      var request = new AssetBundleCreateRequest();
      request.CompleteLater(() => request.assetBundle = LoadFromFile(path));
      return request;
    }

    /// <summary>Names of the data files, lower case, relative to the bundle folder, without the data extension.</summary>
    public string[] GetAllAssetNames() {
      return Files(AssetData.Extension).Select(f => f.Substring(0, f.Length - AssetData.Extension.Length).ToLowerInvariant()).ToArray();
    }

    /// <summary>The scene files (*.unity) in the bundle folder, relative to it.</summary>
    public string[] GetAllScenePaths() {
      return Files(".unity").ToArray();
    }

    public bool Contains(string name) {
      return Find(name) != null;
    }

    /// <summary>The asset of whatever type its data file names; with none, a blank GameObject.</summary>
    public Object LoadAsset(string name) {
      return LoadAsset(name, typeof(Object));
    }

    public T LoadAsset<T>(string name) where T : Object {
      return (T)LoadAsset(name, typeof(T));
    }

    /// <summary>Reads the asset's data file; with none, a blank object of the type, named after the asset.</summary>
    public Object LoadAsset(string name, Type type) {
      string file = Find(name);
      string shortName = Path.GetFileName(name);
      if (file == null) return AssetData.Placeholder(type, shortName);
      return AssetData.Read(Path.Combine(_folder, file), type, ShortName(file), this);
    }

    public void Unload(bool unloadAllLoadedObjects) {
    }

    private IEnumerable<string> Files(string extension) {
      if (!Directory.Exists(_folder)) return Enumerable.Empty<string>();
      return Directory.GetFiles(_folder, "*", SearchOption.AllDirectories)
        .Where(f => f.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
        .Select(f => Path.GetRelativePath(_folder, f).Replace('\\', '/'))
        .OrderBy(f => f, StringComparer.Ordinal);
    }

    // An asset is named by its path in the bundle (without the data extension) or by its file
    // name up to the first dot, in any case.
    private string Find(string name) {
      foreach (string file in Files(AssetData.Extension)) {
        string full = file.Substring(0, file.Length - AssetData.Extension.Length);
        if (string.Equals(full, name, StringComparison.OrdinalIgnoreCase) ||
            string.Equals(ShortName(file), name, StringComparison.OrdinalIgnoreCase))
          return file;
      }
      return null;
    }

    private static string ShortName(string file) {
      string fileName = Path.GetFileName(file);
      int dot = fileName.IndexOf('.');
      return dot < 0 ? fileName : fileName.Substring(0, dot);
    }
  }

  public class AssetBundleCreateRequest : AsyncOperation {
    public AssetBundle assetBundle { get; internal set; }
  }

}
