public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Fallback instance isWaiting attaches when the component pool is empty.
    /// </summary>
    static readonly WaitingComponent waitingComponent = new WaitingComponent();
}
