// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes. Plain: scenes are not
// written, so loading one makes an empty scene of that name, holding the root GameObject of its
// data file Scenes/<name>.json under Application.dataPath if there is one (a GameObject asset in
// the form AssetData reads, e.g. a delegate with its serialized fields); a scene holds the root GameObjects
// made while it was the active one or moved into it. An asynchronous load or unload happens at
// the next frame of the player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement {
  public enum LoadSceneMode {
    Single = 0,
    Additive = 1,
  }

  public struct Scene : IEquatable<Scene> {
    internal readonly SceneData Data;

    internal Scene(SceneData data) {
      Data = data;
    }

    public string name => Data?.Name;
    public bool isLoaded => Data != null && Data.Loaded;
    public int buildIndex => -1;
    public bool IsValid() => Data != null;

    public GameObject[] GetRootGameObjects() {
      if (!isLoaded) throw new ArgumentException("The scene is not loaded.");
      return SceneManager.RootsOf(Data);
    }

    public bool Equals(Scene other) => Data == other.Data;
    public override bool Equals(object obj) => obj is Scene other && Equals(other);
    public override int GetHashCode() => Data == null ? 0 : Data.GetHashCode();
    public static bool operator ==(Scene a, Scene b) => a.Data == b.Data;
    public static bool operator !=(Scene a, Scene b) => a.Data != b.Data;
  }

  internal class SceneData {
    internal string Name;
    internal bool Loaded = true;
  }

  public static class SceneManager {
    private static readonly List<SceneData> _scenes = new List<SceneData>();
    private static SceneData _active;
    // The scene each GameObject was put in; one not in the table belongs to the scene active
    // when it was first seen (see ClaimAll).
    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, SceneData> _owner =
      new System.Runtime.CompilerServices.ConditionalWeakTable<GameObject, SceneData>();

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
    public static event UnityAction<Scene> sceneUnloaded;

    public static Scene GetActiveScene() {
      return new Scene(_active);
    }

    public static bool SetActiveScene(Scene scene) {
      if (!scene.isLoaded) return false;
      ClaimAll();
      _active = scene.Data;
      return true;
    }

    public static Scene GetSceneByName(string name) {
      return new Scene(_scenes.FirstOrDefault(s => s.Name == name));
    }

    public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
      ClaimAll();
      if (mode == LoadSceneMode.Single) {
        foreach (SceneData old in _scenes.ToList()) Unload(old);
      }
      var data = new SceneData { Name = sceneName };
      _scenes.Add(data);
      if (_active == null || mode == LoadSceneMode.Single) _active = data;
      LoadRoot(data);
      sceneLoaded?.Invoke(new Scene(data), mode);
    }

    public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) {
      var operation = new AsyncOperation();
      operation.CompleteLater(() => LoadScene(sceneName, mode));
      return operation;
    }

    public static AsyncOperation UnloadSceneAsync(string sceneName) {
      SceneData data = _scenes.FirstOrDefault(s => s.Name == sceneName);
      if (data == null) throw new ArgumentException("Scene to unload is invalid");
      var operation = new AsyncOperation();
      operation.CompleteLater(() => {
        ClaimAll();
        Unload(data);
      });
      return operation;
    }

    public static void MoveGameObjectToScene(GameObject go, Scene scene) {
      if (go == null || !scene.isLoaded) throw new ArgumentException("The object or the scene is not valid.");
      ClaimAll();
      _owner.AddOrUpdate(go, scene.Data);
    }

    internal static GameObject[] RootsOf(SceneData scene) {
      ClaimAll();
      return GameObject.s_All.ToArray().Where(g => g.transform.parent == null && _owner.TryGetValue(g, out SceneData s) && s == scene).ToArray();
    }

    // The scene's root from its data file, made in the scene and awoken as the scene loads.
    private static void LoadRoot(SceneData data) {
      if (!System.IO.File.Exists(System.IO.Path.Combine(Application.dataPath, "Scenes", data.Name + AssetData.Extension))) return;
      GameObject asset = AssetBundle.LoadFromFile(Application.dataPath).LoadAsset<GameObject>("Scenes/" + data.Name);
      SceneData active = _active;
      ClaimAll();
      _active = data;
      var root = (GameObject)Object.Instantiate(asset);
      root.name = asset.name;
      ClaimAll();
      _active = active;
    }

    // Objects marked DontDestroyOnLoad outlive their scene.
    private static void Unload(SceneData data) {
      foreach (GameObject root in RootsOf(data)) {
        if (!root.m_DontDestroyOnLoad) Object.Destroy(root);
      }
      data.Loaded = false;
      _scenes.Remove(data);
      if (_active == data) _active = _scenes.FirstOrDefault();
      sceneUnloaded?.Invoke(new Scene(data));
    }

    // Objects made since the last look belong to the scene active now.
    private static void ClaimAll() {
      if (_active == null) return;
      foreach (GameObject go in GameObject.s_All.ToArray()) {
        if (!_owner.TryGetValue(go, out _)) _owner.Add(go, _active);
      }
    }
  }
}
