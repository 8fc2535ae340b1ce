public sealed partial class InputEntity : Entitas.Entity {

    /// <summary>
    /// Fallback instance isApproved attaches when the component pool is empty.
    /// </summary>
    static readonly ApprovedComponent approvedComponent = new ApprovedComponent();
}
