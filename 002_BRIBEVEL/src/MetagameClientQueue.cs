/*
 * Sends backend requests through a MetagameClient in two ways. Queued requests run one at a time
 * in FIFO order, each starting only after the previous one answers. Off-queue requests run as soon
 * as they are added and can overlap. Both kinds stay stored until answered, so ResumeRequests can
 * replay them; Request and RequestOffQueue execute at once only when the client is connected.
 * Caller callbacks are wrapped so that each reply first updates the queue or map and then reaches
 * the caller. A handled failure forces a disconnect, reports the response to the error callback
 * and, for some codes or any message, drops pending work.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public class MetagameClientQueue
{
    private MetagameClient _client;

    /// <summary>
    /// A single id source shared by both kinds of request; ids start at 1 and grow by one with each
    /// request built.
    /// </summary>
    private int _counter;
    private Action<string> _errorCallback;
    /// <summary>
    /// Only the head of the queue is in flight at a time; FinishQueuedRequest treats any queued
    /// reply as belonging to the head.
    /// </summary>
    private Queue<MetagameClientQueueRequest> _requestQueue;
    private IDictionary<int, MetagameClientQueueRequest> _independentRequests;

    public MetagameClientQueue(MetagameClient client)
    {
        _client = client;
        _requestQueue = new Queue<MetagameClientQueueRequest>();
        _independentRequests = new Dictionary<int, MetagameClientQueueRequest>();
    }

    public void SetErrorCallback(Action<string> errorCallback)
    {
        _errorCallback = errorCallback;
    }

    public void ClearAllRequests()
    {
        _requestQueue.Clear();
        _independentRequests.Clear();
    }

    /// <summary>
    /// Executes the head of the queue and every stored off-queue request; the connection state is
    /// not checked here.
    /// </summary>
    public void ResumeRequests()
    {
        TriggerNextQueuedRequest();
        TriggerIndependentRequests();
    }

    public void Request(string route, Func<JsonObject> parameters, Action<JsonObject> success, Action<string, JsonObject> failure = null, bool shouldHandleError = true)
    {
        Logger.Log("<MetagameClientQueue> Add new request on route "
            + route + ". Queue size: " + (_requestQueue.Count + 1) + ".");

        MetagameClientQueueRequest request = BuildQueuedRequest(
            route, parameters, success, failure, shouldHandleError
        );
        AddRequestToQueue(request);
    }

    public void RequestOffQueue(string route, Func<JsonObject> parameters, Action<JsonObject> success, Action<string, JsonObject> failure = null, bool shouldHandleError = true)
    {
        Logger.Log("<MetagameClientQueue> Start new request on route "
            + route + ". List size: " + (_independentRequests.Count + 1) + ".");

        MetagameClientQueueRequest request = BuildIndependentRequest(
            route, parameters, success, failure, shouldHandleError
        );
        StartIndependentRequest(request);
    }

    /// <summary>
    /// parameters is a factory that is called on every execution, so a replayed request sends
    /// freshly built parameters rather than those from when it was added.
    /// </summary>
    private Action BuildRequest(string route, Func<JsonObject> parameters, Action<JsonObject> success, Action<string, string, JsonObject> failure = null, bool shouldHandleError = true)
    {
        return () =>
        {
            Logger.Log("<MetagameClientQueue> Requesting on route " + route + ".");
            _client.Request(
                route,
                parameters(),
                success,
                (string error, string code, JsonObject data) =>
                {
                    Logger.LogWarning("<MetagameClientQueue> Request failed. Error code: "
                        + code + ", message: " + error + ". Response:\n" + data);

                    if (failure != null)
                    {
                        failure(error, code, data);
                    }
                }
            );
        };
    }

    private MetagameClientQueueRequest BuildQueuedRequest(string route, Func<JsonObject> parameters, Action<JsonObject> success, Action<string, JsonObject> failure, bool shouldHandleError)
    {
        int requestId = ++_counter;

        Action<JsonObject> _success = (JsonObject response) =>
        {
            // The queue advances before the caller's success runs, so the next queued request has
            // already been sent when that callback executes.
            FinishQueuedRequest();
            if (success != null)
            {
                success(response);
            }
        };

        Action<string, string, JsonObject> _failure = (string error, string code, JsonObject response) =>
        {
            // With shouldHandleError false, a failure only removes this request and moves on, as a
            // success would. Otherwise HandleQueuedRequestFailed decides, and the request can stay
            // at the head to be retried.
            if (shouldHandleError)
            {
                HandleQueuedRequestFailed(requestId, error, code, response);
            }
            else
            {
                FinishQueuedRequest();
            }

            if (failure != null)
            {
                // The caller receives the code and the response, but not the error message.
                failure(code, response);
            }
        };

        Action execute = BuildRequest(route, parameters, _success, _failure);
        return new MetagameClientQueueRequest(requestId, execute, success, failure);
    }

    private MetagameClientQueueRequest BuildIndependentRequest(string route, Func<JsonObject> parameters, Action<JsonObject> success, Action<string, JsonObject> failure, bool shouldHandleError)
    {
        int requestId = ++_counter;

        Action<JsonObject> _success = (JsonObject response) =>
        {
            if (success != null)
            {
                success(response);
            }

            // Off-queue entries are removed after the caller's success returns, the reverse of the
            // order used for queued requests.
            FinishIndependentRequest(requestId);
        };

        Action<string, string, JsonObject> _failure = (string error, string code, JsonObject response) =>
        {
            if (shouldHandleError)
            {
                HandleIndependentRequestFailed(requestId, error, code, response);
            }
            else
            {
                FinishIndependentRequest(requestId);
            }

            if (failure != null)
            {
                failure(code, response);
            }
        };

        Action execute = BuildRequest(route, parameters, _success, _failure);
        return new MetagameClientQueueRequest(requestId, execute, success, failure);
    }

    private void AddRequestToQueue(MetagameClientQueueRequest request)
    {
        // Only a request added to an empty queue starts here; later ones wait for
        // FinishQueuedRequest. If the client is disconnected, even the first waits for
        // ResumeRequests.
        bool mustExecuteImmediately = (_requestQueue.Count == 0);
        _requestQueue.Enqueue(request);

        if (mustExecuteImmediately && _client.IsConnected())
        {
            TriggerNextQueuedRequest();
        }
    }

    private void StartIndependentRequest(MetagameClientQueueRequest request)
    {
        // The request is stored before it executes, so its reply or a ResumeRequests replay can
        // find it by id.
        _independentRequests[request.identifier] = request;

        if (_client.IsConnected())
        {
            request.execute();
        }
    }

    private void TriggerNextQueuedRequest()
    {
        if (_requestQueue.Count > 0)
        {
            Logger.Log("<MetagameClientQueue> Triggered new request.");
            _requestQueue.Peek().execute();
        }
    }

    private void TriggerIndependentRequests()
    {
        foreach (KeyValuePair<int, MetagameClientQueueRequest> item in _independentRequests)
        {
            item.Value.execute();
        }
    }

    private void FinishQueuedRequest()
    {
        if (_requestQueue.Count > 0)
        {
            _requestQueue.Dequeue();
            Logger.Log("<MetagameClientQueue> Received queued request response. Clean corresponding request. "
                + "Queue size: " + _requestQueue.Count + ".");

            TriggerNextQueuedRequest();
        }
    }

    private void FinishIndependentRequest(int requestId)
    {
        if (_independentRequests.ContainsKey(requestId))
        {
            _independentRequests.Remove(requestId);
        }

        Logger.Log("<MetagameClientQueue> Received independent request response. Clean corresponding request. "
           + "List size: " + _independentRequests.Count + ".");
    }

    private void HandleQueuedRequestFailed(int requestId, string error, string code, JsonObject response)
    {
        // Every handled failure drops the connection first, whatever the code.
        _client.ForceDisconnect();

        // For example, an empty error with code "500" empties the whole queue. Every other queued
        // request's failure is called with an empty code, and the failing request's own failure
        // runs afterwards from its wrapper. An empty error with code "404" keeps the queue intact,
        // so the same request is retried at the head on ResumeRequests.
        bool shouldCancelQueue = !string.IsNullOrEmpty(error)
            || code.Contains("500") || code.Contains("400");
        if (shouldCancelQueue)
        {
            Logger.LogWarning("<MetagameClientQueue> Invalid queued request in context. Reset request queue.");
            while (_requestQueue.Count > 0)
            {
                MetagameClientQueueRequest request = _requestQueue.Dequeue();
                if (request.identifier != requestId && request.failure != null)
                {
                    request.failure(string.Empty, new JsonObject());
                }
            }
        }

        if (_errorCallback != null)
        {
            _errorCallback(response.ToString());
        }
    }

    private void HandleIndependentRequestFailed(int requestId, string error, string code, JsonObject response)
    {
        _client.ForceDisconnect();

        // When this is false, the request stays in the map and is executed again by
        // ResumeRequests.
        bool shouldRemove = !string.IsNullOrEmpty(error)
            || code.Contains("500") || code.Contains("400");
        if (shouldRemove)
        {
            Logger.LogWarning("<MetagameClientQueue> Invalid independent request in context. Remove from list.");
            FinishIndependentRequest(requestId);
        }

        if (_errorCallback != null)
        {
            _errorCallback(response.ToString());
        }
    }
}

/// <summary>
/// Holds the caller's original callbacks: only execute carries the wrappers that update the queue,
/// and the queue reset calls failure directly.
/// </summary>
public class MetagameClientQueueRequest
{
    public int identifier;
    public Action execute;
    public Action<JsonObject> success;
    public Action<string, JsonObject> failure;

    public MetagameClientQueueRequest(int identifier, Action execute, Action<JsonObject> success, Action<string, JsonObject> failure)
    {
        this.identifier = identifier;
        this.execute = execute;
        this.success = success;
        this.failure = failure;
    }
}
