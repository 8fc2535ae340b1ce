/*
 * On the server, this turns approved ball-related pre-inputs into real stroke, throw and
 * receive-ball input entities, copying each field unchanged. The work runs once per ball that has
 * a clock and is currently clockable. Stroke and throw pre-inputs are copied only on the pass
 * where their simulation tick equals that ball's clock tick. Receive-ball pre-inputs are copied
 * without any tick check. The pre-input entities themselves are never removed here.
 */
using Entitas;

public class ServerBallInputCreatorSystem : IExecuteSystem
{
    private InputContext _inputContext;

    IGroup<GameEntity> _ballGroup;

    IGroup<InputEntity> _preStrokeInputGroup;
    IGroup<InputEntity> _preThrowInputGroup;
    IGroup<InputEntity> _preReceiveBallInputGroup;

    public ServerBallInputCreatorSystem(GameContext gameContext, InputContext inputContext)
    {
        _inputContext = inputContext;

        // A ball is in this group only while its Clockable flag is set. ServerSimulationSystem
        // switches that flag on for the length of stroke and throw replays.
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(
            GameMatcher.Ball,
            GameMatcher.Clock,
            GameMatcher.Clockable));

        _preStrokeInputGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.PreStrokeInput,
            InputMatcher.Approved));

        _preThrowInputGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.PreThrowInput,
            InputMatcher.Approved));

        _preReceiveBallInputGroup = inputContext.GetGroup(InputMatcher.AllOf(
            InputMatcher.PreReceiveBallInput,
            InputMatcher.Approved));
    }

    public void Execute()
    {
        foreach (var ball in _ballGroup)
        {
            foreach (var e in _preStrokeInputGroup)
            {
                var preStrokeInput = e.preStrokeInput;
                // The isApproved test repeats the group's Approved filter. Because of the tick
                // equality, a pre-input stamped for tick 120 is copied only when the ball clock
                // reads exactly 120.
                if (e.isApproved && preStrokeInput.SimulationTick == ball.clock.Tick)
                {
                    Logger.Log($"Add stroke input for player {preStrokeInput.OwnerId} at sim tick {preStrokeInput.SimulationTick}");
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

            foreach (var e in _preThrowInputGroup)
            {
                var preThrowInput = e.preThrowInput;
                if (e.isApproved && preThrowInput.SimulationTick == ball.clock.Tick)
                {
                    Logger.Log($"Add throw input for player {preThrowInput.OwnerId} at sim tick {preThrowInput.SimulationTick}");
                    _inputContext.CreateEntity().AddThrowInput(
                        preThrowInput.SimulationTick,
                        preThrowInput.OwnerId);
                }
            }

            foreach (var e in _preReceiveBallInputGroup)
            {
                var preReceiveBallInput = e.preReceiveBallInput;
                // No tick comparison is made here. An approved receive pre-input is therefore
                // copied on every execute, once for each matching ball, for as long as it stays in
                // the group.
                if (e.isApproved)
                {
                    Logger.Log($"Add receive ball input for player {preReceiveBallInput.OwnerId} at sim tick {preReceiveBallInput.SimulationTick}");
                    _inputContext.CreateEntity().AddReceiveBallInput(
                        preReceiveBallInput.SimulationTick,
                        preReceiveBallInput.OwnerId);
                }
            }
        }
    }
}
