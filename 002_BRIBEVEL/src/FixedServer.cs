
/// <summary>
/// Serve rule that ignores the score: it returns the same server id and team for every point, its
/// seed is always 0, and Copy duplicates both values.
/// </summary>
public class FixedServer : IServeRule {
  private readonly short _serverId;
  private readonly Team _serverTeam;

  public short GetSeed() { return 0; }

  public FixedServer(short serverId, Team serverTeam) {
    _serverId = serverId;
    _serverTeam = serverTeam;
  }

  public short GetServer(int scoreTeamA, int scoreTeamB) {
    return _serverId;
  }

  public Team GetServerTeam(int scoreTeamA, int scoreTeamB) {
    return _serverTeam;
  }

  public IServeRule Copy() {
    return new FixedServer(_serverId, _serverTeam);
  }
}
