/*
 * Handles a finished match: id, winner and loser ids and points, replay url and forfeiter ids. It
 * answers through a JsonObject callback and also takes ClientMatchObjects.
 */
using System;
using System.Collections.Generic;
using SimpleJson;

public interface ILocalRouterMatchEndHandler
{
   void MatchEnded(
		string matchId,
		string winnerId,
		string loserId,
		int winnerPoints,
		int loserPoints,
        string replay_url,
        List<string> forfeiterIds,
        Action<JsonObject> callback);
    void SetClientMatchObjects(ClientMatchObjects cmo);
}
