public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasOwner before reading Id.
    /// </summary>
    public OwnerComponent owner { get { return (OwnerComponent)GetComponent(InputComponentsLookup.Owner); } }
    public bool hasOwner { get { return HasComponent(InputComponentsLookup.Owner); } }

    /// <summary>
    /// Fails if an Owner is already attached; ReplaceOwner covers both cases.
    /// </summary>
    public void AddOwner(int newId) {
        var index = InputComponentsLookup.Owner;
        var component = CreateComponent<OwnerComponent>(index);
        component.Id = newId;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites the Owner; any previous instance is returned to the pool.
    /// </summary>
    public void ReplaceOwner(int newId) {
        var index = InputComponentsLookup.Owner;
        var component = CreateComponent<OwnerComponent>(index);
        component.Id = newId;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemoveOwner() {
        RemoveComponent(InputComponentsLookup.Owner);
    }
}
