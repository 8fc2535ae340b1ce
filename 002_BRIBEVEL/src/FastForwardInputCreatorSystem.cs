/*
 * During fast-forward, turns stored move inputs back into live input. For each player that has
 * FastForward and is currently Clockable, every move input in history for that player whose
 * simulation tick equals the player's clock tick is copied. The copy goes onto a new input-context
 * entity with the same tick, owner, position and rally.
 */
using Entitas;

public class FastForwardInputCreatorSystem : IExecuteSystem
{
    private HistoryContext _historyContext;
    private InputContext _inputContext;
    private IGroup<GameEntity> _fastForwardGroup;

    public FastForwardInputCreatorSystem(GameContext gameContext, HistoryContext historyContext, InputContext inputContext)
    {
        _historyContext = historyContext;
        _inputContext = inputContext;
        // The fast-forward loops switch Clockable on around their ticks.
        _fastForwardGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.FastForward, GameMatcher.Player, GameMatcher.Clock, GameMatcher.Clockable));
    }

    public void Execute()
    {
        foreach (var entity in _fastForwardGroup)
        {
            var playerClock = entity.clock;
            var playerId = entity.player.Id;

            foreach (HistoryEntity historyEntity in _historyContext.GetEntitiesWithMoveInput(playerId))
            {
                var inputComponent = historyEntity.moveInput;

                // Exact match only: at clock tick 42, history inputs at 41, 42 and 42 yield two
                // new input entities, and the entry at 41 is left untouched.
                if (inputComponent.SimulationTick == playerClock.Tick)
                {
                    Logger.Log("Add move input for player " + inputComponent.OwnerId + " at sim tick " + inputComponent.SimulationTick);
                    Logger.Log("Player current: " + entity.position.Position.ToString("F3") + ", target: " +
                               (entity.hasMovement ? entity.movement.TargetPosition.ToString("F3") : "none") +
                               ", input: " + inputComponent.Position.ToString("F3"));
                    
                    _inputContext.CreateEntity().AddMoveInput(inputComponent.SimulationTick, inputComponent.OwnerId, inputComponent.Position, inputComponent.Rally);
                }
            }
        }
    }
}
