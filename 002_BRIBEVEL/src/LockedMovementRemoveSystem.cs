/*
 * Controls when a player's locked movement ends. A stroke input from an owner destroys every
 * pending ResumeLockedMovement timeout for that owner. Any timeout that has already expired
 * unlocks its player and removes that player's TimeSurplus.
 */
using Entitas;
using System.Collections.Generic;

public class LockedMovementRemoveSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private TimeoutContext _timeoutContext;
    private IGroup<InputEntity> _strokeInputGroup;
    private IGroup<TimeoutEntity> _expiredLockedMovementGroup;

    public LockedMovementRemoveSystem(GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _expiredLockedMovementGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.ResumeLockedMovement, TimeoutMatcher.Expired));
        _strokeInputGroup = inputContext.GetGroup(InputMatcher.StrokeInput);
    }

    public void Execute()
    {
        foreach (var inputEntity in _strokeInputGroup)
        {
            // The indexed set is copied into a list first, because destroying an entity changes
            // the set while it is being walked.
            foreach (var timeoutEntity in new List<TimeoutEntity>(_timeoutContext.GetEntitiesWithResumeLockedMovement(inputEntity.strokeInput.OwnerId)))
            {
                timeoutEntity.Destroy();
            }
        }

        // Timeouts destroyed by a stroke above have no entity left to match, so a stroke in the
        // same run keeps the player locked.
        foreach (var timeoutEntity in _expiredLockedMovementGroup)
        {
            foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(timeoutEntity.resumeLockedMovement.PlayerId))
            {
                playerEntity.isLockedMovement = false;
                // RemoveTimeSurplus requires the player to have TimeSurplus; Entitas throws on
                // removing a missing component.
                playerEntity.RemoveTimeSurplus();
            }
        }
    }
}
