/*
 * Game-context score record: an overall Score plus four integer parts.
 */
using Entitas;


[Game]
public class BallScoreComponent : IComponent
{
    public int Score;
    public int ScoreSpeed;
    public int ScoreHeight;
    public int ScoreDistance;
    public int ScoreHandicapTime;
}
