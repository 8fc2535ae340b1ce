/*
 * Game-context target hit. GetTotalPoints multiplies the base points by the multiplier, so 50 and
 * 3 give 150.
 */
using Entitas;

[Game]
public class TargetHitEventComponent : IComponent
{
    public UnityEngine.Vector3 HitPosition;
    public int BasePoints;
    public int Multiplier;

    public int GetTotalPoints()
    {
        return BasePoints * Multiplier;
    }
}
