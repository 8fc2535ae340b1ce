/*
 * Builds an offline onboarding tennis match between the local player and one bot, with server and
 * client linked by a loopback. The two public entry points differ only in match configuration,
 * tutorial ids, end-match triggers and analytics calls. Both pass callbacks into
 * CreateOnboardLocalMatch, which follows a fixed order. It builds server profiles and match data,
 * then creates the loopback, router, match server and client, runs the configure callback, and
 * creates the server gameplay. Finally it connects the client. When the prepare message arrives,
 * it builds the client view, reports completion and force-starts the match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class LocalMatchFactory
{
	MatchFactory _matchFactory;
	LocalClientServerFactory _localClientServerFactory;
	ItemConfigCollection _itemConfigCollection;
	IPlayerInventoryCacheReadonly _inventoryCache;
	IMetagamePlayerCacheReadonly _playerCache;
	ViewControllerFactory _viewControllerFactory;
	MetagameClientFactory _clientFactory;
	SceneWireframe _sceneWireframe;
	ITennisAnalytics _analytics;
	App.IAppDelegate _appDelegate;
	/// <summary>
	/// Set once in the constructor. _botId is used as the bot's player id, its access-token id in
	/// the bot profile, and, in the short match, the fixed server id. _tourNumber feeds the
	/// analytics calls.
	/// </summary>
	private readonly string _botId;
	private readonly string _tourId;
	private readonly int _tourNumber;

	public LocalMatchFactory(MatchFactory matchFactory, LocalClientServerFactory localClientServerFactory, 
		ItemConfigCollection itemConfigCollection,
		IPlayerInventoryCacheReadonly inventoryCache,
		IMetagamePlayerCacheReadonly playerCache,
		ViewControllerFactory viewControllerFactory,
		MetagameClientFactory clientFactory,
		SceneWireframe sceneWireframe,
		ITennisAnalytics analytics,
		App.IAppDelegate appDelegate)
	{
		_matchFactory = matchFactory;
		_localClientServerFactory = localClientServerFactory;
		_itemConfigCollection = itemConfigCollection;
		_inventoryCache = inventoryCache;
		_playerCache = playerCache;
		_viewControllerFactory = viewControllerFactory;
		_clientFactory = clientFactory;
		_sceneWireframe = sceneWireframe;
		_analytics = analytics;
		_appDelegate = appDelegate;

		_botId = System.Guid.Empty.ToString();
		_tourId = "Tour1";
		_tourNumber = 1;
	}

	public void CreateOnboardShortLocalMatch(System.Action exitAction, Action<UI.SceneViewController> completion)
	{
		// Starts as null and is assigned inside the configure callback. The client-objects
		// callback below dereferences it, so it relies on configure having run before the client
		// view hands over its objects, which CreateOnboardLocalMatch guarantees by calling
		// configure before connecting.
		ILocalRouterMatchEndHandler routerMatchEndHandler = null;
	
	  	CreateOnboardLocalMatch(GetShortMatchConfig(),
		    (MatchData matchData, LocalGameplayMatchRouter router, GameplayMatchServer matchServer) => {
			routerMatchEndHandler = new OnboardLocalRouterMatchEndHandler(
					AdvertisingSceenTriggers.SHORT_MATCH_TUTORIAL_END_MATCH,
					TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_STARTUP_TUTORIAL),
					_playerCache.PublicId, "NewYorkArena",
					_clientFactory.CreateTutorialClient(),
					_appDelegate,
					_sceneWireframe,
					matchServer);

				IMatchServerEndMatchHandler endMatchHandler = new OnboardServerMatchEndHandler(matchData, _playerCache);

				// The router gets the client-facing end handler, while the match server gets a
				// separate handler that parses the match result.
				router.SetMatchEndHandler(routerMatchEndHandler);
				matchServer.SetMatchResultParser(endMatchHandler);
			},
		    (MatchData matchData, UI.SceneViewController vc) => {
		      // Records the match id plus both player ids for analytics before completion hands
		      // the view controller to the caller.
		      _analytics.SetMatchMemory(_tourNumber, matchData.MatchId, GetPlayerGameplayProfile(matchData).Id,
		                                GetOpponentGameplayProfile(matchData).PlayerId);

		      _analytics.SetOnboardMemory(AnalyticsOnboardStages.SHORT_MATCH_TUTORIAL);
		      completion(vc);
		    },
		    cmo => { routerMatchEndHandler.SetClientMatchObjects(cmo); },
		    exitAction);
	}

	public void CreateOnboardFullLocalMatch(System.Action exitAction, Action<UI.SceneViewController> completion)
	{
		ILocalRouterMatchEndHandler routerMatchEndHandler = null;
		
		CreateOnboardLocalMatch(GetFullMatchConfig(_playerCache.PublicId),
			(MatchData matchData, LocalGameplayMatchRouter router, GameplayMatchServer matchServer) => {
				routerMatchEndHandler = new OnboardLocalRouterMatchEndHandler(
     				AdvertisingSceenTriggers.ADVANTAGE_END_MATCH,
     				TutorialUtils.GetTutorialId(Tutorials.GAMEPLAY_MATCH_TUTORIAL),
					_playerCache.PublicId, "NewYorkArena",
					_clientFactory.CreateTutorialClient(),
					_appDelegate,
					_sceneWireframe,
					matchServer);

				IMatchServerEndMatchHandler endMatchHandler = new OnboardServerMatchEndHandler(matchData, _playerCache);

				router.SetMatchEndHandler(routerMatchEndHandler);
				matchServer.SetMatchResultParser(endMatchHandler);
			},
			(MatchData matchData, UI.SceneViewController vc) => {
				_analytics.SetMatchMemory(_tourNumber, matchData.MatchId, GetPlayerGameplayProfile(matchData).Id,
				                          GetOpponentGameplayProfile(matchData).PlayerId);

				_analytics.SetOnboardMemory(AnalyticsOnboardStages.MATCH_ANALYSIS);
				
				// Only the full match reports a tutorial match start; the short match records the
				// onboarding stage alone.
				_analytics.TutorialStartMatch(_tourNumber, matchData.MatchId, GetPlayerGameplayProfile(matchData),
			                              GetOpponentGameplayProfile(matchData));

				completion(vc);
			},
			
			cmo => { routerMatchEndHandler.SetClientMatchObjects(cmo); },
			exitAction);
	}

	/// <summary>
	/// Both profiles are built locally: the player from the caches on Team A, the bot with fixed
	/// physics, the name "Opponent" and 0 on Team B. Game ids 1 and 2 are assigned in that order.
	/// </summary>
	void CreateOnboardLocalMatch(OnboardLocalServerMatchConfiguration config,
		Action<MatchData, LocalGameplayMatchRouter, GameplayMatchServer> configure,
		Action<MatchData, UI.SceneViewController> completion,
		Action<ClientMatchObjects> injectClientObjects,
		Action exitAction)
	{
		string matchId = System.Guid.Empty.ToString();

		// Server
		PhysicsAggregator physicsAggregator = new PhysicsAggregator(_itemConfigCollection);
		// The equipped item ids are used twice: once for the aggregated physics and once stored on
		// the player's profile.
		var equippableAction = _inventoryCache.GetEquippedItemIds().ToArray();
		PhysicsAttributes serverPhysicsInfo = physicsAggregator.AggregateItems(equippableAction);
		PlayerServerMatchmakingProfile playerServerProfile = new PlayerServerMatchmakingProfile(_playerCache.PublicId,
			                                                     _playerCache.PublicId,
			                                                     _playerCache.Name,
			                                                     _playerCache.Trophies,
			                                                     Team.A,
			                                                     serverPhysicsInfo,
			                                                     equippableAction);
		// The short match uses a slower bot; see BotAttributesShortLocalMatch.
		PhysicsAttributes botServerPhysicsInfo = config.IsShortMatch ? BotAttributesShortLocalMatch() : BotAttributesTour1();
		PlayerServerMatchmakingProfile botServerProfile = new PlayerServerMatchmakingProfile(_botId, _botId, 
			                                                  "Opponent", 
			                                                  0, 
			                                                  Team.B, 
			                                                  botServerPhysicsInfo, 
			                                                  BotItems());

		BotProfile botProfile =	new BotProfile(_botId, 
			                        BotProfile.StrokeDecisionType.RandomReturnBall, 
			                        BotProfile.MoveDecisionType.AutomaticWalkSlow);

		// The match speed is derived from both players' physics together, so changing the bot
		// attributes also changes the match speed.
		float matchSpeed = PhysicsAttributes.TimeScaleFactor(new PhysicsAttributes[]{playerServerProfile.Physics, botServerProfile.Physics});

		ServerMatchmakingData matchingData = new ServerMatchmakingData(matchId,
      			_tourId,
      			matchSpeed,
      			playerServerProfile,
      			botServerProfile,
      			new List<BotProfile>() { botProfile },
      			0);
		
		// The player gets game id 1 and the bot gets 2. GetPlayerGameplayProfile and
		// GetOpponentGameplayProfile resolve profiles through this mapping.
		IDictionary<string, short> gameIds = new Dictionary<string, short>()
		{
			{playerServerProfile.PlayerId, 1},
			{botServerProfile.PlayerId, 2}
		};

		// Casting DateTime.Now.Ticks to int keeps only the low 32 bits in C#'s default unchecked
		// context, so the value can be negative.
		MatchData matchData = MatchDataFactory.CreateMatchData(
      			matchingData.MatchmakingData(),
      			gameIds,
      			(int)DateTime.Now.Ticks);

		// Set up the network communication layer
		Loopback loopback = _localClientServerFactory.CreateLoopback();
		// The router and the client share one loopback instance, which is what links client and
		// server without a network.
		LocalGameplayMatchRouter matchRouter = _localClientServerFactory.CreateLocalGameplayMatchRouter(loopback);
		GameplayMatchServer matchServer = _localClientServerFactory.CreateLocalMatchServer(matchData, matchingData, matchRouter);
		IGameplayClient client = _localClientServerFactory.CreateLocalGameplayClient(loopback);
		
		
		// Set up logic in client and server
		configure(matchData, matchRouter, matchServer);
		// Configure has already run, so the end handlers are attached before the gameplay is
		// created and assigned to the match server.
		Gameplay match = _matchFactory.CreateOnboardLocalServerMatch(_playerCache.PublicId, _botId, config, matchData, matchServer, matchingData.BotProfiles);
		// The gameplay must be set on the match server before the client connects, because joining
		// leads to the prepare step that starts the match.
		matchServer.Gameplay = match;

		// The client connects with the player's public id. The prepare callback does all the
		// client setup, and a connection error throws rather than returning.
		client.Connect(_playerCache.PublicId, 
				()=> { Logger.Log("BeforeJoin"); },
				(PrepareMatchMessage message) => {

					UI.SceneViewController vc = _matchFactory.CreateOnboardLocalClientMatch(
						_playerCache.PublicId,
						config,
						matchData,
						client,
						_sceneWireframe,
						() => {
							// On exit, the match server is cleaned up before the caller's exit
							// action runs.
							matchServer.Cleanup();
							exitAction();
						},
						cmo => {
							injectClientObjects(cmo);
						});
						// Completion runs before ForceStart, so analytics and the caller's view
						// handling happen before play begins.
						completion(matchData, vc);
						matchServer.ForceStart(); 
				},
				(GameplayErrorMessage msg) => { throw new Exception("Local match didn't connect to local server. " + msg); });
	}
		
	/// <summary>
	/// In the short match the bot always serves and two points win a game. PlayerOverrideBallScore
	/// and BotSkipScore are passed through to the match as set here.
	/// </summary>
	private OnboardLocalServerMatchConfiguration GetShortMatchConfig()
	{
		OnboardLocalServerMatchConfiguration config = new OnboardLocalServerMatchConfiguration()
		{
			IsShortMatch = true,
			PlayerOverrideBallScore = 90,
			BotSkipScore = true,
			FixedServerId = _botId,
			PointsToWinGame = 2
        };

		return config;
	}

	/// <summary>
	/// In the full match the local player always serves, may retry the serve without limit, and
	/// five points win a game.
	/// </summary>
	private OnboardLocalServerMatchConfiguration GetFullMatchConfig(string playerId)
	{
		OnboardLocalServerMatchConfiguration config = new OnboardLocalServerMatchConfiguration()
		{
			FixedServerId = playerId,
			PlayerRetryServeIndefinitely = true,
			PointsToWinGame = 5
		}; 

		return config;
	}

	/// <summary>
	/// The Tour 1 bot: every stroke has power 0.8, the serve has accuracy 100 and the other strokes
	/// 0.7. It moves at character speed 2.7 with a 0.3 response time and a recover time between 0.4
	/// and 0.6.
	/// </summary>
	PhysicsAttributes BotAttributesTour1()
	{
		PhysicsAttributes botAttributes = new PhysicsAttributes();

		botAttributes.ServeAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 100f
		};

		botAttributes.ForehandAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 0.7f
		};

		botAttributes.BackhandAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 0.7f
		};

		botAttributes.VolleyAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 0.7f
		};

		botAttributes.Stamina = 40f;
		botAttributes.CharacterSpeed = 2.7f;
		botAttributes.Reach = 1f;
		botAttributes.Height = 1.8f;
		botAttributes.MaxShotSpeed = 35f;
		
		botAttributes.ResponseTime = 0.3f;
		botAttributes.RecoverTimeAttributes.MaxRecoverTime = 0.6f;
		botAttributes.RecoverTimeAttributes.MinRecoverTime = 0.4f;

		return botAttributes;
	}

	/// <summary>
	/// Identical to BotAttributesTour1 except for CharacterSpeed, which is 1.89 instead of 2.7,
	/// that is 0.7 × 2.7.
	/// </summary>
	PhysicsAttributes BotAttributesShortLocalMatch()
	{
		PhysicsAttributes botAttributes = new PhysicsAttributes();

		botAttributes.ServeAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 100f
		};

		botAttributes.ForehandAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 0.7f
		};

		botAttributes.BackhandAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 0.7f
		};

		botAttributes.VolleyAttributes = new PhysicsAttributes.StrokeAttributes
		{
			Power = 0.8f,
			Accuracy = 0.7f
		};

		botAttributes.Stamina = 40f;
		botAttributes.CharacterSpeed = 1.89f;
		botAttributes.Reach = 1f;
		botAttributes.Height = 1.8f;
		botAttributes.MaxShotSpeed = 35f;
		
		botAttributes.ResponseTime = 0.3f;
		botAttributes.RecoverTimeAttributes.MaxRecoverTime = 0.6f;
		botAttributes.RecoverTimeAttributes.MinRecoverTime = 0.4f;

		return botAttributes;
	}

	/// <summary>
	/// The bot always gets the same five items, each created with a second argument of 0.
	/// </summary>
	ServerItem[] BotItems()
	{
		return new ServerItem[]{
				new ServerItem("character_anna", 0),
				new ServerItem("grip_basic", 0),
           		new ServerItem("shoe_runner", 0),
				new ServerItem("racquet_classic", 0),
				new ServerItem("string_nylon", 0)
       };
	}

	/// <summary>
	/// Maps the player's public id to its game id, which is 1 by the mapping built in
	/// CreateOnboardLocalMatch, and returns the profile stored under that id.
	/// </summary>
	protected PlayerGameplayProfile GetPlayerGameplayProfile(MatchData matchData)
	{
		short gid = matchData.GameIds()[_playerCache.PublicId];
		IDictionary<short, PlayerGameplayProfile> dict = matchData.Profiles();
		return dict[gid];
	}

	protected PlayerGameplayProfile GetOpponentGameplayProfile(MatchData matchData)
	{
		// Takes the entries from Profiles(), removes the player's game id and returns the first
		// one left. With the two entries built here (1 for the player, 2 for the bot), that is the
		// bot's profile.
		short gid = matchData.GameIds()[_playerCache.PublicId];
		IDictionary<short, PlayerGameplayProfile> profiles = matchData.Profiles();
		profiles.Remove(gid);
		return profiles.First().Value;
	}
}
