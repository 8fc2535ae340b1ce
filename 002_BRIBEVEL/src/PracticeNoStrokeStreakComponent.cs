/*
 * Game-context component that holds an integer Streak counter.
 */
using Entitas;


[Game]
public class PracticeNoStrokeStreakComponent : IComponent
{
    public int Streak;
}
