/*
 * End-match handler that does nothing: UploadReplay returns an empty string and Parse ignores its
 * input and returns a default message.
 */
using System.Collections.Generic;

public class NullOnlineMatchServerEndHandler : IMatchServerEndMatchHandler
{
    public string UploadReplay(string matchId, Replay replay)
    {
        return "";
    }

    public MatchEndedMessage Parse(SimpleJson.JsonObject matchResultPayload, IDictionary<Team, int> scores)
    {
        return new MatchEndedMessage();
    }
}
