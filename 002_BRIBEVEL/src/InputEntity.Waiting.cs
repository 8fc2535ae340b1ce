public sealed partial class InputEntity : Entitas.Entity {

    public bool isWaiting {
        get { return HasComponent(InputComponentsLookup.Waiting); }
        set {
            // Acts only on a real change, so setting true twice never reaches AddComponent's
            // duplicate check and setting false when absent never reaches RemoveComponent.
            if (value != isWaiting) {
                var index = InputComponentsLookup.Waiting;
                if (value) {
                    // Reuses a pooled instance if any, otherwise the shared static one.
                    var componentPool = GetComponentPool(index);
                    var component = (componentPool.Count > 0)
                            ? componentPool.Pop()
                            : waitingComponent;
    
                    AddComponent(index, component);
                } else {
                    RemoveComponent(index);
                }
            }
        }
    }
}
