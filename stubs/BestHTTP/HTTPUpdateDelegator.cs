// Stand-in for BestHTTP's update delegator: the hidden object, made on the first request and
// kept across scene loads, whose Update calls the callbacks of the finished requests on the
// player loop's thread.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
    internal sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        private static readonly ConcurrentQueue<Action> Finished = new ConcurrentQueue<Action>();
        private static HTTPUpdateDelegator _instance;

        internal static void EnsureCreated()
        {
            if (_instance != null)
            {
                return;
            }
            var go = new GameObject("HTTP Update Delegator");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<HTTPUpdateDelegator>();
        }

        internal static void Enqueue(Action callback)
        {
            Finished.Enqueue(callback);
        }

        private void Update()
        {
            Action callback;
            while (Finished.TryDequeue(out callback))
            {
                callback();
            }
        }
    }
}
