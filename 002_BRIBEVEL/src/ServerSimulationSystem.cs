/*
 * This drives server replay. For each approved pre-input, the owning player is fast-forwarded to
 * that input's simulation tick by stepping the whole ServerSimulationSystems feature one tick at a
 * time, with only that player marked clockable. Input kinds are handled in a fixed order: emoji,
 * forfeit, move, stroke, throw, receive, time-to-opponent-strike, identity, and then expired
 * stroke delays. For stroke and throw replays, every ball is also made clockable. An expired
 * stroke-delay timeout advances the player to the end of its delay window.
 */
using Entitas;

public class ServerSimulationSystem : IExecuteSystem
{
    private readonly ServerSimulationSystems _systems;
    private readonly GameContext _gameContext;

    private readonly IGroup<InputEntity> _approvedPreEmojiGroup;
    private readonly IGroup<InputEntity> _approvedPreForfeitGroup;
    private readonly IGroup<InputEntity> _approvedPreMoveGroup;
    private readonly IGroup<InputEntity> _approvedPreStrokeGroup;
    private readonly IGroup<InputEntity> _approvedPreThrowGroup;
    private readonly IGroup<InputEntity> _approvedPreReceiveGroup;
    private readonly IGroup<InputEntity> _approvedPreIdentityGroup;
    private readonly IGroup<InputEntity> _approvedPreTimeToOpponentStrokeGroup;
    /// <summary>
    /// These are timeout entities that are both StrokeDelay and Expired. Each one supplies the
    /// player id, the stroke input's tick and the delay length in ticks.
    /// </summary>
    private readonly IGroup<TimeoutEntity> _expiredStrokeDelayGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    public ServerSimulationSystem(ServerSimulationSystems systems, GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _systems = systems;
        _gameContext = gameContext;

        _approvedPreEmojiGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreEmojiInput));
        _approvedPreForfeitGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreForfeitInput));
        _approvedPreMoveGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreMoveInput));
        _approvedPreStrokeGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreStrokeInput));
        _approvedPreThrowGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreThrowInput));
        _approvedPreReceiveGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreReceiveBallInput));
        _approvedPreTimeToOpponentStrokeGroup = inputContext.GetGroup(InputMatcher.AllOf(
           InputMatcher.Approved,
           InputMatcher.PreTimeToOpponentStrikeInput));
        _approvedPreIdentityGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.Approved,
            InputMatcher.PreIdentityInput));

        _expiredStrokeDelayGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(
            TimeoutMatcher.StrokeDelay,
            TimeoutMatcher.Expired));

        // This group matches every ball. It is used only to toggle isClockable around stroke and
        // throw replays.
        _ballGroup = _gameContext.GetGroup(GameMatcher.Ball);
    }

    public void Execute()
    {
        foreach (var e in _approvedPreEmojiGroup)
        {
            // Player entities are looked up by the pre-input's owner id. If no player matches,
            // nothing is simulated for that input.
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preEmojiInput.OwnerId))
            {
                var preEmojiInput = e.preEmojiInput;
                Logger.Log($"Simulate player {e.preEmojiInput.OwnerId} from tick {entity.clock.Tick} emoji input tick {preEmojiInput.SimulationTick}");
                // RunSimulation runs one step for each tick between the player's current clock
                // tick and the stamped tick.
                RunSimulation(preEmojiInput.SimulationTick, entity);
            }
        }

        foreach (var e in _approvedPreForfeitGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preForfeitInput.OwnerId))
            {
                var preForfeitInput = e.preForfeitInput;
                Logger.Log($"Simulate player {e.preForfeitInput.OwnerId} from tick {entity.clock.Tick} forfeit input tick {preForfeitInput.SimulationTick}");
                RunSimulation(preForfeitInput.SimulationTick, entity);
            }
        }

        foreach (var e in _approvedPreMoveGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preMoveInput.OwnerId))
            {
                var preMoveInput = e.preMoveInput;
                Logger.Log($"Simulate player {e.preMoveInput.OwnerId} from tick {entity.clock.Tick} to move input tick {preMoveInput.SimulationTick}");
                RunSimulation(preMoveInput.SimulationTick, entity);
            }
        }

        foreach (var e in _approvedPreStrokeGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preStrokeInput.OwnerId))
            {
                var preStrokeInput = e.preStrokeInput;
                foreach (var ball in _ballGroup)
                {
                    // Balls are clockable only while a stroke replay runs. They are reset
                    // afterwards, so replays for every other input kind run with no ball
                    // clockable.
                    ball.isClockable = true;
                }
                Logger.Log($"Simulate player {e.preStrokeInput.OwnerId} from tick {entity.clock.Tick} to stroke input tick {preStrokeInput.SimulationTick}");
                RunSimulation(preStrokeInput.SimulationTick, entity);
                foreach (var ball in _ballGroup)
                {
                    ball.isClockable = false;
                }
            }
        }

        foreach (var e in _approvedPreThrowGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preThrowInput.OwnerId))
            {
                var preThrowInput = e.preThrowInput;
                foreach (var ball in _ballGroup)
                {
                    // This is the same temporary ball-clockable window as for strokes, scoped to
                    // this single throw replay.
                    ball.isClockable = true;
                }
                Logger.Log($"Simulate player {e.preThrowInput.OwnerId} from tick {entity.clock.Tick} to throw input tick {preThrowInput.SimulationTick}");
                RunSimulation(preThrowInput.SimulationTick, entity);
                foreach (var ball in _ballGroup)
                {
                    ball.isClockable = false;
                }
            }
        }

        foreach (var e in _approvedPreReceiveGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preReceiveBallInput.OwnerId))
            {
                var preReceiveInput = e.preReceiveBallInput;
                Logger.Log($"Simulate player {preReceiveInput.OwnerId} from tick {entity.clock.Tick} to receive input tick {preReceiveInput.SimulationTick}");
                RunSimulation(preReceiveInput.SimulationTick, entity);
            }
        }

        foreach (var e in _approvedPreTimeToOpponentStrokeGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preTimeToOpponentStrikeInput.OwnerId))
            {
                var preTimeToOpponentStrikeInput = e.preTimeToOpponentStrikeInput;
                Logger.Log($"Simulate player {preTimeToOpponentStrikeInput.OwnerId} from tick {entity.clock.Tick} to pre time to opponent stroke input tick {preTimeToOpponentStrikeInput.SimulationTick}");
                RunSimulation(preTimeToOpponentStrikeInput.SimulationTick, entity);
            }
        }
        foreach (var e in _approvedPreIdentityGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.preIdentityInput.OwnerId))
            {
                var preIdentityInput = e.preIdentityInput;
                Logger.Log($"Simulate player {e.preIdentityInput.OwnerId} from tick {entity.clock.Tick} to identity input tick {preIdentityInput.SimulationTick}");
                RunSimulation(preIdentityInput.SimulationTick, entity);
            }
        }

        foreach (var e in _expiredStrokeDelayGroup)
        {
            foreach (var entity in _gameContext.GetEntitiesWithPlayer(e.strokeDelay.PlayerId))
            {
                var strokeDelay = e.strokeDelay;
                
                // Worked example: with StrokeInputTick 100, TicksDuration 10 and a player clock at
                // 104, ticksPassed is 4.
                var ticksPassed = entity.clock.Tick - strokeDelay.StrokeInputTick;
                
                // Continuing the example, ticksToRun is 10 - 4 = 6, so the replay targets tick
                // 110, the end of the delay. If the clock were already at 112, 10 - 12 = -2 would
                // be clamped to 0 and no steps would run.
                var ticksToRun = UnityEngine.Mathf.Max(strokeDelay.TicksDuration - ticksPassed, 0);

                // The logged target uses the unclamped difference, so after an overrun it names a
                // tick earlier than the current one.
                Logger.Log($"Simulate player {e.strokeDelay.PlayerId} from tick {entity.clock.Tick} to stroke delay tick {entity.clock.Tick + strokeDelay.TicksDuration - ticksPassed}. Ticks to run: {ticksToRun}");
                RunSimulation(entity.clock.Tick + ticksToRun, entity);
            }
        }
    }

    /// <summary>
    /// This runs inputSimulationTick minus the current clock tick full steps, each one Cleanup
    /// followed by Execute. A zero or negative difference runs no steps, but the flag is still set
    /// and then cleared.
    /// </summary>
    private void RunSimulation(int inputSimulationTick, GameEntity entity)
    {
        var ticksToSimulate = inputSimulationTick - entity.clock.Tick;

        // Only this player is clockable during the loop, so clock-filtered systems such as
        // ServerPlayerInputCreatorSystem act on this player alone. Clearing the flag afterwards
        // leaves every player non-clockable between replays.
        entity.isClockable = true;
        for (int i = 0; i < ticksToSimulate; i++)
        {
            // Cleanup comes before Execute inside each step, so the feature's cleanup systems run
            // before every simulated tick.
            _systems.Cleanup();
            _systems.Execute();
        }
        entity.isClockable = false;
    }
}
