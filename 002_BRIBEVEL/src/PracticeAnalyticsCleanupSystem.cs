/*
 * Destroys each practice event entity of the listed kinds once it carries the valid marker, while
 * events never marked valid are left in place. GetEntities copies the group because destroying
 * entities shrinks it.
 */
using Entitas;

public class PracticeAnalyticsCleanupSystem : IExecuteSystem{
    private IGroup<GameEntity> _analyticsGroup;

    public PracticeAnalyticsCleanupSystem(GameContext context) {
        _analyticsGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.PracticeValidEvent)
            .AnyOf(GameMatcher.PracticeEnterEvent, GameMatcher.PracticeEndEvent, GameMatcher.PracticeExitEvent, GameMatcher.PracticeInterruptEvent, GameMatcher.PracticeHitBallEvent));
    }

    public void Execute() {
        foreach (var practiceAnalytics in _analyticsGroup.GetEntities()) {
            practiceAnalytics.Destroy();
        }
    }
}
