// Important: always uses a `handicapTime` of 1
public class ConstantMaxReachWrapper : IMaxReachWrapper
{
    /// <summary>
    /// The handicapTime argument is ignored, so reach never changes over time.
    /// </summary>
    public float MaxReach(GameplayAttributesComponent attributes, float handicapTime) => BallScoreCalculator.MaxReach(attributes, 1f);
}
