/*
 * GameState-context team scores. Both getters treat Team.A as team A and any other value as team
 * B.
 */
using Entitas;

[GameState]
public class ScoreComponent : IComponent
{
    public int ScoreTeamA;
    public int ScoreTeamB;

    public int GetTeamScore(Team team)
    {
        return team == Team.A ? ScoreTeamA : ScoreTeamB;
    }

    public int GetOpponentTeamScore(Team myTeam)
    {
        return myTeam == Team.A ? ScoreTeamB : ScoreTeamA;
    }
}
