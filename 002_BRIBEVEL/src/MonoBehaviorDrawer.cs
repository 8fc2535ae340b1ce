/*
 * Lazily created singleton that collects world positions and draws each one as a black 1×2×1 wire
 * cube in the next gizmo pass. AddPosition goes through Instance, which creates a new GameObject
 * on first use unless the application is quitting.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class MonoBehaviorDrawer : MonoBehaviour {
    static bool _quitting;

    static MonoBehaviorDrawer _instance;
    protected static void Create () {
        if (_quitting || _instance != null) return;

        var go = new GameObject (typeof( MonoBehaviorDrawer ).FullName);
        Instance = go.AddComponent<MonoBehaviorDrawer> ();
    }
    /// <summary>
    /// Once this is set, Create returns early, so no new drawer is made during shutdown.
    /// </summary>
    protected virtual void OnApplicationQuit () {
        _quitting = true;
    }
    protected static MonoBehaviorDrawer Instance {
        get {
            if (null != _instance) return _instance;

            Create();
            return _instance;
        }
        set {
            _instance = value;
        }
    }

    /// <summary>
    /// Only the registered drawer releases _instance, so a later Instance call builds a fresh
    /// drawer.
    /// </summary>
    protected virtual void OnDestroy () {
        if (_instance == this) {
            Clear();
        }
    }

    public void Clear () {
        _instance = null;
    }

    public void Reset() {
        if (_instance != null) DestroyImmediate (_instance.gameObject);
    }

    public static bool IsValid {
        get { return _instance != null; }
    }

    public static void AddPosition(Vector3 position) {
        var drawer = Instance;
        if (drawer != null) drawer._positions.Add(position);
    }

    /// <summary>
    /// AddComponent in Create runs Awake at once on the new active GameObject, so the list exists
    /// before AddPosition writes to it.
    /// </summary>
    void Awake() {
        _positions = new List<Vector3>();
    }

    /// <summary>
    /// The list is cleared after drawing, so each added position appears for one gizmo pass only.
    /// </summary>
    void OnDrawGizmos () {
        if (_positions != null) {
            Gizmos.color = Color.black;
            foreach (var position in _positions) {
                Gizmos.DrawWireCube (position, new Vector3 (1f, 2f, 1f));
            }
            _positions.Clear();
        }
    }
}
