/// <summary>
/// Computes maximum reach from gameplay attributes; handicapTime defaults to zero.
/// </summary>
public interface IMaxReachWrapper
{
    float MaxReach(GameplayAttributesComponent attributes, float handicapTime = 0);
}
