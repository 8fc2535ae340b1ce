/*
 * When a stroke-delay timeout has expired, creates a flight timeout for each in-game ball in
 * flight. The timeout lasts until the ball's predicted exit from play, plus a latency allowance.
 * The new timeout entity carries a copy of the ball's flight state, its owner and its LandInbounds
 * and ValidTrajectory flags, so the flight can be judged without reading the ball. It is destroyed
 * when it expires.
 */
using Entitas;
using UnityEngine;

public class StrokeFlightTimeoutCreateSystem : IExecuteSystem
{
    GameplayConfig _config;
    GameContext _gameContext;
    TimeoutContext _timeoutContext;
    readonly IGroup<TimeoutEntity> _expiredStrokeDelayGroup;
    readonly IGroup<GameEntity> _ballGroup;
    readonly IGroup<TimeoutEntity> _timeoutGroup;

    public StrokeFlightTimeoutCreateSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext)
    {
        _config = config;
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _expiredStrokeDelayGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.StrokeDelay, TimeoutMatcher.Expired));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.InGame));
        _timeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.FlightTimeout);
    }

    public void Execute()
    {
        foreach(TimeoutEntity timeoutEntity in _expiredStrokeDelayGroup ) {
            foreach (GameEntity ballEntity in _ballGroup) {
                FlightStateComponent flightStateComponent = ballEntity.flightState;
                // Only a valid trajectory gets the latency tolerance added; otherwise the timeout
                // ends exactly at the predicted exit.
                float latencyLeeway = ballEntity.isValidTrajectory ? _config.Parameters.LatencyTolerance : 0;
                // Predicted seconds are divided by the ball's power and the time-scale factor,
                // padded, then turned into whole ticks. For example, 3 s with power 1, factor 1
                // and 0.2 s leeway gives 3.2 s, which at a 0.02 s step is 160 ticks.
                int flightTimeoutDuration = (int)((flightStateComponent.Trajectory().TimeTillBallOutOfGame() / flightStateComponent.Constants.Power / _gameContext.timeScale.Factor + latencyLeeway) / _gameContext.timeScale.unscaledFixedDeltaTime);

                // One timeout is made per pair of expired delay and ball, and Strokable is left
                // unset on it.
                TimeoutEntity newTimeoutEntity = _timeoutContext.CreateEntity();
                newTimeoutEntity.AddFlightTimeout(ballEntity.ball.Id, flightTimeoutDuration);
                newTimeoutEntity.AddFixedTimer(flightTimeoutDuration);
                newTimeoutEntity.isDestroyWhenExpired = true;
                newTimeoutEntity.AddFlightState(
                    flightStateComponent.InitialPosition,
                    flightStateComponent.InitialVelocity,
                    flightStateComponent.Restitution,
                    flightStateComponent.Constants,
                    flightStateComponent.RadiusInFlight,
                    flightStateComponent.NetHeight,
                    flightStateComponent.Trajectory(),
                    flightStateComponent.IsLet,
                    flightStateComponent.CrossNet);
                newTimeoutEntity.AddOwner(ballEntity.owner.Id);
                newTimeoutEntity.isLandInbounds = ballEntity.isLandInbounds;
                // This is set from the ball's isValidTrajectory flag.
                newTimeoutEntity.isValidTrajectory = ballEntity.isValidTrajectory;
            }
        }
    }
}
