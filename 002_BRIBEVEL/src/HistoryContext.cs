/// <summary>
/// Entitas context for HistoryEntity. It is sized and labelled from HistoryComponentsLookup, starts
/// entity creation indices at 0, and gives each entity SafeAERC reference tracking.
/// </summary>
public sealed class HistoryContext : Entitas.Context<HistoryEntity> {

    public HistoryContext() : base(HistoryComponentsLookup.TotalComponents, 0, new Entitas.ContextInfo("History", HistoryComponentsLookup.componentNames, HistoryComponentsLookup.componentTypes), (entity) => new Entitas.SafeAERC(entity))
    {
    }
}
