/*
 * Parses a result JsonObject with team scores into a MatchEndedMessage, and uploads a replay,
 * returning a string.
 */
using SimpleJson;
using System.Collections.Generic;

public interface IMatchServerEndMatchHandler
{
    MatchEndedMessage Parse(JsonObject matchResultPayload, IDictionary<Team, int> scores);
    string UploadReplay(string matchId, Replay replay);
}
