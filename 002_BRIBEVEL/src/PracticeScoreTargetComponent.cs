/*
 * Game-context component that holds a single integer Target value.
 */
using Entitas;

[Game]
public class PracticeScoreTargetComponent : IComponent
{
    public int Target;
}
