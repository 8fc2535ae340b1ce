/*
 * Extends the local onboarding match settings with switches for bot scoring and repeated player
 * serves.
 */
using System;

[Serializable]
public class OnboardLocalServerMatchConfiguration : OnboardLocalMatchConfiguration
{
    public bool BotSkipScore;
    public bool PlayerRetryServeIndefinitely;
}
