/*
 * For each stroke collision present this tick, schedules a ball machine request timer for every
 * ball in flight, set to fire shortly after the ball's first bounce. Once the timer expires,
 * BallMachineSystem relaunches that ball, and other systems react to the same expiry. With several
 * collisions in one tick, each ball gets one timer per collision.
 */
using Entitas;
using UnityEngine;

public class BallMachineRequestCreateSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private TimeoutContext _timeoutContext;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _collisionGroup;
    private IGroup<InputEntity> _strokeGroup;

    public BallMachineRequestCreateSystem(GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState));
        _collisionGroup = gameContext.GetGroup(GameMatcher.StrokeCollision);
    }

    public void Execute()
    {
        foreach (var collisionEntity in _collisionGroup)
        {
            foreach (var ballEntity in _ballGroup)
            {
                // Converts the time to the first bounce into fixed ticks, because ParametricTime
                // advances by Power × scaledFixedDeltaTime per tick; e.g. a bounce at 1.2 with
                // step 0.02 and Power 1 gives 60 ticks, and the cast truncates.
                var nextBounceTimeTicks = (int)(ballEntity.flightState.Trajectory().TimeTillNthBounce(1) / (_gameContext.timeScale.scaledFixedDeltaTime * ballEntity.flightState.Constants.Power));
                int addedTicks = 3; // Added 3 ticks to account for BallMachine tossing time.
                var timeoutEntity = _timeoutContext.CreateEntity();
                timeoutEntity.AddBallMachineRequest(ballEntity.ball.Id);
                // Example: 60 ticks to the bounce plus the 3 added gives a timer of 63.
                timeoutEntity.AddFixedTimer(nextBounceTimeTicks + addedTicks);
                timeoutEntity.isDestroyWhenExpired = true;
            }
        }
    }
}
