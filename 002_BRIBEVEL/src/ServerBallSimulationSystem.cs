/*
 * Catches the real ball up to the tick of an approved input by repeatedly stepping a shared
 * ServerBallSimulationSystems feature. A pre-throw steps the ball to the input's simulation tick.
 * A pre-receive rewinds the ball one tick and replays it. An expired stroke delay steps the ball
 * to the striking player's clock. RunSimulation makes the ball clockable only while it is being
 * stepped.
 */
using Entitas;

public class ServerBallSimulationSystem : IExecuteSystem
{
    readonly ServerBallSimulationSystems _systems;
    readonly GameContext _gameContext;
    readonly InputContext _inputContext;
    readonly IGroup<GameEntity> _ballGroup;
    readonly IGroup<InputEntity> _approvedPreStrokeGroup;
    readonly IGroup<InputEntity> _approvedPreThrowGroup;
    readonly IGroup<InputEntity> _approvedPreReceiveBallGroup;
    readonly IGroup<TimeoutEntity> _expiredStrokeDelayGroup;

    public ServerBallSimulationSystem(ServerBallSimulationSystems systems, GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _systems = systems;
        _gameContext = gameContext;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.Clock));
        _approvedPreStrokeGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Approved, InputMatcher.PreStrokeInput));
        _approvedPreThrowGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Approved, InputMatcher.PreThrowInput));
        _approvedPreReceiveBallGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.Approved, InputMatcher.PreReceiveBallInput));
        _expiredStrokeDelayGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.StrokeDelay, TimeoutMatcher.Expired));
    }

    public void Execute()
    {
        foreach (var inputEntity in _approvedPreThrowGroup)
        {
            foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(inputEntity.preThrowInput.OwnerId))
            {
                var preThrowInput = inputEntity.preThrowInput;
                // If the ball's tick is already at or past the input tick, no steps run.
                RunSimulation(preThrowInput.SimulationTick, _ballGroup.GetSingleEntity());
            }
        }

        foreach (var inputEntity in _approvedPreReceiveBallGroup)
        {
            foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(inputEntity.preReceiveBallInput.OwnerId))
            {
                // Target is the ball's own tick, so after the rewind below the ball
                // replays that single tick.
                var ballTick = _ballGroup.GetSingleEntity().clock.Tick;
                _ballGroup.GetSingleEntity().ReplaceClock(ballTick - 1);
                RunSimulation(ballTick, _ballGroup.GetSingleEntity());
            }
        }

        foreach (var timeoutEntity in _expiredStrokeDelayGroup)
        {
            foreach (var playerEntity in _gameContext.GetEntitiesWithPlayer(timeoutEntity.strokeDelay.PlayerId))
            {
                Logger.Log("RUN BALL SIMULATION");
                // The target is the player's clock, so the ball ends on the same tick as the
                // striker.
                RunSimulation(playerEntity.clock.Tick, _ballGroup.GetSingleEntity());
            }
        }
    }

    private void RunSimulation(int inputSimulationTick, GameEntity entity)
    {
        // The ball is stepped from its own clock up to the target tick.
        int ticksToSimulate = inputSimulationTick - entity.clock.Tick;
        Logger.Log($"Simulate ball {ticksToSimulate} ticks");

        // The ball is clockable only during the loop, so the clock-driven systems in the feature
        // advance it just for these steps.
        entity.isClockable = true;

        // Each tick runs Cleanup and then Execute; for example, a target of 210 with the ball at
        // 204 gives 6 steps, and a negative count gives none.
        for (int i = 0; i < ticksToSimulate; i++)
        {
            _systems.Cleanup();
            _systems.Execute();
        }

        entity.isClockable = false;
    }
}
