/*
 * Groups the per-tick player systems into one feature. Entitas runs the children in the order they
 * are added, so stroke contact is checked before move inputs apply. Reception handling follows the
 * move inputs, and stamina runs before movement and state updates.
 */
using Entitas;

public class PlayerSimulationSystems : Feature {
    public PlayerSimulationSystems(GameplayConfig config, Contexts contexts) 
        : base("Player Simulation Systems") {
        Add(new EmojiSystem(contexts.game, contexts.input));
        Add(new ForfeitSystem(contexts.game, contexts.gameState, contexts.input));
        Add(new PlayerStrokeCollisionSystem(contexts.game));
        Add(new MoveSystem(contexts.input, contexts.game));
        Add(new ReceivePositionSystem(config, contexts.game, contexts.input, contexts.gameState));
        Add(new StaminaSystems(config, contexts));
        Add(new PlayerMovementSystems(config, contexts));
        Add(new PlayerStateSystems(contexts));
        Add(new StrokingStateSystem(contexts.game, contexts.input));
        Add(new CleanServeSystem(contexts.game, contexts.input));
    }
}
