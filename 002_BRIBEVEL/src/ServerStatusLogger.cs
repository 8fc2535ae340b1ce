using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Logs the server's open connections and running matches at a fixed interval, from Start on.
/// </summary>
public class ServerStatusLogger : IServerStatusLogger
{
    private const float LogInterval = 60f;

    private NetworkServerSimple _server;
    private GameplayMatchRouter _router;
    private CoroutineWrapper _coroutineWrapper;

    public ServerStatusLogger(NetworkServerSimple server, GameplayMatchRouter router, CoroutineWrapper coroutineWrapper)
    {
        _server = server;
        _router = router;
        _coroutineWrapper = coroutineWrapper;
    }

    public void Start()
    {
        _coroutineWrapper.StartCoroutine(LogStatus());
    }

    private IEnumerator LogStatus()
    {
        while (true)
        {
            // The connection list keeps null slots for closed connections.
            int connections = _server.connections.Count(c => c != null);
            Logger.Log($"ServerStatus: {connections} connections, {_router.GetMatchesCount()} matches");
            yield return new WaitForSeconds(LogInterval);
        }
    }
}
