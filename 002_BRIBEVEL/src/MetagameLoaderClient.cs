/*
 * Runs the metagame start-up load. It signs the player in, creating a server account first when
 * there is none, fetches the shop for existing accounts, and fetches configs. These requests are
 * started one after another without waiting and are joined by a task barrier. Each request's
 * callbacks store their result in fields and mark their task done. The barrier's completion then
 * either runs the respond step or routes the collected error codes to redirect, update,
 * maintenance or failure. Load builds every cache from scratch, while Reload refreshes caches that
 * already exist.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;

public class MetagameLoaderClient {
    private Player _player;
    private MetagameLoginClient _loginClient;
    private IMetagameConfigClient _configClient;
	private MetagameShopClient _shopClient;
    private GameplayParametersFactory _gameplayParametersFactory;

    private MetagameCacheCollection _cacheCollection;
    private MetagameConfigCollection _configCollection;
    private SimpleJson.JsonObject _configData;
    private SimpleJson.JsonObject _playerData;
    private SimpleJson.JsonObject _matchData;
    private SimpleJson.JsonArray _pendingChests;
    private SimpleJson.JsonObject _shopData;
    
    /// <summary>
    /// Built from the server timestamp in the create or authenticate response and passed to the
    /// time-based caches.
    /// </summary>
    private SafeClock _clock;
    

    public MetagameLoaderClient(
            Player player, 
            MetagameLoginClient loginClient, 
            IMetagameConfigClient configClient, 
			MetagameShopClient shopClient,
            GameplayParametersFactory gameplayParametersFactory)
    {
        _player = player;
        _loginClient = loginClient;
        _configClient = configClient;
		_shopClient = shopClient;
        _gameplayParametersFactory = gameplayParametersFactory;
    }

    public void Load(Action<MetagameCacheCollection, MetagameConfigCollection, RejoinMatchInfo, SafeClock> success, Action<string> failure, Action<string, string> redirect, Action update, Action maintenance) {

        // Only Load hands the clock to its caller. Reload still replaces the clock field, but does
        // not pass it on.
        Action onSuccess = () => {
            RespondLoad(success);
        };

        MakeRequest(onSuccess, failure, redirect, update, maintenance);
    }

    public void Reload(Action<MetagameCacheCollection, MetagameConfigCollection, RejoinMatchInfo> success, Action<string> failure, Action<string, string> redirect, Action update, Action maintenance) {

        Action onSuccess = () => {
            RespondReload(success);
        };

        MakeRequest(onSuccess, failure, redirect, update, maintenance);
    }

    /// <summary>
    /// Shared by Load and Reload. The success action is the respond step of whichever one called.
    /// </summary>
    private void MakeRequest(Action success, Action<string> failure, Action<string, string> redirect, Action update, Action maintenance) {

        // Keyed by error code, so two requests that fail with the same code leave one entry: the
        // data of the later one.
        IDictionary<string, SimpleJson.JsonObject> failureResponses = new Dictionary<string, SimpleJson.JsonObject>();
        Action onComplete = delegate() {
            // An empty dictionary means no request failed, so the respond step can run.
            if (failureResponses.Count == 0) {
                success();
                return;
            }

            // Codes are checked in a fixed order, so "TEN-307" wins over "TEN-426", which wins
            // over "TEN-503", whatever else failed.
            if (failureResponses.ContainsKey("TEN-307")) {

                var redirectInfo = failureResponses["TEN-307"]["RedirectInfo"] as SimpleJson.JsonObject;
                string redirectURI = redirectInfo["url"] as string;
                string message = redirectInfo["url"] as string;

                redirect(redirectURI, message);
            } else if (failureResponses.ContainsKey("TEN-426")) {
                update();
            } else if (failureResponses.ContainsKey("TEN-503")) {
                maintenance();
            } else {
                // alert user of one of the errors
                var keysIterator = failureResponses.Keys.GetEnumerator();
                // Only the first key the dictionary enumerates is reported, and any other errors
                // are dropped.
                keysIterator.MoveNext();
                failure(keysIterator.Current);
            }
        };

        // Shared by both sign-in paths, so the clock and the player and match data are set the
        // same way.
        Action<SimpleJson.JsonObject, SimpleJson.JsonObject, long> keepAuthenticateData = (playerData, matchData, timestampUtc) => {
            _clock = new SafeClock(timestampUtc);
            _playerData = playerData;
            _matchData = matchData;
        };

        var taskBarrier = new TaskBarrier();
        // Every callback below calls TaskDone on failure as well as on success, so a failed
        // request still counts as finished for the barrier.
        taskBarrier.AddCompletion(onComplete);

        if (!_player.HasServerAccount()) {
            
			// create player
			taskBarrier.AddTask("create_player");
			_loginClient.CreatePlayer(
				(playerData, timestampUtc) => {
                    var accessToken = playerData["accessToken"] as string; 
                    var publicId = playerData["publicId"] as string;
                    _player.Save(accessToken, publicId); 
					// A newly created account has no match to rejoin, so match data is stored as
					// null.
					keepAuthenticateData(playerData, null, timestampUtc);
					taskBarrier.TaskDone("create_player");
				},
				(errorCode, data) => {					
					failureResponses[errorCode] = data;
					taskBarrier.TaskDone("create_player");
				}
			);

            // New accounts skip the shop request and get an empty shop instead, with every pack
            // list empty and item packs valid until today.
            _shopData = new SimpleJson.JsonObject();
            _shopData["itemPacks"] = new SimpleJson.JsonArray();
            _shopData["goldPacks"] = new SimpleJson.JsonArray();
            _shopData["chestPacks"] = new SimpleJson.JsonArray();
            _shopData["iapPacks"] = new SimpleJson.JsonArray();
            _shopData["consumablePacks"] = new SimpleJson.JsonArray();
            _shopData["itemPacksValidUntil"] = DateTime.Today;

		} else {
		
			// authenticate
			taskBarrier.AddTask("authenticate");
			_loginClient.AuthenticatePlayer(
				_player.AccessToken,
				(playerData, matchData, timestampUtc) => {
					keepAuthenticateData(playerData, matchData, timestampUtc);
					// Pending chests come from the player's "chests" object, defaulting to an
					// empty array when "pendingChests" is missing.
					_pendingChests = playerData.Get<SimpleJson.JsonObject>("chests").GetWithDefault<SimpleJson.JsonArray>("pendingChests", new SimpleJson.JsonArray());                                                            
					taskBarrier.TaskDone("authenticate");
				},
				(errorCode, data) => {
					failureResponses[errorCode] = data;
					taskBarrier.TaskDone("authenticate");
				}
			);
		

			// load shop
			taskBarrier.AddTask("load_shop");
			_shopClient.UpdateShop(
				_player.AccessToken,
				(shopData) => {
					_shopData = shopData;
					taskBarrier.TaskDone("load_shop");
				},
				(data, errorCode) => {
					failureResponses[errorCode] = data;
					taskBarrier.TaskDone("load_shop");
				}
			);
        }

        
        // load configs
        taskBarrier.AddTask("load_configs");
        // Configs are requested on both paths, for new and existing accounts alike.
        _configClient.GetMetagameConfigs(
            (configCollection) => {
                _configCollection = configCollection;
                // Overwrites the collection's hash with the one the config client reports.
                _configCollection.LocalHash = _configClient.GetLocalHash();

                taskBarrier.TaskDone("load_configs");
            }, 
            (errorCode, data) => {
                 failureResponses[errorCode] = data;
                 taskBarrier.TaskDone("load_configs");
            }
        );
    }

    /// <summary>
    /// Creates every cache, then fills the player and shop caches from the stored responses.
    /// PlayerCache is created first because the battle log and battle request caches are built from
    /// it. The clock and the configs are handed to the caches that take them.
    /// </summary>
    private void RespondLoad(Action<MetagameCacheCollection, MetagameConfigCollection, RejoinMatchInfo, SafeClock> success) {

        // Initialize caches passing configs
        _cacheCollection.PlayerCache = new MetagamePlayerCache(_player);
        _cacheCollection.PlayerInventoryCache = new PlayerInventoryCache(_configCollection.ItemsConfig);
        _cacheCollection.BagCache = new MetagameBagCache(_configCollection.BagsConfig, _clock);
        _cacheCollection.TutorialCache = new PlayerTutorialCache();        
        _cacheCollection.LeagueCache = new MetagamePlayerLeagueCache(_configCollection.LeaguesConfig, _clock);
        _cacheCollection.PlayerShopCache = new MetagamePlayerShopCache(_clock);
        _cacheCollection.OneTimeOfferCache = new MetagameOneTimeOfferCache(_clock);
        _cacheCollection.BattleLogCache = new MetagameBattleLogCache(_cacheCollection.PlayerCache, _configCollection.TourConfig);
        _cacheCollection.ReplayCache = new ReplayCache();
        _cacheCollection.PictureCache = new PictureCache();
        _cacheCollection.BattleRequestsCache = new MetagameBattlesRequestCache(_cacheCollection.PlayerCache.PublicId);

        // initialize
        _cacheCollection.UpdatePlayerCache(_playerData);
        _cacheCollection.UpdateShopCache(_shopData);

        RejoinMatchInfo rejoinMatchInfo = null;
        // A rejoin is offered only when match data exists and carries a non-empty matchId.
        if (_matchData != null && !string.IsNullOrEmpty(_matchData.GetWithDefault<string>("matchId", string.Empty))) {
            rejoinMatchInfo = new RejoinMatchInfo(_matchData, _player.PublicId);
        }

        // Null for accounts created in this load, so their bag cache receives no pending chests
        // here.
        if (_pendingChests != null) {
            _cacheCollection.BagCache.UpdatePendingChests(_pendingChests);
        }

        if (success != null) {
            success(_cacheCollection, _configCollection, rejoinMatchInfo, _clock);
        }
    }

    /// <summary>
    /// Reuses the caches created by an earlier RespondLoad rather than creating new ones, so a Load
    /// must have completed first. Only the player, shop, rejoin and pending chest data are
    /// refreshed. The config collection passed out is the one just fetched, while the caches keep
    /// the configs they were built with.
    /// </summary>
    private void RespondReload(Action<MetagameCacheCollection, MetagameConfigCollection, RejoinMatchInfo> success) {
        // initialize
        _cacheCollection.UpdatePlayerCache(_playerData);
        _cacheCollection.UpdateShopCache(_shopData);

        RejoinMatchInfo rejoinMatchInfo = null;
        if (_matchData != null && !string.IsNullOrEmpty(_matchData.GetWithDefault<string>("matchId", string.Empty))) {
            rejoinMatchInfo = new RejoinMatchInfo(_matchData, _player.PublicId);
        }

        if (_pendingChests != null) {
            _cacheCollection.BagCache.UpdatePendingChests(_pendingChests);
        }

        if (success != null) {
            success(_cacheCollection, _configCollection, rejoinMatchInfo);
        }
    }

    /// <summary>
    /// Numbers each bag by its position in the list, starting at 0.
    /// </summary>
    private IList<MetagameMatchBag> ReadPendingChests(SimpleJson.JsonArray pendingChestsArray) {
        IList<MetagameMatchBag> chests = new List<MetagameMatchBag>();
        foreach (SimpleJson.JsonObject pendingChest in pendingChestsArray) {
            chests.Add(new MetagameMatchBag(chests.Count, pendingChest));
        }
        return chests;
    }
}
