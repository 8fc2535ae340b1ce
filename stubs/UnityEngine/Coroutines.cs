// Stand-in for the Unity engine (UnityEngine): coroutines and what they yield, run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
  public class YieldInstruction {
  }

  public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour m_Owner;
    internal IEnumerator m_Root;
    internal string m_MethodName;
    internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
    internal bool m_Done;
    internal int m_Frame;
    internal PlayerLoop.WaitKind m_Kind;
    internal float m_WaitUntil;
    internal float m_FixedStep;
    internal Coroutine m_WaitCoroutine;
    internal AsyncOperation m_WaitOperation;

    internal Coroutine() { }
  }

  public sealed class WaitForSeconds : YieldInstruction {
    internal readonly float m_Seconds;
    public WaitForSeconds(float seconds) { m_Seconds = seconds; }
  }

  public sealed class WaitForEndOfFrame : YieldInstruction {
  }

  public sealed class WaitForFixedUpdate : YieldInstruction {
  }

  public abstract class CustomYieldInstruction : IEnumerator {
    public abstract bool keepWaiting { get; }
    public object Current => null;
    public bool MoveNext() => keepWaiting;
    public virtual void Reset() { }
  }

  public class WaitForSecondsRealtime : CustomYieldInstruction {
    float m_WaitUntil = -1f;

    public WaitForSecondsRealtime(float time) { waitTime = time; }

    public float waitTime { get; set; }

    public override bool keepWaiting {
      get {
        if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
        bool wait = Time.realtimeSinceStartup < m_WaitUntil;
        if (!wait) Reset();
        return wait;
      }
    }

    public override void Reset() { m_WaitUntil = -1f; }
  }

  public sealed class WaitUntil : CustomYieldInstruction {
    readonly Func<bool> m_Predicate;
    public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
    public override bool keepWaiting => !m_Predicate();
  }

  public sealed class WaitWhile : CustomYieldInstruction {
    readonly Func<bool> m_Predicate;
    public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
    public override bool keepWaiting => m_Predicate();
  }

  // An operation that completes in a later frame. Subclasses (asset, scene and web requests) call
  // CompleteLater(work) to have the player loop do the work and complete them at the next frame
  // (held at progress 0.9 while allowSceneActivation is false), or Complete() when done at once.
  public partial class AsyncOperation : YieldInstruction {
    internal bool m_IsDone;
    internal float m_Progress;
    Action m_Work;
    Action<AsyncOperation> m_Completed;

    public AsyncOperation() { }

    public bool isDone => m_IsDone;
    public float progress => m_IsDone ? 1f : m_Progress;
    /// <summary>
    /// This class only stores priority; in Unity it sets the order in which queued asynchronous
    /// operations run.
    /// </summary>
    public int priority { get; set; }
    public bool allowSceneActivation { get; set; } = true;

    public event Action<AsyncOperation> completed {
      add {
        if (m_IsDone) value?.Invoke(this);
        else m_Completed += value;
      }
      remove => m_Completed -= value;
    }

    protected internal void CompleteLater(Action work) {
      m_Work += work;
      PlayerLoop.TrackOperation(this);
    }

    protected internal void Complete() {
      if (m_IsDone) return;
      m_IsDone = true;
      m_Progress = 1f;
      var handlers = m_Completed;
      m_Completed = null;
      if (handlers == null) return;
      foreach (Action<AsyncOperation> h in handlers.GetInvocationList()) {
        try { h(this); } catch (Exception e) { Debug.LogException(e); }
      }
    }

    internal void Finish() {
      var work = m_Work;
      m_Work = null;
      try { work?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
      Complete();
    }
  }
}
