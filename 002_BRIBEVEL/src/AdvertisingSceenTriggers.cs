/// <summary>
/// The onboarding matches' ends, each as the tutorial step it finishes: the short match ends the
/// startup tutorial's third step (its first two are the stroke practices of the onboarding view),
/// and the full match, played from the match tutorial's first step, ends that step.
/// </summary>
public static class AdvertisingSceenTriggers
{
    public const int SHORT_MATCH_TUTORIAL_END_MATCH = 2;
    public const int ADVANTAGE_END_MATCH = 0;
}
