using System.Collections.Generic;

/// <summary>
/// Builds the two halves of a local match, a server and a client joined by a loopback in this
/// process.
/// </summary>
public class LocalClientServerFactory
{
	private CoroutineWrapper _coroutineWrapper;

	public LocalClientServerFactory(CoroutineWrapper coroutineWrapper)
	{
		_coroutineWrapper = coroutineWrapper;
	}

	/// <summary>
	/// The loopback comes with its local server and the server's connection pool.
	/// </summary>
	public Loopback CreateLoopback()
	{
		var loopback = new Loopback();
		var connectionPool = new LocalNetworkConnectionPool(loopback, _coroutineWrapper);
		var server = new LocalGameplayServer(loopback, connectionPool, _coroutineWrapper);
		loopback.SetupLoopback(server, connectionPool);
		return loopback;
	}

	public LocalGameplayMatchRouter CreateLocalGameplayMatchRouter(Loopback loopback)
	{
		return new LocalGameplayMatchRouter(loopback.Server);
	}

	/// <summary>
	/// The server admits the players by their access tokens and has its bots joined already.
	/// </summary>
	public GameplayMatchServer CreateLocalMatchServer(MatchData matchData, ServerMatchmakingData matchingData, LocalGameplayMatchRouter router)
	{
		var matchServer = new GameplayMatchServer(matchData, matchingData.GetAccessTokens(), router, "",
			new GameplayMatchMapState(), matchingData.RoomIndex);
		router.Setup(matchServer);
		router.AddBots(matchingData);
		return matchServer;
	}

	/// <summary>
	/// A replay admits spectators only.
	/// </summary>
	public GameplayMatchServer CreateReplayMatchServer(MatchData matchData, LocalGameplayMatchRouter router)
	{
		var matchServer = new GameplayMatchServer(matchData, new Dictionary<string, string>(), router, "",
			new GameplayMatchMapState(), 0);
		router.Setup(matchServer);
		return matchServer;
	}

	public IGameplayClient CreateLocalGameplayClient(Loopback loopback)
	{
		return new GameplayClient("", "", 0, new LocalGameClient(loopback, _coroutineWrapper));
	}
}
