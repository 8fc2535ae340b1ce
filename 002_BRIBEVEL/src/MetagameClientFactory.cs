/*
 * One factory holds the shared request queue, metagame client, store kit, caches and configs, and
 * each Create call builds a new client over those shared instances. Clients therefore see each
 * other's changes through the common caches rather than through references to each other.
 * SetRuntimeConfig must run before CreateGameplayClient, which reads throttling settings from that
 * config.
 */
using Pitaya;

public class MetagameClientFactory {
	MetagameClientQueue _queue;
	MetagameClient _client;
	HttpClientWrapper _httpClient;
	TennisStoreKit _storeKit;
	MetagameCacheCollection _cacheCollection;
	MetagameConfigCollection _configCollection;
	LocalGameplayMatchFactory _gameplayMatchFactory;
	IRuntimeConfigurator _runtimeConfig;
	CoroutineWrapper _coroutineWrapper;
	MetagameBattleRequestsClient _batttleRequestClient;

	public MetagameClientFactory(MetagameClient client, MetagameClientQueue queue, TennisStoreKit storeKit, MetagameCacheCollection cacheCollection, MetagameConfigCollection configCollection, LocalGameplayMatchFactory gameplayMatchFactory, CoroutineWrapper coroutineWrapper, MetagameBattleRequestsClient batttleRequestClient) {
		_queue = queue;
		_client = client;
		_storeKit = storeKit;
		_cacheCollection = cacheCollection;
		_configCollection = configCollection;
		_gameplayMatchFactory = gameplayMatchFactory;
		_coroutineWrapper = coroutineWrapper;
		_batttleRequestClient = batttleRequestClient;
	}

	public void SetRuntimeConfig(IRuntimeConfigurator runtimeConfig) {
		_runtimeConfig = runtimeConfig;
	}

	public MetagamePlayerClient CreateMetagamePlayerClient() {
		return new MetagamePlayerClient(_queue, _cacheCollection.PlayerCache, _cacheCollection.TutorialCache, _cacheCollection.PlayerInventoryCache, _configCollection.ItemsConfig, _cacheCollection.PlayerShopCache);
	}

	public MetagamePictureClient CreateMetagamePictureClient() {
		// Each picture client gets its own new HttpClientWrapper, built over the shared coroutine
		// wrapper; the picture cache is shared.
		return new MetagamePictureClient(new HttpClientWrapper(_coroutineWrapper), _cacheCollection.PictureCache);
	}

	public MetagameRankingClient CreateRankingClient() {
		return new MetagameRankingClient(_queue, _cacheCollection.PlayerCache);
	}

	public MetagameFriendsClient CreateFriendsClient() {
		return new MetagameFriendsClient(_queue, _cacheCollection.PlayerCache);
	}

	public GameplayTutorialClient CreateTutorialClient() {
		return new GameplayTutorialClient(_cacheCollection.TutorialCache, _cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache, _cacheCollection.BagCache, _configCollection.BagsConfig, _queue);
	}

	/// <summary>
	/// The null tutorial client is built without any cache or queue, so it shares no state with the
	/// other clients.
	/// </summary>
	public NullGameplayTutorialClient CreateNullTutorialClient() {
		return new NullGameplayTutorialClient();
	}

	public IMatchmakingClient CreateMatchmakingClient() {
		// The factory passes itself in so the matchmaking client can create gameplay clients
		// through CreateGameplayClient.
		return new MatchmakingClient(_client, _queue, this, _gameplayMatchFactory);
	}

	/// <summary>
	/// A plain client is always built first; when throttling is enabled it is replaced by a
	/// throttled one wrapping its own new GameClient and GameplayClient. If no runtime config was
	/// set, this call dereferences a null field.
	/// </summary>
	public IGameplayClient CreateGameplayClient(string matchId, string ip, int port) {
		var client = CreateGameplayClientImpl(matchId, ip, port);
		if (_runtimeConfig.IsThrottlingEnabled()) {
			client = CreateThrottledGameplayClient(matchId, ip, port);
		}
		return client;
	}

	public MetagameBagsClient CreateMetagameBagsClient() {
		return new MetagameBagsClient(_queue, _cacheCollection.BagCache, _cacheCollection.PlayerCache, _cacheCollection.PlayerInventoryCache, _configCollection.BagsConfig, _configCollection.ItemsConfig);
	}

	public MetagameShopClient CreateMetagameShopClient() {
		return new MetagameShopClient(_client, _queue, _storeKit, _cacheCollection.PlayerCache, _cacheCollection.PlayerShopCache, _cacheCollection.OneTimeOfferCache, _cacheCollection.PlayerInventoryCache, _cacheCollection.BagCache, _configCollection.TourConfig);
	}

	public MetagameLeaguesClient CreateMetagameLeaguesClient() {
		return new MetagameLeaguesClient(_client, _cacheCollection.LeagueCache, _cacheCollection.PlayerCache, _cacheCollection.BagCache);
	}

	public MetagameSyncClient CreateMetagameSyncClient() {
		// The environment is read from the cached player once, when the client is created, so the
		// player cache must already hold a player.
		return new MetagameSyncClient(_queue, _cacheCollection.PlayerCache, _cacheCollection.PlayerCache.GetPlayer().Env);
	}

	public MetagameBattleLogClient CreateBattleLogClient() {
		return new MetagameBattleLogClient(_queue, _cacheCollection.BattleLogCache);
	}

	public ReplayClient CreateReplayClient() {
		var httpClient = new HttpClientWrapper(_coroutineWrapper);
		return new ReplayClient(httpClient, _cacheCollection.ReplayCache);
	}

	public MetagameCheatsClient CreateMetagameCheatsClient() {
		return new MetagameCheatsClient(_queue);
	}

	/// <summary>
	/// Unlike the Create methods, this returns the single instance given to the constructor, so
	/// every caller shares it.
	/// </summary>
	public MetagameBattleRequestsClient GetMetagameBattleRequestsClient() {
		return _batttleRequestClient;
	}

	IGameplayClient CreateGameplayClientImpl(string matchId, string ip, int port) {
		var client = new GameClient();
		return new GameplayClient(matchId, ip, port, client);
	}

	IGameplayClient CreateThrottledGameplayClient (string matchId, string ip, int port) {
		var client = new GameClient ();
		// Mean and variance are read from the runtime config at creation time; later config
		// changes do not affect an existing throttled client.
		return new GameplayClientThrottle (new GameplayClient (matchId, ip, port, client), _runtimeConfig.ThrottlingMean(), _runtimeConfig.ThrottlingVariance ());
	}
}
