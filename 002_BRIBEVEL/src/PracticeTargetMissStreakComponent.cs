/*
 * Game-context component that holds an integer Streak counter.
 */
using Entitas;

[Game]
public class PracticeTargetMissStreakComponent : IComponent
{
    public int Streak;
}
