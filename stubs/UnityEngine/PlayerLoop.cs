// Stand-in for the Unity engine (UnityEngine): the player loop. A host drives it frame by frame
// (Tick / RunFrames); it calls the scripts' messages (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause/Focus/Quit), found by reflection
// by name as Unity does, runs coroutines and Invoke timers, destroys objects at the end of the
// frame and advances Time. Scripts run in the project's script execution order (Unity keeps it in
// its project settings): read from <dataPath>/ProjectSettings/ScriptExecutionOrder.json, a script
// type's full name to its order ({ "GestureRecognizer": -100 }); lower runs first, a script not
// named is 0, scripts of one order run in the order they woke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public static class PlayerLoop {
    // Awoken, not yet destroyed scripts, in execution order, then in order of Awake.
    static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
    static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
    static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
    static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
    static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();

    sealed class InvokeEntry {
      public MonoBehaviour owner;
      public string method;
      public float time;
      public float repeatRate;
    }

    /// <summary>True once Application.Quit was called: the host ends its loop (and may call SendApplicationQuit).</summary>
    public static bool QuitRequested => Application.s_QuitRequested;

    /// <summary>The exit code given to Application.Quit (1 after Application.ForceCrash).</summary>
    public static int ExitCode => Application.s_ExitCode;

    /// <summary>True once Application.ForceCrash was called.</summary>
    public static bool CrashRequested => Application.s_CrashRequested;

    /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale for game time).</summary>
    public static void Tick(float deltaTime) {
      Debug.s_MainThread = System.Threading.Thread.CurrentThread;
      Time.BeginFrame(deltaTime);

      while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time && Time.fixedDeltaTime > 0f) {
        Time.s_FixedTime += Time.fixedDeltaTime;
        Time.s_InFixedTimeStep = true;
        try {
          RunStarts();
          foreach (var mb in s_Behaviours.ToArray())
            if (mb.m_OnEnableCalled && mb.m_Started && !mb.m_Destroyed) ScriptMessages.Call(mb, "FixedUpdate");
          ResumeCoroutines(WaitKind.FixedUpdate);
        } finally {
          Time.s_InFixedTimeStep = false;
        }
      }

      RunStarts();
      StepOperations();
      foreach (var mb in s_Behaviours.ToArray())
        if (mb.m_OnEnableCalled && mb.m_Started && !mb.m_Destroyed) ScriptMessages.Call(mb, "Update");
      RunInvokes();
      ResumeCoroutines(WaitKind.NextFrame);
      foreach (var mb in s_Behaviours.ToArray())
        if (mb.m_OnEnableCalled && mb.m_Started && !mb.m_Destroyed) ScriptMessages.Call(mb, "LateUpdate");
      ResumeCoroutines(WaitKind.EndOfFrame);
      ProcessDestroyQueue();
    }

    /// <summary>Runs the given number of frames of deltaTime seconds each, stopping early if Application.Quit is called.</summary>
    public static void RunFrames(int frames, float deltaTime) {
      for (int i = 0; i < frames && !QuitRequested; i++) Tick(deltaTime);
    }

    /// <summary>Runs frames of deltaTime seconds until the condition holds (true) or maxFrames ran (false).</summary>
    public static bool RunUntil(Func<bool> condition, float deltaTime, int maxFrames) {
      for (int i = 0; i < maxFrames; i++) {
        if (condition()) return true;
        if (QuitRequested) return false;
        Tick(deltaTime);
      }
      return condition();
    }

    /// <summary>Runs frames in real time (each frame's deltaTime measured on the clock, frames paced at
    /// Application.targetFrameRate, or 60 per second when it is not set) until Application.Quit is
    /// called or maxSeconds of real time passed.</summary>
    public static void RunRealtime(double maxSeconds = double.PositiveInfinity) {
      var clock = System.Diagnostics.Stopwatch.StartNew();
      double last = 0;
      while (!QuitRequested && clock.Elapsed.TotalSeconds < maxSeconds) {
        double now = clock.Elapsed.TotalSeconds;
        Tick((float)(now - last));
        last = now;
        double frame = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
        double wait = last + frame - clock.Elapsed.TotalSeconds;
        if (wait > 0) System.Threading.Thread.Sleep(System.TimeSpan.FromSeconds(wait));
      }
    }

    /// <summary>Forgets every object, coroutine, timer and listening server and resets Time, Random and the quit flag (for tests).</summary>
    public static void Reset() {
      foreach (var go in GameObject.s_All.ToArray()) {
        foreach (var c in go.m_Components) c.m_Destroyed = true;
        go.m_Destroyed = true;
      }
      GameObject.s_All.Clear();
      s_Behaviours.Clear();
      foreach (var co in s_Coroutines) co.m_Done = true;
      s_Coroutines.Clear();
      s_Invokes.Clear();
      s_DestroyQueue.Clear();
      s_Operations.Clear();
      Networking.NetworkServerSimple.ForgetListening();
      Time.ResetAll();
      Random.InitState(0);
      Application.s_QuitRequested = false;
      Application.s_CrashRequested = false;
      Application.s_ExitCode = 0;
    }

    /// <summary>Sends OnApplicationPause(paused) to the scripts.</summary>
    public static void SendApplicationPause(bool paused) {
      foreach (var mb in s_Behaviours.ToArray())
        if (!mb.m_Destroyed) ScriptMessages.Call(mb, "OnApplicationPause", paused);
    }

    /// <summary>Sends OnApplicationFocus(hasFocus) to the scripts and raises Application.focusChanged.</summary>
    public static void SendApplicationFocus(bool hasFocus) {
      foreach (var mb in s_Behaviours.ToArray())
        if (!mb.m_Destroyed) ScriptMessages.Call(mb, "OnApplicationFocus", hasFocus);
      Application.RaiseFocusChanged(hasFocus);
    }

    /// <summary>Sends OnApplicationQuit to the scripts, raises Application.quitting, then destroys every object.</summary>
    public static void SendApplicationQuit() {
      foreach (var mb in s_Behaviours.ToArray())
        if (!mb.m_Destroyed) ScriptMessages.Call(mb, "OnApplicationQuit");
      Application.RaiseQuitting();
      foreach (var go in GameObject.s_All.ToArray())
        if (!go.m_Destroyed && ReferenceEquals(go.m_Transform.m_Parent, null)) Object.DestroyNow(go);
    }

    static readonly RuntimeInitializeLoadType[] s_LoadOrder = {
      RuntimeInitializeLoadType.SubsystemRegistration,
      RuntimeInitializeLoadType.AfterAssembliesLoaded,
      RuntimeInitializeLoadType.BeforeSplashScreen,
      RuntimeInitializeLoadType.BeforeSceneLoad,
      RuntimeInitializeLoadType.AfterSceneLoad,
    };

    /// <summary>Calls the [RuntimeInitializeOnLoadMethod] static methods of the assembly, all load types in Unity's order.</summary>
    public static void RunRuntimeInitializeOnLoadMethods(Assembly assembly) => RunRuntimeInitializeOnLoadMethods(assembly, s_LoadOrder);

    /// <summary>Calls the [RuntimeInitializeOnLoadMethod] static methods of the assembly of the given load types, in Unity's order
    /// (e.g. BeforeSceneLoad before the host loads its scene, AfterSceneLoad after).</summary>
    public static void RunRuntimeInitializeOnLoadMethods(Assembly assembly, params RuntimeInitializeLoadType[] loadTypes) {
      Type[] types;
      try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
      var methods = types
        .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Select(m => new { m, a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() })
        .Where(x => x.a != null && x.m.GetParameters().Length == 0 && !x.m.ContainsGenericParameters)
        .ToList();
      foreach (var loadType in s_LoadOrder) {
        if (!loadTypes.Contains(loadType)) continue;
        foreach (var x in methods.Where(x => x.a.loadType == loadType)) {
          try {
            x.m.Invoke(null, null);
          } catch (TargetInvocationException e) {
            Debug.LogException(e.InnerException ?? e);
          }
        }
      }
    }

    // ---- scripts' life ----

    // The object of the component became active (or the component was added to an active object,
    // or enabled): Awake once, then OnEnable if enabled.
    internal static void Activate(Component c) {
      if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
      if (!mb.m_Awoken) {
        mb.m_Awoken = true;
        int order = ExecutionOrder(mb.GetType());
        int at = s_Behaviours.FindIndex(other => ExecutionOrder(other.GetType()) > order);
        s_Behaviours.Insert(at < 0 ? s_Behaviours.Count : at, mb);
        ScriptMessages.Call(mb, "Awake");
        if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
      }
      if (mb.m_Enabled && !mb.m_OnEnableCalled) {
        mb.m_OnEnableCalled = true;
        ScriptMessages.Call(mb, "OnEnable");
      }
    }

    // The component was disabled, or its object went inactive or is destroyed: OnDisable; an
    // object going inactive also stops the component's coroutines.
    internal static void Deactivate(Component c, bool objectInactive) {
      if (!(c is MonoBehaviour mb)) return;
      if (mb.m_OnEnableCalled) {
        mb.m_OnEnableCalled = false;
        ScriptMessages.Call(mb, "OnDisable");
      }
      if (objectInactive) StopCoroutines(mb, co => true);
    }

    internal static void SendDestroy(Component c) {
      if (!(c is MonoBehaviour mb)) return;
      StopCoroutines(mb, co => true);
      s_Invokes.RemoveAll(e => e.owner == mb);
      if (mb.m_Awoken) {
        ScriptMessages.Call(mb, "OnDestroy");
        s_Behaviours.Remove(mb);
      }
    }

    static string s_OrderPath;
    static Dictionary<string, int> s_Order = new Dictionary<string, int>();

    static int ExecutionOrder(Type type) {
      string path = System.IO.Path.Combine(Application.dataPath, "ProjectSettings", "ScriptExecutionOrder.json");
      if (path != s_OrderPath) {
        s_OrderPath = path;
        s_Order = System.IO.File.Exists(path)
          ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int>>(System.IO.File.ReadAllText(path))
          : new Dictionary<string, int>();
      }
      return s_Order.TryGetValue(type.FullName, out int order) ? order : 0;
    }

    internal static void QueueDestroy(Object obj, float delay) {
      s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + Math.Max(0f, delay)));
    }

    static void RunStarts() {
      for (int round = 0; round < 100; round++) {
        var pending = s_Behaviours.Where(mb => mb.m_OnEnableCalled && !mb.m_Started && !mb.m_Destroyed).ToList();
        if (pending.Count == 0) return;
        foreach (var mb in pending) {
          if (mb.m_Started || !mb.m_OnEnableCalled || mb.m_Destroyed) continue;
          mb.m_Started = true;
          var result = ScriptMessages.Call(mb, "Start");
          if (result is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            StartCoroutine(mb, routine, "Start");
        }
      }
    }

    static void ProcessDestroyQueue() {
      if (s_DestroyQueue.Count == 0) return;
      var due = s_DestroyQueue.Where(kv => kv.Value <= Time.s_Time).ToList();
      foreach (var kv in due) s_DestroyQueue.Remove(kv);
      foreach (var kv in due) Object.DestroyNow(kv.Key);
    }

    // ---- Invoke ----

    internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeatRate) {
      if (repeatRate == 0f) repeatRate = -1f;
      s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.s_Time + Math.Max(0f, delay), repeatRate = repeatRate });
    }

    internal static void CancelInvokes(MonoBehaviour owner, string method) =>
      s_Invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));

    internal static bool IsInvoking(MonoBehaviour owner, string method) =>
      s_Invokes.Any(e => e.owner == owner && (method == null || e.method == method));

    static void RunInvokes() {
      foreach (var e in s_Invokes.ToArray()) {
        if (e.time > Time.s_Time || !s_Invokes.Contains(e)) continue;
        if (!Object.IsAlive(e.owner)) { s_Invokes.Remove(e); continue; }
        if (e.repeatRate > 0f) e.time += e.repeatRate;
        else s_Invokes.Remove(e);
        ScriptMessages.InvokeByName(e.owner, e.method, null);
      }
    }

    // ---- async operations ----

    internal static void TrackOperation(AsyncOperation op) {
      if (!s_Operations.Contains(op)) s_Operations.Add(op);
    }

    static void StepOperations() {
      foreach (var op in s_Operations.ToArray()) {
        if (!op.allowSceneActivation) { op.m_Progress = Math.Max(op.m_Progress, 0.9f); continue; }
        s_Operations.Remove(op);
        op.Finish();
      }
    }

    // ---- coroutines ----

    internal enum WaitKind { NextFrame, Seconds, EndOfFrame, FixedUpdate, Coroutine, Operation }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
      var co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
      co.m_Stack.Push(routine);
      s_Coroutines.Add(co);
      Step(co);
      return co;
    }

    internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
      foreach (var co in s_Coroutines.ToArray())
        if (co.m_Owner == owner && !co.m_Done && which(co)) Finish(co);
    }

    static void Finish(Coroutine co) {
      co.m_Done = true;
      co.m_Stack.Clear();
      s_Coroutines.Remove(co);
    }

    static void ResumeCoroutines(WaitKind phase) {
      foreach (var co in s_Coroutines.ToArray()) {
        if (co.m_Done || co.m_Frame == Time.frameCount && phase != WaitKind.EndOfFrame && co.m_Kind != WaitKind.FixedUpdate) continue;
        bool ready;
        switch (co.m_Kind) {
          case WaitKind.NextFrame: ready = phase == WaitKind.NextFrame; break;
          case WaitKind.Seconds: ready = phase == WaitKind.NextFrame && Time.s_Time >= co.m_WaitUntil; break;
          case WaitKind.EndOfFrame: ready = phase == WaitKind.EndOfFrame; break;
          case WaitKind.FixedUpdate: ready = phase == WaitKind.FixedUpdate && co.m_FixedStep != Time.s_FixedTime; break;
          case WaitKind.Coroutine: ready = phase == WaitKind.NextFrame && co.m_WaitCoroutine.m_Done; break;
          case WaitKind.Operation: ready = phase == WaitKind.NextFrame && co.m_WaitOperation.isDone; break;
          default: ready = false; break;
        }
        if (ready) Step(co);
      }
    }

    // Runs the coroutine up to its next yield and notes what it waits for.
    static void Step(Coroutine co) {
      for (int guard = 0; guard < 100000; guard++) {
        if (co.m_Done) return;
        if (co.m_Stack.Count == 0) { Finish(co); return; }
        var top = co.m_Stack.Peek();
        bool moved;
        try {
          moved = top.MoveNext();
        } catch (Exception e) {
          Debug.LogException(e);
          Finish(co);
          return;
        }
        if (co.m_Done) return;
        if (!moved) {
          co.m_Stack.Pop();
          continue;
        }
        co.m_Frame = Time.frameCount;
        switch (top.Current) {
          case null:
            co.m_Kind = WaitKind.NextFrame;
            return;
          case WaitForSeconds w:
            co.m_Kind = WaitKind.Seconds;
            co.m_WaitUntil = Time.s_Time + w.m_Seconds;
            return;
          case WaitForEndOfFrame _:
            co.m_Kind = WaitKind.EndOfFrame;
            return;
          case WaitForFixedUpdate _:
            co.m_Kind = WaitKind.FixedUpdate;
            co.m_FixedStep = Time.s_InFixedTimeStep ? Time.s_FixedTime : float.NaN;
            return;
          case Coroutine other:
            if (other.m_Done) continue;
            co.m_Kind = WaitKind.Coroutine;
            co.m_WaitCoroutine = other;
            return;
          case AsyncOperation op:
            if (op.isDone) { co.m_Kind = WaitKind.NextFrame; return; }
            co.m_Kind = WaitKind.Operation;
            co.m_WaitOperation = op;
            return;
          case IEnumerator nested:
            co.m_Stack.Push(nested);
            continue;
          default:
            co.m_Kind = WaitKind.NextFrame;
            return;
        }
      }
    }
  }

  // Finds the scripts' messages by name (private or public, declared by the script's class or a
  // base class below MonoBehaviour / ScriptableObject) and calls them, logging their exceptions.
  internal static class ScriptMessages {
    static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

    static MethodInfo Find(Type type, string name, int argCount) {
      var key = (type, name, argCount);
      lock (s_Cache) {
        if (s_Cache.TryGetValue(key, out var cached)) return cached;
      }
      MethodInfo found = null;
      for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType) {
        foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          if (m.Name != name || m.ContainsGenericParameters) continue;
          int n = m.GetParameters().Length;
          if (argCount >= 0 ? n == argCount : n <= 1) { found = m; break; }
        }
        if (found != null) break;
      }
      lock (s_Cache) s_Cache[key] = found;
      return found;
    }

    // A message with no argument, or with one (OnApplicationPause/Focus take a bool).
    public static object Call(Object target, string name, object arg = null) {
      var m = arg == null ? Find(target.GetType(), name, 0) : (Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0));
      if (m == null) return null;
      return Invoke(target, m, m.GetParameters().Length == 0 ? null : new[] { arg });
    }

    public static bool Send(MonoBehaviour target, string name, object value) {
      var m = Find(target.GetType(), name, -1);
      if (m == null) return false;
      Invoke(target, m, m.GetParameters().Length == 0 ? null : new[] { value });
      return true;
    }

    public static object InvokeByName(MonoBehaviour target, string name, object value) {
      var m = Find(target.GetType(), name, -1);
      if (m == null) {
        Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
        return null;
      }
      return Invoke(target, m, m.GetParameters().Length == 0 ? null : new[] { value });
    }

    static object Invoke(Object target, MethodInfo m, object[] args) {
      try {
        return m.Invoke(target, args);
      } catch (TargetInvocationException e) {
        Debug.LogException(e.InnerException ?? e, target);
        return null;
      } catch (ArgumentException e) {
        Debug.LogException(e, target);
        return null;
      }
    }
  }
}
