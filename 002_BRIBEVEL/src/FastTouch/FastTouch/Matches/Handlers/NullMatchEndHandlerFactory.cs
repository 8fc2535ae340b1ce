/*
 * Supplies an end-match handler that does nothing: it uploads no replay and parses results into an
 * empty message.
 */
using Pitaya;
using UnityEngine;

namespace FastTouch.FastTouch.Matches.Handlers
{
    public class NullMatchEndHandlerFactory : IServerMatchEndHandlerFactory {

        public IMatchServerEndMatchHandler CreateOnlineEndMatchHandler(MatchData matchData) {
            return new NullOnlineMatchServerEndHandler();
        }
    }
}
