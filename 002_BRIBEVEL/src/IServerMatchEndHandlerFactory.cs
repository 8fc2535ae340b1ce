/// <summary>
/// Builds the online end-match handler for a given MatchData.
/// </summary>
public interface IServerMatchEndHandlerFactory
{
    IMatchServerEndMatchHandler CreateOnlineEndMatchHandler(MatchData matchData);
}
