/*
 * Callback signatures and lifecycle states for a server-sent events source; every callback
 * receives the EventSource that raised it.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    /// <summary>
    /// Returns bool, so the handler decides about a retry.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);
    /// <summary>
    /// Reports both the previous and the new States value.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);

    public enum States
    {
        Initial = 0,
        Connecting = 1,
        Open = 2,
        Retrying = 3,
        Closing = 4,
        Closed = 5,
    }
}
