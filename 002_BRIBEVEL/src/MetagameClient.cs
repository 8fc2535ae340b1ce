/*
 * Wraps a Pitaya client for the metagame backend. It opens and reopens the connection to a fixed
 * host and port, and it turns network-state events into connected, reconnected, failure,
 * disconnected and kicked callbacks. It also sends JSON requests whose replies are routed to
 * success or failure by their response code. Connect attaches the connect handler, while Reconnect
 * replaces whichever handler is attached with the reconnect handler. OnApplicationPause drops the
 * connection when the app goes to background; on return, the time away decides whether to force a
 * disconnect or only run a health check.
 */
using System;
using UnityEngine;
using SimpleJson;
using Pitaya;
using BRIBEVEL;

public class MetagameClient
{
    private PitayaClient _client;

    private string _host;
    private int _port;
    /// <summary>
    /// Epoch seconds stored when the app is paused; OnApplicationPause compares against this value
    /// on resume.
    /// </summary>
    private long _backgroundTimestamp;

    #region Callbacks

    private Action<MetagameClient> _connectedCallback;
    private Action<MetagameClient> _failureCallback;
    private Action<MetagameClient> _reconnectedCallback;
    private Action _disconnectedCallback;
    private Action<MetagameClient> _kickedCallback;

    /// <summary>
    /// Each callback is write-only and holds a single delegate: setting it replaces the previous
    /// value, and ClearCallbacks sets all five to null.
    /// </summary>
    public Action<MetagameClient> ConnectedCallback
    {
        set { _connectedCallback = value; }
    }

    public Action<MetagameClient> FailureCallback
    {
        set { _failureCallback = value; }
    }

    public Action<MetagameClient> ReconnectedCallback
    {
        set { _reconnectedCallback = value; }
    }

    public Action DisconnectedCallback
    {
        set { _disconnectedCallback = value; }
    }

    public Action<MetagameClient> KickedCallback
    {
        set { _kickedCallback = value; }
    }

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="MetagameClient"/> class.
    /// </summary>
    /// <param name="host">Host.</param>
    /// <param name="port">Port.</param>
    public MetagameClient(string host, int port, PitayaClient client)
    {
        _host = host;
        _port = port;
        _client = client;
    }

    /// <summary>
    /// Determines whether this instance is connected.
    /// </summary>
    /// <returns><c>true</c> if this instance is connected; otherwise, <c>false</c>.</returns>
    public bool IsConnected()
    {
        return _client.State == PitayaClientState.connected;
    }

    public bool IsConnecting()
    {
        return _client.State == PitayaClientState.connecting;
    }

    /// <summary>
    /// Connect this instance and send a handshake
    /// </summary>
    public void Connect()
    {
        // The handler is attached before the connect call so that the state events of this attempt
        // reach it.
        _client.NetWorkStateChangedEvent += ConnectNetworkStateChangedEvent;

        Logger.Log("Will connect to host: " + _host + ", port: " + _port);

        _client.Connect(_host, _port);
    }

    public void ClearCallbacks()
    {
        _connectedCallback = null;
        _failureCallback = null;
        _reconnectedCallback = null;
        _disconnectedCallback = null;
        _kickedCallback = null;
    }

    public void Destroy()
    {
        _client.Dispose();
    }

    /// <summary>
    /// Reconnect to the latest host and port.
    /// </summary>
    public void Reconnect()
    {
        // Removing both handlers and then adding the reconnect handler leaves exactly one
        // reconnect subscription, even when Reconnect is entered repeatedly from the LOW_NETWORK
        // branches.
        _client.NetWorkStateChangedEvent -= ConnectNetworkStateChangedEvent;
        _client.NetWorkStateChangedEvent -= ReconnectNetworkStateChangedEvent;
        _client.NetWorkStateChangedEvent += ReconnectNetworkStateChangedEvent;

        _client.Connect(_host, _port);
    }

    /// <summary>
    /// Perform a healtCheck to the server.
    /// </summary>
    public void HealthCheck(Action<JsonObject> success, Action<string, string, JsonObject> failure)
    {
        // Passes a timeout of 2 instead of the -1 that the overload without a timeout uses.
        Request(
          "metagame.playerHandler.healthCheck",
          new JsonObject(),
          2,
          success,
          failure
        );
    }

    /// <summary>
    /// Send a request to the backend
    /// </summary>
    /// <param name="route">Route.</param>
    /// <param name="parameters">Parameters.</param>
    /// <param name="success">Success.</param>
    /// <param name="failure">Failure.</param>
    public void Request(string route, JsonObject parameters, Action<JsonObject> success, Action<string, string, JsonObject> failure)
    {
        RequestInternal(route, parameters, -1, success, failure);
    }

    public void Request(string route, JsonObject parameters, int timeout, Action<JsonObject> success, Action<string, string, JsonObject> failure)
    {
        RequestInternal(route, parameters, timeout, success, failure);
    }

    public void Subscribe(string route, Action<JsonObject> callback)
    {
        // Each message pushed on the route arrives as a string and is parsed into a JsonObject
        // before the callback runs.
        _client.OnRoute(route, (string msg) =>
        {
            JsonObject message = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(msg);
            callback(message);
        });
    }

    public void Unsubscribe(string route)
    {
        _client.OffRoute(route);
    }

    public void Disconnect()
    {
        Logger.Log("Disconnect");
        // Unlike ForceDisconnect, this detaches both state handlers first, so this class raises
        // none of its state callbacks for the disconnect.
        _client.NetWorkStateChangedEvent -= ConnectNetworkStateChangedEvent;
        _client.NetWorkStateChangedEvent -= ReconnectNetworkStateChangedEvent;
        _client.Disconnect();
    }

    public void ForceDisconnect()  //Note: similar to disconnect, but there might be the case that might need to reconnect before require a disconnect
    {
        Logger.Log("Force Disconnect");
        _client.Disconnect();
    }

    private void RequestInternal(string route, JsonObject parameters, int timeout, Action<JsonObject> success, Action<string, string, JsonObject> failure)
    {
        // Parameters are serialised to a JSON string; the reply is parsed and its code field
        // decides which callback runs.
        _client.Request(route, parameters.ToString(), timeout,
            (string response) =>
            {
                JsonObject body = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(response);
                string code = body["code"] as string;
                // A reply without a payload still reaches success, carrying an empty object.
                JsonObject payload = new JsonObject();
                if (body.ContainsKey("payload"))
                {
                    payload = body["payload"] as JsonObject;
                }
                // The check is a substring test on the code string: "200" and "201" succeed, while
                // "404" goes to failure with the msg field, the code and the whole body.
                if (code.Contains("200") || code.Contains("201"))
                {
                    success(payload);
                }
                else
                {
                    failure(body["msg"] as string, code, body);
                }
            }
        , (PitayaError error) =>
        {
            // Transport errors reported by Pitaya use the same failure signature, with an empty
            // body.
            failure(error.Msg, error.Code, new JsonObject());
        });
    }

    /// <summary>
    /// Raises the connect network state changed event.
    /// </summary>
    /// <param name="networkState">Network state.</param>
    private void ConnectNetworkStateChangedEvent(PitayaNetWorkState networkState)
    {
        Logger.Log("ConnectNetworkStateChangedEvent: " + networkState);

        switch (networkState)
        {
            // On ERROR the handler detaches itself, so a later attempt needs Connect or Reconnect
            // to subscribe a handler again.
            case PitayaNetWorkState.ERROR:
                _client.NetWorkStateChangedEvent -= ConnectNetworkStateChangedEvent;
                if (_failureCallback != null)
                {
                    _failureCallback(this);
                }
                break;
            case PitayaNetWorkState.CONNECTED:
                if (_connectedCallback != null)
                {
                    _connectedCallback(this);
                }
                break;
            case PitayaNetWorkState.LOW_NETWORK:
                // LOW_NETWORK is acted on only when the client is in the inited or disconnecting
                // state; the disconnected callback then runs, and Reconnect starts a new attempt
                // under the reconnect handler.
                if (_client.State == PitayaClientState.inited || _client.State == PitayaClientState.disconnecting)
                {
                    _client.NetWorkStateChangedEvent -= ConnectNetworkStateChangedEvent;
                    if (_disconnectedCallback != null)
                    {
                        _disconnectedCallback();
                    }
                    Reconnect();
                }
                break;
            case PitayaNetWorkState.KICKED:
                // KICKED is handled only in the same two states; the kicked callback runs, and no
                // reconnect is started here.
                if (_client.State == PitayaClientState.inited || _client.State == PitayaClientState.disconnecting)
                {
                    _client.NetWorkStateChangedEvent -= ConnectNetworkStateChangedEvent; //Unsubscribe from this event to not being disconnected by others
                    if (_kickedCallback != null)
                    {
                        _kickedCallback(this);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Raises the reconnect network state changed event.
    /// </summary>
    /// <param name="networkState">Network state.</param>
    private void ReconnectNetworkStateChangedEvent(PitayaNetWorkState networkState)
    {
        Logger.Log("ReconnectNetworkStateChangedEvent: " + networkState);

        switch (networkState)
        {
            case PitayaNetWorkState.ERROR:
                _client.NetWorkStateChangedEvent -= ReconnectNetworkStateChangedEvent;
                if (_failureCallback != null)
                {
                    _failureCallback(this);
                }
                break;
            // CONNECTED is reported through the reconnected callback, not the connected one; the
            // other cases behave like those in the connect handler.
            case PitayaNetWorkState.CONNECTED:
                if (_reconnectedCallback != null)
                {
                    _reconnectedCallback(this);
                }
                break;
            case PitayaNetWorkState.LOW_NETWORK:
                if (_client.State == PitayaClientState.inited || _client.State == PitayaClientState.disconnecting)
                {
                    _client.NetWorkStateChangedEvent -= ReconnectNetworkStateChangedEvent;
                    if (_disconnectedCallback != null)
                    {
                        _disconnectedCallback();
                    }
                    Reconnect();
                }
                break;
            case PitayaNetWorkState.KICKED:
                if (_client.State == PitayaClientState.inited || _client.State == PitayaClientState.disconnecting)
                {
                    _client.NetWorkStateChangedEvent -= ReconnectNetworkStateChangedEvent;
                    if (_kickedCallback != null)
                    {
                        _kickedCallback(this);
                    }
                }
                break;
        }
    }

    public void OnApplicationPause(bool pause, SceneWireframe wireframe)
    {
        if (!pause)
        {
            // The time away picks the action. For example, a pause at epoch 1000 and a resume at
            // 1030 give 30 seconds, which shows a loading view and runs a health check. More than
            // 60 seconds forces a disconnect, and 5 seconds or less does nothing.
            long diffSeconds = DateTimeExtensions.ToEpoch(AppDateTime.UtcNow) - _backgroundTimestamp;
            if (diffSeconds > 60)
            {
                ForceDisconnect();
            }
            else if (diffSeconds > 5)
            {
                wireframe.PresentLoadingView("background_reload");
                HealthCheck((JsonObject body) =>
                {
                    wireframe.DismissLoading("background_reload", null);
                }, (string errorMsg, string errorCode, JsonObject body) =>
                {
                    // A failed health check on a client that still reports connected forces a
                    // disconnect; the loading view is dismissed in both outcomes.
                    if (IsConnected())
                    {
                        ForceDisconnect();
                    }
                    wireframe.DismissLoading("background_reload", null);
                });
            }
        }
        else
        {
            // Going to background stores the time and disconnects the Pitaya client directly,
            // leaving the state handlers attached. The metagame loading view is skipped while the
            // waitingForIAPResponse preference is nonzero.
            _backgroundTimestamp = DateTimeExtensions.ToEpoch(AppDateTime.UtcNow);
            _client.Disconnect();
            if (PlayerPrefs.GetInt("waitingForIAPResponse", 0) == 0)
            {
                wireframe.PresentLoadingView("metagame");
            }
        }
    }
}
