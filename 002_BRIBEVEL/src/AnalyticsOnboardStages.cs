/// <summary>
/// Onboarding stages reported with the tutorial events, in the order the player goes through
/// them; stages 1 and 2 are the stroke practices of the onboarding view.
/// </summary>
public static class AnalyticsOnboardStages
{
    public const int SHORT_MATCH_TUTORIAL = 3;
    public const int MATCH_ANALYSIS = 4;
}
