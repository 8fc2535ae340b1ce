namespace FastTouch.FastTouch.Matches.Handlers
{
    /// <summary>
    /// Factory for a server in the client's own process: the handler builds the results from the
    /// scores and the client's player cache, with no upload.
    /// </summary>
    public class OnboardMatchEndHandlerFactory : IServerMatchEndHandlerFactory {

        private readonly IMetagamePlayerCacheReadonly _playerCache;

        public OnboardMatchEndHandlerFactory(IMetagamePlayerCacheReadonly playerCache) {
            _playerCache = playerCache;
        }

        public IMatchServerEndMatchHandler CreateOnlineEndMatchHandler(MatchData matchData) {
            return new OnboardServerMatchEndHandler(matchData, _playerCache);
        }
    }
}
