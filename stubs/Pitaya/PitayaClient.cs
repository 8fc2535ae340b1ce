// Stand-in for the Pitaya client library (Pitaya): the client the game reaches its backend with.
// No socket is opened: a connection reaches the small backend of this stand-in (LocalBackend),
// which serves the hosts of this machine. Every answer, push and change of state reaches the
// caller on the player loop (in the Update of a hidden object), never inside the call itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pitaya
{
    public enum PitayaClientState
    {
        inited,
        connecting,
        connected,
        disconnecting,
    }

    public enum PitayaNetWorkState
    {
        CONNECTED,
        DISCONNECTED,
        LOW_NETWORK,
        KICKED,
        ERROR,
    }

    public enum PitayaLogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Disable,
    }

    public class PitayaError
    {
        public string Code;
        public string Msg;

        public PitayaError(string code, string msg)
        {
            Code = code;
            Msg = msg;
        }

        public override string ToString()
        {
            return Code + ": " + Msg;
        }
    }

    public class PitayaClient : IDisposable
    {
        static PitayaLogLevel s_LogLevel = PitayaLogLevel.Info;

        readonly string _certificateName;
        readonly Dictionary<string, Action<string>> _routes = new Dictionary<string, Action<string>>();
        // Raised on each connection: a call still on its way when the link drops is not answered.
        int _link;
        bool _disposed;

        public event Action<PitayaNetWorkState> NetWorkStateChangedEvent;

        public PitayaClientState State { get; private set; } = PitayaClientState.inited;

        public PitayaClient()
        {
        }

        /// <summary>A client over TLS; the stand-in takes the certificate's name and checks nothing.</summary>
        public PitayaClient(string certificateName)
        {
            _certificateName = certificateName;
        }

        public static void SetLogLevel(PitayaLogLevel level)
        {
            s_LogLevel = level;
        }

        /// <summary>
        /// Starts connecting; CONNECTED follows on the player loop when the host is this machine
        /// (where the backend is), ERROR otherwise.
        /// </summary>
        public void Connect(string host, int port)
        {
            if (_disposed || State == PitayaClientState.connected || State == PitayaClientState.connecting)
            {
                return;
            }
            State = PitayaClientState.connecting;
            int link = ++_link;
            Log(PitayaLogLevel.Info, "connecting to " + host + ":" + port);
            PitayaDispatcher.Post(() =>
            {
                if (_disposed || link != _link || State != PitayaClientState.connecting)
                {
                    return;
                }
                if (LocalBackend.Serves(host))
                {
                    State = PitayaClientState.connected;
                    LocalBackend.Attach(this);
                    Raise(PitayaNetWorkState.CONNECTED);
                }
                else
                {
                    Log(PitayaLogLevel.Error, "cannot reach " + host + ":" + port);
                    State = PitayaClientState.inited;
                    Raise(PitayaNetWorkState.ERROR);
                }
            });
        }

        /// <summary>
        /// Sends a request; the backend's answer (a JSON text with "code" and "payload") goes to
        /// action, a route it does not serve or a call without a connection goes to errorAction.
        /// </summary>
        public void Request(string route, string msg, int timeout, Action<string> action, Action<PitayaError> errorAction)
        {
            if (_disposed)
            {
                return;
            }
            if (State != PitayaClientState.connected)
            {
                PitayaDispatcher.Post(() => errorAction?.Invoke(new PitayaError("PIT-400", "client not connected")));
                return;
            }
            int link = _link;
            PitayaError error;
            string answer = LocalBackend.Answer(this, route, msg, out error);
            PitayaDispatcher.Post(() =>
            {
                if (_disposed || link != _link)
                {
                    return;
                }
                if (error != null)
                {
                    Log(PitayaLogLevel.Warn, route + " " + error);
                    errorAction?.Invoke(error);
                }
                else
                {
                    action?.Invoke(answer);
                }
            });
        }

        public void Request(string route, string msg, Action<string> action, Action<PitayaError> errorAction)
        {
            Request(route, msg, -1, action, errorAction);
        }

        /// <summary>Pushes from the backend on this route go to action (one listener a route).</summary>
        public void OnRoute(string route, Action<string> action)
        {
            _routes[route] = action;
        }

        public void OffRoute(string route)
        {
            _routes.Remove(route);
        }

        /// <summary>
        /// Drops the link; the listeners still subscribed hear of it as LOW_NETWORK on the player
        /// loop, with the client back in the inited state.
        /// </summary>
        public void Disconnect()
        {
            if (_disposed || State == PitayaClientState.inited || State == PitayaClientState.disconnecting)
            {
                return;
            }
            State = PitayaClientState.disconnecting;
            int link = ++_link;
            LocalBackend.Detach(this);
            PitayaDispatcher.Post(() =>
            {
                if (_disposed || link != _link)
                {
                    return;
                }
                State = PitayaClientState.inited;
                Raise(PitayaNetWorkState.LOW_NETWORK);
            });
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            ++_link;
            LocalBackend.Detach(this);
            State = PitayaClientState.inited;
            _routes.Clear();
            NetWorkStateChangedEvent = null;
        }

        /// <summary>A push from the backend, delivered on the player loop to the route's listener.</summary>
        internal void Push(string route, string msg)
        {
            int link = _link;
            PitayaDispatcher.Post(() =>
            {
                Action<string> action;
                if (!_disposed && link == _link && _routes.TryGetValue(route, out action))
                {
                    action(msg);
                }
            });
        }

        void Raise(PitayaNetWorkState state)
        {
            Log(PitayaLogLevel.Info, "network state " + state);
            NetWorkStateChangedEvent?.Invoke(state);
        }

        static void Log(PitayaLogLevel level, string message)
        {
            if (level >= s_LogLevel && s_LogLevel != PitayaLogLevel.Disable)
            {
                Debug.Log("[Pitaya] " + message);
            }
        }
    }

    /// <summary>Runs the client's callbacks in the Update of a hidden object, on the player loop.</summary>
    internal class PitayaDispatcher : MonoBehaviour
    {
        static PitayaDispatcher s_Instance;
        static readonly Queue<Action> s_Queue = new Queue<Action>();

        internal static void Post(Action action)
        {
            if (s_Instance == null)
            {
                var go = new GameObject("PitayaDispatcher");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<PitayaDispatcher>();
                // Calls posted before a reset of the player loop belong to the world it forgot.
                s_Queue.Clear();
            }
            s_Queue.Enqueue(action);
        }

        void Update()
        {
            // Calls posted while these run wait for the next frame.
            for (int n = s_Queue.Count; n > 0 && s_Queue.Count > 0; n--)
            {
                s_Queue.Dequeue()();
            }
        }
    }
}
