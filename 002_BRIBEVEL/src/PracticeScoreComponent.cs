/*
 * Game-context practice tally of Score, BallsIn and BallsOut integers.
 */
using Entitas;


[Game]
public class PracticeScoreComponent : IComponent
{
    public int Score;
    public int BallsIn;
    public int BallsOut;
}
