/*
 * Destroys remote state entities marked processed or carrying a resync recipient each frame;
 * GetEntities copies the group, which shrinks as entities are destroyed.
 */
using Entitas;

public class StateCleanupSystem : IExecuteSystem {
    private readonly IGroup<RemoteStateEntity> _processedGroup;
    
    public StateCleanupSystem(RemoteStateContext remoteContext) {
        _processedGroup = remoteContext.GetGroup(RemoteStateMatcher
            .AnyOf(RemoteStateMatcher.Processed, RemoteStateMatcher.ResyncRecipient));
    }

    public void Execute() {
        foreach (var e in _processedGroup.GetEntities()) {
            e.Destroy();
        }
    }
}
