/*
 * Lets plain classes run Unity coroutines by forwarding to a CoroutineExposer component, either
 * given or added to a new GameObject with the given name. DispatchAsync wraps an action in a
 * coroutine that first waits the optional delay.
 */
using System.Collections;
using UnityEngine;

public class CoroutineWrapper
{
    public CoroutineWrapper(string coroutineName) : this(new GameObject(coroutineName).AddComponent<CoroutineExposer>())
    {
    }

    public CoroutineWrapper(CoroutineExposer exposer)
    {
        _coroutineExposer = exposer;
    }

    public void DispatchAsync(System.Action action, float afterSeconds = 0)
    {
        StartCoroutine(DispatchCoroutine(action, afterSeconds));
    }

    public Coroutine StartCoroutine(IEnumerator enumerator)
    {
        return _coroutineExposer.StartCoroutine(enumerator);
    }

    public void StopCoroutine(Coroutine coroutine)
    {
        _coroutineExposer.StopCoroutine(coroutine);
    }

    private IEnumerator DispatchCoroutine(System.Action action, float afterSeconds)
    {
        WaitForSeconds delay = null;

        if (afterSeconds > 0)
        {
            delay = new WaitForSeconds(afterSeconds);
        }
        
        // A null delay still yields one frame, so even afterSeconds 0 runs the action on a later
        // frame, never inside DispatchAsync.
        yield return delay;

        action?.Invoke();
    }

    private void Destroy()
    {
        Object.Destroy(_coroutineExposer.gameObject);
    }

    private CoroutineExposer _coroutineExposer;

}
