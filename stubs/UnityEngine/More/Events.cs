// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction. Listeners added
// by code are kept and really invoked, in the order they were added.
using System.Collections.Generic;

namespace UnityEngine.Events {
  public delegate void UnityAction();
  public delegate void UnityAction<T0>(T0 arg0);
  public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

  public abstract class UnityEventBase {
    private protected readonly List<System.Delegate> _listeners = new List<System.Delegate>();

    public void RemoveAllListeners() {
      _listeners.Clear();
    }

    private protected void Add(System.Delegate call) {
      _listeners.Add(call);
    }

    private protected void Remove(System.Delegate call) {
      _listeners.Remove(call);
    }

    // A listener added or removed while the event runs takes effect from the next Invoke.
    private protected IEnumerable<T> Listeners<T>() where T : System.Delegate {
      foreach (System.Delegate call in _listeners.ToArray()) yield return (T)call;
    }
  }

  public class UnityEvent : UnityEventBase {
    public void AddListener(UnityAction call) => Add(call);
    public void RemoveListener(UnityAction call) => Remove(call);

    public void Invoke() {
      foreach (UnityAction call in Listeners<UnityAction>()) call();
    }
  }

  public class UnityEvent<T0> : UnityEventBase {
    public void AddListener(UnityAction<T0> call) => Add(call);
    public void RemoveListener(UnityAction<T0> call) => Remove(call);

    public void Invoke(T0 arg0) {
      foreach (UnityAction<T0> call in Listeners<UnityAction<T0>>()) call(arg0);
    }
  }
}
