// Stand-in for the Maestro client library: the client a match server registers with the room
// orchestrator through. It is reached from the namespace Pitaya (GameplayMaestroClient.cs names
// no other). No orchestrator runs: what the server reports (its status, room events, pings) is
// accepted and kept for the host to read, and the orchestrator's request to terminate is made
// with AskToTerminate, which calls the server's terminating callback on the player loop.
using System.Collections.Generic;

namespace Pitaya
{
    public static class MaestroClient
    {
        public delegate void OnTerminating();

        public enum Status
        {
            Ready,
            Occupied,
            Terminating,
            Terminated,
        }

        static OnTerminating s_OnTerminating;
        static readonly List<KeyValuePair<string, string>> s_RoomEvents = new List<KeyValuePair<string, string>>();

        public static bool Initialized { get; private set; }
        public static string Url { get; private set; }
        public static Status CurrentStatus { get; private set; } = Status.Ready;
        /// <summary>The metadata sent with the last status (null when none was).</summary>
        public static string StatusMetadata { get; private set; }
        public static int Pings { get; private set; }
        /// <summary>The room events sent so far (name and metadata), oldest first.</summary>
        public static IList<KeyValuePair<string, string>> RoomEvents => s_RoomEvents.AsReadOnly();

        public static void Initialize(string url, string roomId, string roomToken, bool debug, float timeoutSeconds, OnTerminating onTerminating)
        {
            Url = url;
            s_OnTerminating = onTerminating;
            CurrentStatus = Status.Ready;
            StatusMetadata = null;
            Pings = 0;
            s_RoomEvents.Clear();
            Initialized = true;
        }

        public static void UpdateStatus(Status status, string metadata = null)
        {
            CurrentStatus = status;
            StatusMetadata = metadata;
        }

        public static void RoomEvent(string eventName, string metadata)
        {
            s_RoomEvents.Add(new KeyValuePair<string, string>(eventName, metadata));
        }

        public static void Ping()
        {
            Pings++;
        }

        /// <summary>The orchestrator asks the room to end: the terminating callback runs on the player loop.</summary>
        public static void AskToTerminate()
        {
            OnTerminating callback = s_OnTerminating;
            if (Initialized && callback != null)
            {
                PitayaDispatcher.Post(() => callback());
            }
        }
    }
}
