/*
 * Pairs a float ball-angle score with a float input-position score.
 */
using Entitas;


public class BallAdjustedScoreComponent : IComponent
{
    public float BallAngleScore;
    public float InputPositionScore;
}
