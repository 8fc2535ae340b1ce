/// <summary>
/// Entitas context of GameStateEntity objects, sized and labelled from the lookup tables, using
/// SafeAERC reference counting.
/// </summary>
public sealed class GameStateContext : Entitas.Context<GameStateEntity> {

    public GameStateContext() : base(GameStateComponentsLookup.TotalComponents, 0, new Entitas.ContextInfo("GameState", GameStateComponentsLookup.componentNames, GameStateComponentsLookup.componentTypes), (entity) => new Entitas.SafeAERC(entity)) {
    }
}
