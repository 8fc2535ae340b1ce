/*
 * Converts fixed pause lengths given in seconds into whole simulation ticks derived from the fixed
 * time step.
 */
using UnityEngine;

public class StandardIntermissionParameters : IIntermissionParameters
{
    public int IntermissionTicks { get; private set; }
    public int MatchEndIntermissionTicks { get; private set; }
    public int OfficialReviewTicks { get; private set; }

    public StandardIntermissionParameters(float fixedDeltaTime)
    {
        float defaultShotInterjectionTime = 0.7f;
        float defaultOfficialReviewInterjectionTime = 1.6f;
        float defaultMatchEndIntermissionTime = 3f;
        // Ticks per second are truncated to an int. A step of 0.02 gives 50, so the shot pause is
        // round(0.7·50)=35 ticks, the review pause 80 and the match end pause 150.
        int framerate = (int)(1f / fixedDeltaTime);

        IntermissionTicks = Mathf.RoundToInt(defaultShotInterjectionTime * framerate);
        OfficialReviewTicks = Mathf.RoundToInt(defaultOfficialReviewInterjectionTime * framerate);
        MatchEndIntermissionTicks = Mathf.RoundToInt(defaultMatchEndIntermissionTime * framerate);
    }
}
