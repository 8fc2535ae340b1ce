using Entitas;

[Timeout][Game][History]
public class StrokeContactComponent : IComponent
{
    public int TicksFromInitialPosition;
    public int StrokeTick;
    public BallScoreCalculator.ScoreVariables ScoreVariables;
}
