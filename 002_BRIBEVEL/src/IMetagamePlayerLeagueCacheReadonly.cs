/// <summary>
/// Observable league cache giving the current league, its type and name key, expiry and seconds
/// left, and the player's previous and current positions.
/// </summary>
public interface IMetagamePlayerLeagueCacheReadonly : IMetagameCacheDelegate<IMetagamePlayerLeagueCacheReadonly>
{
    PlayerLeagueInfo GetCurrentLeague();
    string Type { get; }
    string NameKey { get; }
    bool LeagueExpired();
    int LeagueSecondsLeft();
    int PlayerPreviousPosition();
    int PlayerCurrentPosition();
    void UpdatePreviousPosition();
}
