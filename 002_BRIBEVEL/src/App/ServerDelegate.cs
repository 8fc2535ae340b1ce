/*
 * Runs a headless gameplay server. Awake installs null placeholders for the server and the maestro
 * client so Update can tick them before setup, loads the essential asset bundles, then starts the
 * listening server and connects a metagame client. A connection leads to authentication, and
 * authentication leads to a config fetch. The fetched configs build the match router, the status
 * logger and the maestro registration, and then listening for match requests begins. The static
 * _terminating flag is set by failures, disconnects and the maestro's terminating callback, and
 * Update forwards it to the maestro client every frame.
 */
using System;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using FastTouch.FastTouch.Matches.Handlers;
using Server = BRIBEVEL.Server;

namespace App
{
    public class ServerDelegate : MonoBehaviour, IMaestroTerminating
    {
        /// <summary>
        /// Static, so all instances and the maestro callback share one flag. It is set on
        /// connection failure, disconnect, failed authentication or through OnTerminatingFunction,
        /// and nothing in this class clears it.
        /// </summary>
        private static bool _terminating;
        public bool Terminating => _terminating;
        
        /// <summary>
        /// The same Server object that _server wraps, kept typed as NetworkServerSimple so the
        /// status logger can be given it.
        /// </summary>
        private NetworkServerSimple _simpleServer;
        /// <summary>
        /// Starts as a NullGameplayServer so Update has something to tick before InitializeServer
        /// assigns the real one.
        /// </summary>
        private IGameplayServer _server;
        private GameplayMatchRouter _router;
        private GameplayMatchMapState _mapState;
        private GameplayMatchHandlerClient _handlerClient;
        private MetagameClient _metagameClient;
        /// <summary>
        /// Stays a null client unless RegisterIntoMaestro finds a server id; Update and
        /// OnApplicationQuit call it in either case.
        /// </summary>
        private IGameplayMaestroClient _maestroClient;
        private ITennisAnalytics _analytics;
               
        // Factory
        private GameplayAssetsFactory _gameplayAssetsFactory;
        private GameplayParametersFactory _gameplayParametersFactory;

        private CoroutineWrapper _coroutineWrapper;
        private MetagameConfigClient _configClient;
        private Pitaya.PitayaClient _pitayaClient;

        private IServerStatusLogger _logger;
     
        // From Inspector
        [SerializeField] private DownloadableConfigs _downloadableConfigs;
        [SerializeField] private ItemAssetsCollection _itemAssetsCollection; // The custom metagame requests any of the configs on demand, not needed on server

        private void Awake()
        {
            Logger.Log("Initializing server");
            _maestroClient = new NullGameplayMaestroClient();
            _server = new NullGameplayServer();

            // The threaded variant delivers log messages from any thread to OnLog; OnDestroy
            // removes it again.
            Application.logMessageReceivedThreaded += OnLog;

            // Keeps the player loop running without focus, so Update keeps ticking the server.
            Application.runInBackground = true;
            InitializeCommon();
            // InitializeServer waits for the essential bundles, because the config callback in
            // Authenticated needs the gameplay factories that finish builds.
            InitializeAssetBundles(() =>
            {
                InitializeServer();
            });
        }

        private void OnDestroy()
        {
            if (_metagameClient != null)
            {
                _metagameClient.Destroy();
            }
            
            Application.logMessageReceivedThreaded -= OnLog;
            Logger.Log("ServerDelegate destroyed");
            // After the metagame client and the log handler are released, the process is ended
            // through a forced crash.
            Application.ForceCrash(2);
        }

        private void Update()
        {
            // Ticks whichever server is current, null or real, then passes the terminating flag to
            // the maestro client.
            _server.Update();
            _maestroClient.Update(_terminating);
        }

        private void OnApplicationQuit()
        {
            // This is just a last effort to ensure that we notify the shutting down intention to pitaya
            // Even if the SendTerminatingStatus was successful, this may be called by unity
            // And that would mean a delay due to the network roundtrip
            Logger.Log("Server delegate - ON_APPLICATION_QUIT" );
            // The one-second sleep blocks the main thread after sending, giving the terminated
            // status time to go out before quitting continues.
            _maestroClient.SendTerminatedStatus();
            Thread.Sleep(1000);
        }

        private void OnTerminatingFunction()
        {
            // Passed to GameplayMaestroClient as its terminating callback; the next Update
            // forwards the new value.
            _terminating = true;
        }

        private void InitializeCommon()
        {
            _coroutineWrapper = new CoroutineWrapper("ServerCoroutineWrapper");
            _analytics = new NullTennisAnalytics();
        }

        private void InitializeAssetBundles(Action completion)
        {
            // Declared before the lambda so finish captures this variable and sees the library
            // assigned below, before LoadEssentials can invoke finish.
            IAssetBundleLibrary assetBundleLibrary = null;
            Action finish = () =>
            {
                // Both factories exist before completion runs, because the server setup that
                // follows relies on them.
                _gameplayAssetsFactory =
                    new GameplayAssetsFactory(assetBundleLibrary.BundleTennisCourtPrefabs, assetBundleLibrary.BundleGameplayPrefabs);
                _gameplayParametersFactory = new GameplayParametersFactory(assetBundleLibrary.BundleGameplayParameters);
                completion();
            };

            var asyncLoader = new AsyncLoader();
            assetBundleLibrary = AssetBundleLibrary.getInstance(asyncLoader);
            assetBundleLibrary.LoadEssentials(finish);
        }

        private void InitializeServer()
        {
            Logger.Log("ServerDelegate - InitializeServer");
            // One Server instance is wrapped by GameplayServer and also kept as _simpleServer.
            var realServer = new Server(_coroutineWrapper);
            _server = new GameplayServer(realServer);
            _server.Initialize(ServerDefines.listenPort);
            _simpleServer = realServer;
            var pitayaClient = new Pitaya.PitayaClient();
            _metagameClient = new MetagameClient(ServerDefines.gameUrl, ServerDefines.gamePort, pitayaClient);
            // Reconnects reuse ConnectedToGameServer, so each one creates a new handler client and
            // authenticates again.
            _metagameClient.ConnectedCallback = ConnectedToGameServer;
            _metagameClient.ReconnectedCallback = ConnectedToGameServer;
            // Failure and disconnect only mark the server as terminating; no reconnect is
            // attempted here.
            _metagameClient.FailureCallback = ConnectionFailure;
            _metagameClient.DisconnectedCallback = Disconnected;
            _metagameClient.Connect();
        }

        private void ConnectedToGameServer(MetagameClient client)
        {
            Logger.Log("ServerDelegate: Connected to game server");
            _handlerClient = new GameplayMatchHandlerClient(client);
            // Authenticated runs on success; on failure the server marks itself terminating.
            _handlerClient.Authenticate(Authenticated, () =>
            {
                Logger.Log("ServerDelegate: Authentication Failed");
                _terminating = true;
            });
        }

        private void Authenticated()
        {
            Logger.Log("ServerDelegate: Authenticated");
            _configClient = new MetagameConfigClient(_metagameClient, _downloadableConfigs);
            _configClient.GetMetagameConfigs(async (configCollection) =>
            {                
                // Server-side match factory that receives only gameplay assets, parameters,
                // analytics, configs, a NullRuntimeConfigurator and the coroutine wrapper; every
                // client-side dependency is null.
                var matchFactory = new MatchFactory(null , null,  null, null,
                    _gameplayAssetsFactory, _gameplayParametersFactory, _analytics, null, 
                    null, null, null, configCollection, null, new NullRuntimeConfigurator(), null,
                    _coroutineWrapper, null, null, null, null, null, null);

                IServerMatchEndHandlerFactory matchEndHandlerFactory = new ServerMatchEndHandlerFactory();
                
                _mapState = new GameplayMatchMapState();
                // The router joins the ServerScene, the map state, the server, the handler client,
                // the match factory and the end handler factory, and it carries the local config
                // hash.
                _router = new GameplayMatchRouter(SceneManager.GetSceneByName("ServerScene"), _mapState, _server, _handlerClient, matchFactory, matchEndHandlerFactory, configCollection.LocalHash);
                
                // Status logger. This is optional. It should be started once the match router has been created
                _logger = new ServerStatusLogger(_simpleServer, _router, _coroutineWrapper);
                
                // Must come after the router exists, because the maestro client takes the router
                // and the map state and subscribes to OnMatchEnded.
                RegisterIntoMaestro();
                var gameplayParameters = _gameplayParametersFactory.CreateCharacterCurveParameters();
                var serverMatchupDataFactory =
                    new ServerMatchmakingDataFactory(configCollection.ItemsConfig, gameplayParameters);
                // Set before StartListening, so the matchmaking data factory is in place once
                // requests begin to arrive.
                _handlerClient.SetServerMatchmakingDataFactory(serverMatchupDataFactory);
                
                _handlerClient.StartListening();
                _logger.Start();
            }, (errorString, errorJson) =>
            {
                Logger.LogError($"Failed to get metagame configs from metagame server: {errorJson}");
                // Re-runs all of Authenticated after a random delay between 0 and 5 seconds; there
                // is no retry limit, so repeated failures keep rescheduling.
                _coroutineWrapper.DispatchAsync(() =>
                {
                    Authenticated();
                }, UnityEngine.Random.Range(0f, 5f));
            });
        }

        private void RegisterIntoMaestro()
        {
            var args = Environment.GetCommandLineArgs();
            var pitayaServerID = "";
            // Finds the flag and takes the argument that follows it; for example
            // "--pitaya-server-id abc" yields "abc".
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--pitaya-server-id")
                {
                    pitayaServerID = args[i + 1];
                    break;
                }
            }
            
            // With an id, the real maestro client replaces the null one; without an id the server
            // logs and quits.
            if (!string.IsNullOrEmpty(pitayaServerID))
            {
                _maestroClient = new GameplayMaestroClient(ServerDefines.maestroUrl, _router, _mapState, pitayaServerID, ServerDefines.maxNumberOfMatches, OnTerminatingFunction);
                // Reports the current terminating state once, then notifies the maestro client at
                // the end of each match.
                _maestroClient.UpdateMaestroStatus(_terminating);
                _router.OnMatchEnded += _maestroClient.OnMatchEndedHandler;   
            }  
            
            else
            {
                Logger.Log("Unable to get pitayaServerID.. Shutting down");
                Application.Quit();
            }

        }

        /// <summary>
        /// Registers this host and listen port with the matchmaker and only logs the outcome.
        /// </summary>
        private void RegisterIntoMatchmaker()
        {
            var matchmakerClient = new MatchmakerClient(ServerDefines.matchmakerUrl);
            matchmakerClient.RegisterIntoMatchmaker(ServerDefines.localhost, ServerDefines.listenPort, () =>
            {
                Logger.Log("Server: registered into matchmaker");
            }, (code) =>
            {
                Logger.Log("Server: error when registering into matchmaker: " + code);
            });
        }

        private void ConnectionFailure(MetagameClient client)
        {
            Logger.Log("ServerDelegate: Connection Failed");
            _terminating = true;
        }

        private void Disconnected()
        {
            Logger.Log("ServerDelegate: Disconnected");
            _terminating = true;
        }

        private void OnLog(string message, string stackTrace, LogType logType)
        {
            // In a built player, any exception writes its message and stack to stderr and forces a
            // crash; in the editor, exceptions pass through untouched.
            if (logType == LogType.Exception && ! Application.isEditor)
            {
                Console.Error.WriteLine("Crash::\n" + message + " stacktrace:\n" + stackTrace);
                Application.ForceCrash(2);
                Application.Quit();
            }
        }

        private readonly StringBuilder log = new StringBuilder("Server Start\n\n\n");
    }
}
