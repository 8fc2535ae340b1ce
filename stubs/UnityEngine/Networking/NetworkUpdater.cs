// Stand-in for Unity's networking layer (UnityEngine.Networking): what the engine does for it
// each frame. A hidden script, made when a client or a web request first needs it, delivers
// what reached the NetworkClients and completes the finished web requests' operations, on the
// player loop's Update.
namespace UnityEngine.Networking {
  internal class NetworkUpdater : MonoBehaviour {
    static NetworkUpdater s_Instance;

    /// <summary>Makes the updater if there is none (or the last one was destroyed).</summary>
    internal static void Ensure() {
      if (s_Instance != null) return;
      var go = new GameObject("NetworkUpdater");
      go.hideFlags = HideFlags.HideAndDontSave;
      DontDestroyOnLoad(go);
      s_Instance = go.AddComponent<NetworkUpdater>();
    }

    void Update() {
      NetworkClient.UpdateClients();
      UnityWebRequestAsyncOperation.UpdateFinished();
    }
  }
}
