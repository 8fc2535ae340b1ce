/*
 * On the server, this promotes one player's approved pre-inputs to real inputs at the moment that
 * player's clock reaches their stamped tick. It runs for each player entity that has a clock and
 * is clockable, and looks up that player's pre-inputs of seven kinds by player id. Each approved
 * pre-input whose simulation tick equals the player's clock tick becomes a new input entity
 * carrying the same fields. The real inputs are destroyed by ServerInputCleanupSystem at the end
 * of the same step; the pre-input entities are left in place.
 */
using Entitas;

public class ServerPlayerInputCreatorSystem : IExecuteSystem
{
    private InputContext _inputContext;

    IGroup<GameEntity> _clockableGroup;

    public ServerPlayerInputCreatorSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputContext = inputContext;
        // Only clockable players are processed. ServerSimulationSystem makes just the player being
        // replayed clockable, so only that player's pre-inputs can be promoted.
        _clockableGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Player,
            GameMatcher.Clock,
            GameMatcher.Clockable
            ));
    }

    public void Execute()
    {
        foreach (var playerEntity in _clockableGroup)
        {
            // Pre-inputs are fetched by the player's id, so those belonging to other players are
            // never examined in this loop.
            foreach (var e in _inputContext.GetEntitiesWithPreEmojiInput(playerEntity.player.Id))
            {
                var preEmojiInput = e.preEmojiInput;
                // Take a pre-input stamped for tick 57: it is skipped while the clock reads 55 or
                // 56, and promoted when it reads 57. An unapproved pre-input is skipped even on
                // its own tick.
                if (e.isApproved && preEmojiInput.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add emoji input for player {preEmojiInput.OwnerId} at sim tick {preEmojiInput.SimulationTick}");
                    _inputContext.CreateEntity().AddEmojiInput(
                        preEmojiInput.SimulationTick,
                        preEmojiInput.OwnerId,
                        preEmojiInput.EmojiId);
                 }
            }

            foreach (var e in _inputContext.GetEntitiesWithPreForfeitInput(playerEntity.player.Id))
            {
                // A forfeit carries only its tick and owner, and it goes through the same approval
                // and tick check as the other kinds.
                var preForfeit = e.preForfeitInput;
                if (e.isApproved && preForfeit.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add forfeit input for player {preForfeit.OwnerId} at sim tick {preForfeit.SimulationTick}");
                    _inputContext.CreateEntity().AddForfeitInput(
                        preForfeit.SimulationTick,
                        preForfeit.OwnerId);
                }
            }

            foreach (var e in _inputContext.GetEntitiesWithPreMoveInput(playerEntity.player.Id))
            {
                var preMoveInput = e.preMoveInput;
                if (e.isApproved && preMoveInput.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add move input for player {preMoveInput.OwnerId} at sim tick {preMoveInput.SimulationTick}");
                    // This extra log records the player's current position, the current movement
                    // target ("none" when there is no Movement component) and the requested
                    // position, each to three decimals.
                    Logger.Log($"Player current: {playerEntity.position.Position.ToString("F3")}, " +
                               $"target: {(playerEntity.hasMovement ? playerEntity.movement.TargetPosition.ToString("F3") : "none")}, " +
                               $"input: {preMoveInput.Position.ToString("F3")}");
                    // Position and Rally are copied unchanged. PlayerMoveInputSanitizerSystem runs
                    // next in ServerSimulationSystems.
                    _inputContext.CreateEntity().AddMoveInput(
                        preMoveInput.SimulationTick,
                        preMoveInput.OwnerId,
                        preMoveInput.Position,
                        preMoveInput.Rally);
                }
            }

            foreach (var e in _inputContext.GetEntitiesWithPreStrokeInput(playerEntity.player.Id))
            {
                var preStrokeInput = e.preStrokeInput;
                if (e.isApproved && preStrokeInput.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add stroke input for player {preStrokeInput.OwnerId} at sim tick {preStrokeInput.SimulationTick}");
                    // The whole swipe description is passed through. StrokingStateSystem later
                    // reads InitialVelocity from the resulting input to choose the stroke type.
                    _inputContext.CreateEntity().AddStrokeInput(
                        preStrokeInput.SimulationTick,
                        preStrokeInput.OwnerId,
                        preStrokeInput.InitialVelocity,
                        preStrokeInput.TargetPosition,
                        preStrokeInput.SwipeNormalizedSpeed,
                        preStrokeInput.SwipeDirection,
                        preStrokeInput.SwipeLength);
                }
            }

            foreach (var e in _inputContext.GetEntitiesWithPreThrowInput(playerEntity.player.Id))
            {
                var preThrowInput = e.preThrowInput;
                if (e.isApproved && preThrowInput.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add throw input for player {preThrowInput.OwnerId} at sim tick {preThrowInput.SimulationTick}");
                    _inputContext.CreateEntity().AddThrowInput(
                        preThrowInput.SimulationTick,
                        preThrowInput.OwnerId);
                }
            }

            foreach (var e in _inputContext.GetEntitiesWithPreReceiveBallInput(playerEntity.player.Id))
            {
                var preReceiveBallInput = e.preReceiveBallInput;
                // Here receive-ball pre-inputs must match the player's clock tick, unlike the
                // per-ball loop in ServerBallInputCreatorSystem.
                if (e.isApproved && preReceiveBallInput.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add receive ball input for player {preReceiveBallInput.OwnerId} at sim tick {preReceiveBallInput.SimulationTick}");
                    _inputContext.CreateEntity().AddReceiveBallInput(
                        preReceiveBallInput.SimulationTick,
                        preReceiveBallInput.OwnerId);
                }
            }

            foreach (var e in _inputContext.GetEntitiesWithPreTimeToOpponentStrikeInput(playerEntity.player.Id))
            {
                var preTimeToOpponentStrikeInput = e.preTimeToOpponentStrikeInput;
                if (e.isApproved && preTimeToOpponentStrikeInput.SimulationTick == playerEntity.clock.Tick)
                {
                    Logger.Log($"Add time to opponent strike input for player {preTimeToOpponentStrikeInput.OwnerId} at sim tick {preTimeToOpponentStrikeInput.SimulationTick}");
                    // Value is copied as-is. TimeToOpponentStrikeClockSystem counts a component of
                    // the same name down over time.
                    _inputContext.CreateEntity().AddTimeToOpponentStrikeInput(
                        preTimeToOpponentStrikeInput.SimulationTick,
                        preTimeToOpponentStrikeInput.OwnerId,
                        preTimeToOpponentStrikeInput.Value);
                }
            }
        }
    }
}
