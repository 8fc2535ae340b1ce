/*
 * Whenever any stroke input exists this tick, destroys every pending ball machine request timer so
 * none of them can expire and trigger a relaunch. It runs first in BallMachineSystems, so timers
 * created later in the same tick survive until the next stroke input.
 */
using Entitas;

public class BallMachineStrokeFailCancelSystem : IExecuteSystem
{
    private IGroup<TimeoutEntity> _requestGroup;
    private IGroup<InputEntity> _strokeInputGroup;

    public BallMachineStrokeFailCancelSystem(InputContext inputContext, TimeoutContext timeoutContext)
    {
        _requestGroup = timeoutContext.GetGroup(TimeoutMatcher.BallMachineRequest);
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
    }

    public void Execute()
    {
        foreach (var strokeInput in _strokeInputGroup)
        {
            // A snapshot is needed because each Destroy removes the entity from the group being
            // read.
            foreach (var request in _requestGroup.GetEntities())
            {
                request.Destroy();
            }
        }
    }
}
