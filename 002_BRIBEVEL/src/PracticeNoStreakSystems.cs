/// <summary>
/// Bundles the no-stroke and target-miss streak systems with the swipe helper; Feature runs them in
/// the order they are added, so streaks are counted and reset before the helper triggers and
/// presents.
/// </summary>
public class PracticeNoStreakSystems : Feature
{
    public PracticeNoStreakSystems(Contexts contexts) : base("Practice No Stroke Streak")
    {
        Add(new PracticeNoStrokeCountSystem(contexts.game, contexts.timeout));
        Add(new PracticeNoStrokeResetSystem(contexts.game, contexts.input));
        Add(new PracticeTargetMissCountSystem(contexts.game));
        Add(new PracticeTargetMissResetSystem(contexts.game));
        Add(new PracticeSwipeHelperTriggerSystem(contexts.game, contexts.timeout));
        Add(new PracticeSwipeHelperPresentSystem(contexts.game));
    }
}
