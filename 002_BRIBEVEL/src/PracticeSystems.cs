/*
 * Groups the practice systems into one feature run in the order added. Inbounds update and begin
 * come first, then target collisions, scoring, tutorial progress, streaks, hit animations and the
 * time-trial view. Practice end, analytics and exit follow. Target event and analytics cleanup run
 * last, so each event is read by every earlier system before TargetEventCleanupSystem clears it.
 */
using Entitas;
using Pitaya;
using UnityEngine;

public class PracticeSystems : Feature
{
    public PracticeSystems(Contexts contexts, ITennisAnalytics analytics)
        : base("Client Fixed Systems")
    {
        Add(new PracticeInboundsUpdateSystem(contexts.game, contexts.gameState));
        Add(new PracticeBeginSystem(contexts.game, contexts.timeout));
        Add(new GroundTargetCollisionSystem(contexts.game));
        Add(new PracticeScoreSystem(contexts.game));
        Add(new TutorialProgressUpdateSystem(contexts.game, contexts.gameState));
        Add(new PracticeNoStreakSystems(contexts));
        Add(new TargetHitEventAnimationSystem(contexts.game));
        Add(new PracticeTimeTrialViewSystem(contexts.game, contexts.timeout));
        Add(new PracticeEndSystem(contexts.game));
        Add(new PracticeAnalyticsSystem(analytics, contexts.game));
        Add(new PracticeExitSystem(contexts.game));
        Add(new TargetEventCleanupSystem(contexts.game));
        Add(new PracticeAnalyticsCleanupSystem(contexts.game));
    }
}
