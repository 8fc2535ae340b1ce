/// <summary>
/// Marks a component as belonging to the Entitas context named "History".
/// </summary>
public sealed class HistoryAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public HistoryAttribute()
        : base("History") {
    }
}
