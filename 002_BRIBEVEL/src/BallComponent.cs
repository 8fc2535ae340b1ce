/*
 * Ball state in the Game and History contexts, with an entity index on Id for lookup by ball id.
 * The second constructor copies Id, ParametricTime and RadiusInFlight from another instance.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game][History]
public class BallComponent : IComponent
{
    [EntityIndex]
    public int Id;
    public float ParametricTime;
    public float RadiusInFlight;

    public BallComponent()
    {
    }

    public BallComponent(BallComponent ball)
    {
        this.Id = ball.Id;
        this.ParametricTime = ball.ParametricTime;
        this.RadiusInFlight = ball.RadiusInFlight;
    }
}
