/*
 * Game-context team with an entity index on Team. GetOpponentTeam maps B to A and anything else to
 * B.
 */
using Entitas.CodeGeneration.Attributes;

[Game]
public class TeamComponent : Entitas.IComponent
{
    [EntityIndex]
    public Team Team;

    public Team GetOpponentTeam()
    {
        return Team != Team.B ? Team.B : Team.A;
    }
}
