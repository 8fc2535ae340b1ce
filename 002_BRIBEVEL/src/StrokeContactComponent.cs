/*
 * Stroke contact in the Timeout, Game and History contexts: tick counts, stroke point and score
 * variables.
 */
using Entitas;

[Timeout][Game][History]
public class StrokeContactComponent : IComponent
{
    public int TicksFromInitialPosition;
    public int StrokeTick;
    public UnityEngine.Vector3 StrokePoint;
    public BallScoreCalculator.ScoreVariables ScoreVariables;
}
