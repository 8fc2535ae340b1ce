/*
 * Groups the systems that create per-player input entities (stroke, throw, receive-ball, move,
 * time-to-opponent-strike) into one feature. Entitas features execute their children in the order
 * they are added.
 */
using Entitas;

public class PlayerInputCreateSystems : Feature
{
    public PlayerInputCreateSystems(GameplayConfig config, Contexts contexts)
        : base("Player Input Create Systems")
    {
        Add(new StrokeInputCreatorSystem(config, contexts.game, contexts.input));
        Add(new PlayerThrowInputCreatorSystem(contexts.game, contexts.input));
        Add(new ReceiveBallInputCreateSystem(contexts.game, contexts.input));
        Add(new PlayerMoveInputCreatorSystem(contexts.game, contexts.input, contexts.gameState));
        Add(new TimeToOpponentStrikeInputCreatorSystem(contexts.game, contexts.input));
    }
}
