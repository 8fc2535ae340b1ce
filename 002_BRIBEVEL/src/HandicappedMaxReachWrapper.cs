/// <summary>
/// Takes the attribute-based max reach at a handicap time of 1 and scales it by the parameters'
/// reach factor for the given handicap time.
/// </summary>
public class HandicappedMaxReachWrapper : IMaxReachWrapper
{

    GameplayParameters _parameters;
    public HandicappedMaxReachWrapper(GameplayParameters parameters)
    {
        _parameters = parameters;
    }

    public float MaxReach(GameplayAttributesComponent attributes, float handicapTime) => BallScoreCalculator.MaxReach(attributes, 1f) * _parameters.ReachWithHandicapTime(handicapTime);

}
