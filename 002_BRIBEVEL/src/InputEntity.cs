public sealed partial class InputEntity : Entitas.Entity, IClockEntity, IEmojiInputEntity, IForfeitInputEntity, IMoveInputEntity, IOwnerEntity, IReceiveBallInputEntity, IStrokeInputEntity, IThrowInputEntity, ITimeToOpponentStrikeInputEntity {

    /// <summary>
    /// Interface members this class declares, such as ReplaceClock or hasOwner, come from the
    /// matching partial files; reading isApproved only tests for the component.
    /// </summary>
    public bool isApproved {
        get { return HasComponent(InputComponentsLookup.Approved); }
        set {
            // Skips no-op assignments, so repeated true or false never hits AddComponent's or
            // RemoveComponent's failure checks.
            if (value != isApproved) {
                var index = InputComponentsLookup.Approved;
                if (value) {
                    // A pooled instance is used before the shared static approvedComponent.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : approvedComponent;
    
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
