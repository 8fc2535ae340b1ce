// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written to
// PlayerPrefs.json under Application.persistentDataPath by Save (and when the application quits).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine {
  /// <summary>
  /// Nothing in this stub ever throws this exception, while Unity throws it when saved preferences
  /// exceed the storage space allowed to them.
  /// </summary>
  public class PlayerPrefsException : Exception {
    public PlayerPrefsException(string error) : base(error) { }
  }

  public static class PlayerPrefs {
    sealed class Store {
      public Dictionary<string, int> ints = new Dictionary<string, int>();
      public Dictionary<string, float> floats = new Dictionary<string, float>();
      public Dictionary<string, string> strings = new Dictionary<string, string>();
    }

    static readonly object s_Lock = new object();
    static Store s_Store;
    static string s_LoadedFrom;

    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

    // Loads the file of the current persistentDataPath (again if the host changed that path).
    static Store Current {
      get {
        string path = FilePath;
        if (s_Store == null || s_LoadedFrom != path) {
          s_LoadedFrom = path;
          s_Store = null;
          try {
            if (File.Exists(path)) s_Store = JsonConvert.DeserializeObject<Store>(File.ReadAllText(path));
          } catch (Exception e) {
            Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
          }
          s_Store = s_Store ?? new Store();
        }
        return s_Store;
      }
    }

    static void Remove(Store s, string key) {
      s.ints.Remove(key);
      s.floats.Remove(key);
      s.strings.Remove(key);
    }

    public static void SetInt(string key, int value) { lock (s_Lock) { var s = Current; Remove(s, key); s.ints[key] = value; } }
    public static void SetFloat(string key, float value) { lock (s_Lock) { var s = Current; Remove(s, key); s.floats[key] = value; } }
    public static void SetString(string key, string value) { lock (s_Lock) { var s = Current; Remove(s, key); s.strings[key] = value ?? ""; } }

    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) { lock (s_Lock) return Current.ints.TryGetValue(key, out var v) ? v : defaultValue; }
    public static float GetFloat(string key) => GetFloat(key, 0f);
    public static float GetFloat(string key, float defaultValue) { lock (s_Lock) return Current.floats.TryGetValue(key, out var v) ? v : defaultValue; }
    public static string GetString(string key) => GetString(key, "");
    public static string GetString(string key, string defaultValue) { lock (s_Lock) return Current.strings.TryGetValue(key, out var v) ? v : defaultValue; }

    public static bool HasKey(string key) {
      lock (s_Lock) {
        var s = Current;
        return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
      }
    }

    public static void DeleteKey(string key) { lock (s_Lock) Remove(Current, key); }

    public static void DeleteAll() {
      lock (s_Lock) {
        var s = Current;
        s.ints.Clear();
        s.floats.Clear();
        s.strings.Clear();
      }
    }

    public static void Save() {
      lock (s_Lock) {
        var s = Current;
        try {
          Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
          var tmp = FilePath + ".tmp";
          File.WriteAllText(tmp, JsonConvert.SerializeObject(s, Formatting.Indented));
          File.Move(tmp, FilePath, true);
        } catch (Exception e) {
          Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
        }
      }
    }
  }
}
