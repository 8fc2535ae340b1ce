/*
 * Intermission lengths that make every pause last a single tick, whatever fixed time step is
 * passed in.
 */
using UnityEngine;

public class OnboardIntermissionParameters : IIntermissionParameters
{
    public int IntermissionTicks { get; private set; }
    public int MatchEndIntermissionTicks { get; private set; }
    public int OfficialReviewTicks { get; private set; }

    public OnboardIntermissionParameters(float fixedDeltaTime)
    {
        IntermissionTicks = 1;
        MatchEndIntermissionTicks = 1;
        OfficialReviewTicks = 1;
    }
}
