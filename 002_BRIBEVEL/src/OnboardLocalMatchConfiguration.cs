/*
 * Serializable settings for a local onboarding match: length, score override, points per game and
 * server.
 */
using System;

[Serializable]
public class OnboardLocalMatchConfiguration
{
    public bool IsShortMatch;
    public int? PlayerOverrideBallScore;

    public int PointsToWinGame;
    public string FixedServerId;
}
