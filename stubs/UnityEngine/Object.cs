// Stand-in for the Unity engine (UnityEngine): the object hierarchy that scripts build on.
// Plain: not the engine, only what the project calls. Classes are partial so the stand-in's
// other files add their members beside these. Objects live in this process: GameObjects hold
// their components and a Transform hierarchy; scripts get their messages from PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public enum HideFlags {
    None = 0,
    HideInHierarchy = 1,
    HideInInspector = 2,
    DontSaveInEditor = 4,
    NotEditable = 8,
    DontSaveInBuild = 16,
    DontUnloadUnusedAsset = 32,
    DontSave = 52,
    HideAndDontSave = 61,
  }

  public enum SendMessageOptions {
    RequireReceiver = 0,
    DontRequireReceiver = 1,
  }

  public enum Space {
    World = 0,
    Self = 1,
  }

  public partial class Object {
    static int s_NextInstanceID;
    internal int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
    // Set when the object is destroyed: from then on it compares equal to null.
    internal bool m_Destroyed;
    internal string m_Name = "";

    public string name {
      get => this is Component c && !ReferenceEquals(c.m_GameObject, null) ? c.m_GameObject.m_Name : m_Name;
      set {
        if (this is Component c && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.m_Name = value;
        else m_Name = value;
      }
    }

    /// <summary>
    /// Only stored: nothing here reads it, so hiding and don't-save or don't-unload flags change no
    /// lookup, saving or unloading, unlike Unity, which acts on them.
    /// </summary>
    public HideFlags hideFlags { get; set; }

    public int GetInstanceID() => m_InstanceID;

    public override string ToString() => IsAlive(this) ? name + " (" + GetType().FullName + ")" : "null";

    public override int GetHashCode() => m_InstanceID;

    public override bool Equals(object other) {
      if (other is Object o) return CompareObjects(this, o);
      return other == null && !IsAlive(this);
    }

    internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

    static bool CompareObjects(Object lhs, Object rhs) {
      bool lhsNull = ReferenceEquals(lhs, null), rhsNull = ReferenceEquals(rhs, null);
      if (lhsNull && rhsNull) return true;
      if (rhsNull) return lhs.m_Destroyed;
      if (lhsNull) return rhs.m_Destroyed;
      return ReferenceEquals(lhs, rhs);
    }

    public static bool operator ==(Object x, Object y) => CompareObjects(x, y);
    public static bool operator !=(Object x, Object y) => !CompareObjects(x, y);
    public static implicit operator bool(Object exists) => IsAlive(exists);

    // Instantiate: a copy of the object; for a GameObject or a Component, of the whole GameObject
    // with its children and components (see ObjectCloner).
    public static Object Instantiate(Object original) => ObjectCloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
    public static Object Instantiate(Object original, Transform parent) => ObjectCloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
    public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
      ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
      ObjectCloner.Instantiate(original, null, true, true, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
      ObjectCloner.Instantiate(original, parent, true, true, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
      (T)Instantiate((Object)original, parent, worldPositionStays);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
      (T)Instantiate((Object)original, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
      (T)Instantiate((Object)original, position, rotation, parent);

    // Destroy: at the end of the current frame (or after t seconds of game time).
    public static void Destroy(Object obj) => Destroy(obj, 0f);
    public static void Destroy(Object obj, float t) {
      if (!IsAlive(obj)) return;
      PlayerLoop.QueueDestroy(obj, t);
    }

    public static void DestroyImmediate(Object obj) => DestroyNow(obj);
    /// <summary>
    /// allowDestroyingAssets is ignored and an asset is destroyed either way, unlike Unity, which
    /// refuses to destroy an asset with DestroyImmediate unless that flag is true.
    /// </summary>
    public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

    internal static void DestroyNow(Object obj) {
      if (!IsAlive(obj)) return;
      switch (obj) {
        case GameObject go:
          go.DestroyHierarchy();
          break;
        case Transform t:
          Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
          break;
        case Component c:
          c.DestroyComponent();
          break;
        case ScriptableObject so:
          so.SendMessageToSelf("OnDisable");
          so.SendMessageToSelf("OnDestroy");
          so.m_Destroyed = true;
          break;
        default:
          obj.m_Destroyed = true;
          break;
      }
    }

    public static void DontDestroyOnLoad(Object target) {
      GameObject go = target as GameObject ?? (target as Component)?.gameObject;
      if (!IsAlive(go)) return;
      go.transform.root.gameObject.m_DontDestroyOnLoad = true;
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

    public static Object[] FindObjectsOfType(Type type) {
      var found = new List<Object>();
      foreach (var go in GameObject.s_All.ToArray()) {
        if (!go.activeInHierarchy) continue;
        if (type.IsInstanceOfType(go)) found.Add(go);
        foreach (var c in go.m_Components)
          if (type.IsInstanceOfType(c)) found.Add(c);
      }
      return found.ToArray();
    }
  }

  public partial class GameObject : Object {
    // Every live GameObject, in order of creation.
    internal static readonly List<GameObject> s_All = new List<GameObject>();

    internal readonly List<Component> m_Components = new List<Component>();
    internal Transform m_Transform;
    internal bool m_ActiveSelf = true;
    internal bool m_DontDestroyOnLoad;

    public GameObject() : this("New Game Object") { }

    public GameObject(string name) : this(name, true) { }

    public GameObject(string name, params Type[] components) : this(name, true) {
      foreach (var type in components) AddComponent(type);
    }

    internal GameObject(string name, bool withTransform) {
      m_Name = name;
      if (withTransform) {
        m_Transform = new Transform();
        m_Transform.m_GameObject = this;
        m_Components.Add(m_Transform);
        s_All.Add(this);
      }
    }

    public Transform transform => m_Transform;
    public GameObject gameObject => this;
    /// <summary>
    /// Any string is accepted as a tag, and CompareTag and the tag searches only compare strings,
    /// unlike Unity, which gives an error for a tag not defined in the project's tag list.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    /// <summary>
    /// Any int is stored, unlike Unity, which accepts only layers 0 to 31 and gives an error for
    /// any other value.
    /// </summary>
    public int layer { get; set; }
    public bool isStatic { get; set; }

    public bool CompareTag(string tag) => this.tag == tag;

    public bool activeSelf => m_ActiveSelf;

    [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
    public bool active { get => activeInHierarchy; set => SetActive(value); }

    public bool activeInHierarchy {
      get {
        Transform root = m_Transform;
        for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent) {
          if (!t.m_GameObject.m_ActiveSelf) return false;
          root = t;
        }
        return !m_Destroyed && !root.m_GameObject.m_IsAsset;
      }
    }

    // An asset (a prefab loaded from data) is no part of the running scene: it and its children
    // are never active in the hierarchy, so their scripts get no messages; only its copies
    // (Instantiate) run. The asset loaders mark the root before adding components.
    internal bool m_IsAsset;

    internal static GameObject CreateAsset(string name) {
      var go = new GameObject(name);
      go.MarkAsAsset();
      return go;
    }

    internal void MarkAsAsset() {
      var before = Hierarchy.ActiveStates(this);
      m_IsAsset = true;
      Hierarchy.ApplyActivation(before);
      foreach (var go in Hierarchy.DepthFirst(this)) s_All.Remove(go);
    }

    public void SetActive(bool value) {
      if (m_ActiveSelf == value || m_Destroyed) return;
      var before = Hierarchy.ActiveStates(this);
      m_ActiveSelf = value;
      Hierarchy.ApplyActivation(before);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType) {
      if (m_Destroyed) return null;
      if (typeof(Transform).IsAssignableFrom(componentType)) {
        if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
        if (componentType == typeof(RectTransform)) return Hierarchy.ReplaceTransform(this);
      }
      foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
        foreach (var required in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
          if (required != null && GetComponent(required) == null && !required.IsAbstract) AddComponent(required);
      }
      var component = (Component)Activator.CreateInstance(componentType, true);
      component.m_GameObject = this;
      m_Components.Add(component);
      if (activeInHierarchy) PlayerLoop.Activate(component);
      return component;
    }

    public T GetComponent<T>() {
      foreach (var c in m_Components) if (c is T t) return t;
      return default(T);
    }

    public Component GetComponent(Type type) {
      foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
      return null;
    }

    public Component GetComponent(string type) {
      foreach (var c in m_Components) if (c.GetType().Name == type || c.GetType().FullName == type) return c;
      return null;
    }

    public bool TryGetComponent<T>(out T component) {
      component = GetComponent<T>();
      return component != null;
    }

    public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
    public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(m_Components.OfType<T>()); }
    public Component[] GetComponents(Type type) => m_Components.Where(type.IsInstanceOfType).ToArray();

    public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) {
      foreach (var go in Hierarchy.DepthFirst(this)) {
        if (!includeInactive && !go.activeInHierarchy) continue;
        var c = go.GetComponent<T>();
        if (c != null) return c;
      }
      return default(T);
    }
    public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
    public Component GetComponentInChildren(Type type, bool includeInactive) {
      foreach (var go in Hierarchy.DepthFirst(this)) {
        if (!includeInactive && !go.activeInHierarchy) continue;
        var c = go.GetComponent(type);
        if (c != null) return c;
      }
      return null;
    }

    public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) {
      var results = new List<T>();
      GetComponentsInChildren(includeInactive, results);
      return results.ToArray();
    }
    public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
    public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
      results.Clear();
      foreach (var go in Hierarchy.DepthFirst(this))
        if (includeInactive || go.activeInHierarchy) results.AddRange(go.m_Components.OfType<T>());
    }
    public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) =>
      Hierarchy.DepthFirst(this).Where(go => includeInactive || go.activeInHierarchy)
        .SelectMany(go => go.m_Components.Where(type.IsInstanceOfType)).ToArray();

    public T GetComponentInParent<T>() {
      for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent) {
        if (!t.m_GameObject.activeInHierarchy) continue;
        var c = t.m_GameObject.GetComponent<T>();
        if (c != null) return c;
      }
      return default(T);
    }
    public Component GetComponentInParent(Type type) {
      for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent) {
        if (!t.m_GameObject.activeInHierarchy) continue;
        var c = t.m_GameObject.GetComponent(type);
        if (c != null) return c;
      }
      return null;
    }

    public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
    public T[] GetComponentsInParent<T>(bool includeInactive) {
      var results = new List<T>();
      GetComponentsInParent(includeInactive, results);
      return results.ToArray();
    }
    public void GetComponentsInParent<T>(bool includeInactive, List<T> results) {
      results.Clear();
      for (Transform t = m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
        if (includeInactive || t.m_GameObject.activeInHierarchy) results.AddRange(t.m_GameObject.m_Components.OfType<T>());
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
    public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
    /// <summary>
    /// The message goes to every script even when this GameObject is inactive, unlike Unity, which
    /// sends no message to an inactive object.
    /// </summary>
    public void SendMessage(string methodName, object value, SendMessageOptions options) {
      bool received = false;
      foreach (var c in m_Components.ToArray())
        if (c is MonoBehaviour mb) received |= ScriptMessages.Send(mb, methodName, value);
      if (!received && options == SendMessageOptions.RequireReceiver)
        Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
    public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
    public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) {
      bool received = false;
      foreach (var go in Hierarchy.DepthFirst(this).ToArray()) {
        if (!go.activeInHierarchy) continue;
        foreach (var c in go.m_Components.ToArray())
          if (c is MonoBehaviour mb) received |= ScriptMessages.Send(mb, methodName, parameter);
      }
      if (!received && options == SendMessageOptions.RequireReceiver)
        Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
    }

    public static GameObject Find(string name) {
      if (name == null) return null;
      if (name.Contains("/")) {
        var path = name.TrimStart('/');
        int slash = path.IndexOf('/');
        string rootName = slash < 0 ? path : path.Substring(0, slash);
        foreach (var go in s_All.ToArray()) {
          if (!ReferenceEquals(go.m_Transform.m_Parent, null) || go.m_Name != rootName || !go.activeInHierarchy) continue;
          if (slash < 0) return go;
          var found = go.m_Transform.Find(path.Substring(slash + 1));
          if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
        }
        return null;
      }
      foreach (var go in s_All.ToArray())
        if (go.m_Name == name && go.activeInHierarchy) return go;
      return null;
    }

    public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    public static GameObject FindGameObjectWithTag(string tag) => s_All.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    public static GameObject[] FindGameObjectsWithTag(string tag) => s_All.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();

    // Unity's destruction of a GameObject: OnDisable of its active scripts, OnDestroy of the
    // awoken ones, then the whole hierarchy compares equal to null.
    internal void DestroyHierarchy() {
      var all = Hierarchy.DepthFirst(this).ToList();
      foreach (var go in all) {
        if (!go.activeInHierarchy) continue;
        foreach (var c in go.m_Components.ToArray()) PlayerLoop.Deactivate(c, true);
      }
      foreach (var go in all)
        foreach (var c in go.m_Components.ToArray()) PlayerLoop.SendDestroy(c);
      if (!ReferenceEquals(m_Transform.m_Parent, null)) m_Transform.m_Parent.m_Children.Remove(m_Transform);
      m_Transform.m_Parent = null;
      foreach (var go in all) {
        foreach (var c in go.m_Components) c.m_Destroyed = true;
        go.m_Destroyed = true;
        s_All.Remove(go);
      }
    }
  }

  public partial class Component : Object {
    internal GameObject m_GameObject;

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject?.m_Transform;
    public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
    public bool CompareTag(string tag) => m_GameObject.tag == tag;

    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
    public Component GetComponent(string type) => m_GameObject.GetComponent(type);
    public bool TryGetComponent<T>(out T component) => m_GameObject.TryGetComponent(out component);
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
    public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
    public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
    public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
    public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public Component GetComponentInChildren(Type t) => m_GameObject.GetComponentInChildren(t, false);
    public Component GetComponentInChildren(Type t, bool includeInactive) => m_GameObject.GetComponentInChildren(t, includeInactive);
    public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
    public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    public void GetComponentsInChildren<T>(List<T> results) => m_GameObject.GetComponentsInChildren(false, results);
    public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => m_GameObject.GetComponentsInChildren(includeInactive, result);
    public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(t, includeInactive);
    public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    public Component GetComponentInParent(Type t) => m_GameObject.GetComponentInParent(t);
    public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>(false);
    public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);
    public void GetComponentsInParent<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInParent(includeInactive, results);

    public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
    public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
    public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
    public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
    public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
    public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
    public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);

    internal void DestroyComponent() {
      if (m_GameObject.activeInHierarchy) PlayerLoop.Deactivate(this, true);
      PlayerLoop.SendDestroy(this);
      m_GameObject.m_Components.Remove(this);
      m_Destroyed = true;
    }
  }

  public partial class Behaviour : Component {
    internal bool m_Enabled = true;

    public bool enabled {
      get => m_Enabled;
      set {
        if (m_Enabled == value) return;
        m_Enabled = value;
        if (m_Destroyed || ReferenceEquals(m_GameObject, null) || !m_GameObject.activeInHierarchy) return;
        if (value) PlayerLoop.Activate(this);
        else PlayerLoop.Deactivate(this, false);
      }
    }

    public bool isActiveAndEnabled => m_Enabled && !ReferenceEquals(m_GameObject, null) && m_GameObject.activeInHierarchy;
  }

  public partial class MonoBehaviour : Behaviour {
    internal bool m_Awoken;
    internal bool m_OnEnableCalled;
    internal bool m_Started;

    public bool useGUILayout { get; set; } = true;

    public static void print(object message) => Debug.Log(message);

    public Coroutine StartCoroutine(IEnumerator routine) {
      if (routine == null) throw new NullReferenceException("routine is null");
      if (ReferenceEquals(m_GameObject, null) || !m_GameObject.activeInHierarchy) {
        Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
        return null;
      }
      return PlayerLoop.StartCoroutine(this, routine, null);
    }

    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

    public Coroutine StartCoroutine(string methodName, object value) {
      var routine = ScriptMessages.InvokeByName(this, methodName, value) as IEnumerator;
      if (routine == null) {
        Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
        return null;
      }
      // On an inactive object this returns null without the error the IEnumerator overload logs;
      // Unity logs that error for both overloads.
      if (!m_GameObject.activeInHierarchy) return null;
      return PlayerLoop.StartCoroutine(this, routine, methodName);
    }

    public void StopCoroutine(Coroutine routine) => PlayerLoop.StopCoroutines(this, c => c == routine);
    public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(this, c => c.m_Root == routine);
    public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(this, c => c.m_MethodName == methodName);
    public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this, c => true);

    public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time, -1f);
    /// <summary>
    /// A repeatRate of 0 or below gives a single call here (AddInvoke turns 0 into -1), unlike
    /// Unity, which throws when the repeat rate is not above a small positive minimum.
    /// </summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke() => PlayerLoop.CancelInvokes(this, null);
    public void CancelInvoke(string methodName) => PlayerLoop.CancelInvokes(this, methodName);
    public bool IsInvoking() => PlayerLoop.IsInvoking(this, null);
    public bool IsInvoking(string methodName) => PlayerLoop.IsInvoking(this, methodName);
  }

  public partial class ScriptableObject : Object {
    /// <summary>
    /// An instance made with new gets no Awake or OnEnable and no warning, unlike Unity, which
    /// warns that CreateInstance must be used.
    /// </summary>
    public ScriptableObject() { }

    public static ScriptableObject CreateInstance(string className) {
      var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null)
        ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes).FirstOrDefault(t => t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t));
      return type == null ? null : CreateInstance(type);
    }

    static IEnumerable<Type> SafeTypes(System.Reflection.Assembly a) {
      try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
    }

    public static ScriptableObject CreateInstance(Type type) {
      var so = CreateUnawakened(type);
      so.Awaken();
      return so;
    }

    // For the asset loaders: an instance whose fields are filled in before Awaken sends Awake and
    // OnEnable, as Unity does for an asset it loads.
    internal static ScriptableObject CreateUnawakened(Type type) {
      var so = (ScriptableObject)Activator.CreateInstance(type, true);
      so.m_Name = "";
      return so;
    }

    internal void Awaken() {
      SendMessageToSelf("Awake");
      SendMessageToSelf("OnEnable");
    }

    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    internal void SendMessageToSelf(string message) => ScriptMessages.Call(this, message);

    public void SetDirty() { }
  }
}
