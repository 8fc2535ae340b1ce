/// <summary>
/// Gives a seed and picks the server id and serving team from both team scores.
/// </summary>
public interface IServeRule
{
    short GetSeed();
    short GetServer(int scoreTeamA, int scoreTeamB);
    Team GetServerTeam(int scoreTeamA, int scoreTeamB);

    IServeRule Copy();
}
