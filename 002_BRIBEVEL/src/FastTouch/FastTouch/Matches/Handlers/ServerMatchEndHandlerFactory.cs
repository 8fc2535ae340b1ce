/*
 * Hands each caller a new OnlineMatchServerEndHandler bound to the given match data, which then
 * reads server-reported results.
 */
using Pitaya;
using UnityEngine;

namespace FastTouch.FastTouch.Matches.Handlers
{
    public class ServerMatchEndHandlerFactory : IServerMatchEndHandlerFactory {
        public IMatchServerEndMatchHandler CreateOnlineEndMatchHandler(MatchData matchData) {
            return new OnlineMatchServerEndHandler(matchData);
        }
    }
}
