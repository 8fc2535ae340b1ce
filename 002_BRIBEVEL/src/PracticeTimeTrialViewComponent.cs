/*
 * Game-context reference to a PracticeTimeTrialView instance.
 */
using Entitas;

[Game]
public class PracticeTimeTrialViewComponent : IComponent
{
    public PracticeTimeTrialView View;
}
