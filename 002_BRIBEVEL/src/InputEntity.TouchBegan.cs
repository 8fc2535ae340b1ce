public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Throws when absent; check hasTouchBegan first.
    /// </summary>
    public TouchBeganComponent touchBegan { get { return (TouchBeganComponent)GetComponent(InputComponentsLookup.TouchBegan); } }
    public bool hasTouchBegan { get { return HasComponent(InputComponentsLookup.TouchBegan); } }

    /// <summary>
    /// Holds only a Vector2 position, with no start position or delta time, unlike TouchMoved,
    /// TouchHold and TouchEnded; fails if one is already attached.
    /// </summary>
    public void AddTouchBegan(UnityEngine.Vector2 newPosition) {
        var index = InputComponentsLookup.TouchBegan;
        var component = CreateComponent<TouchBeganComponent>(index);
        component.Position = newPosition;
        AddComponent(index, component);
    }

    /// <summary>
    /// Attaches or overwrites; the previous instance returns to the pool.
    /// </summary>
    public void ReplaceTouchBegan(UnityEngine.Vector2 newPosition) {
        var index = InputComponentsLookup.TouchBegan;
        var component = CreateComponent<TouchBeganComponent>(index);
        component.Position = newPosition;
        ReplaceComponent(index, component);
    }

    /// <summary>
    /// Fails when none is attached.
    /// </summary>
    public void RemoveTouchBegan() {
        RemoveComponent(InputComponentsLookup.TouchBegan);
    }
}
