/*
 * Turns an expired strokable flight timeout that has stroke contact into a fresh, non-strokable
 * flight timeout for the same ball, running for the rest of the ball's flight.
 * GetFlightTimeoutDuration supplies its length. The new entity copies the old one's flight state,
 * owner, stroke contact and LandInbounds and ValidTrajectory flags, and is destroyed when it
 * expires. ThrowFlightTimeoutCreateSystem is the shown source of strokable timeouts.
 */
using Entitas;
using UnityEngine;

public class StrokeTimeoutSystem : IExecuteSystem
{
    GameContext _gameContext;
    TimeoutContext _timeoutContext;
    readonly IGroup<TimeoutEntity> _expiredStrokeFlightGroup;
    readonly IGroup<GameEntity> _ballGroup;

    public StrokeTimeoutSystem(GameContext gameContext, TimeoutContext timeoutContext)
    {
        _gameContext = gameContext;
        _timeoutContext = timeoutContext;
        _expiredStrokeFlightGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.FlightTimeout, TimeoutMatcher.Strokable, TimeoutMatcher.Expired, TimeoutMatcher.StrokeContact));
    }

    public void Execute()
    {
        foreach(TimeoutEntity strokeFlightTimeoutEntity in _expiredStrokeFlightGroup) {
            int flightTimeoutDuration = GetFlightTimeoutDuration(strokeFlightTimeoutEntity);

            TimeoutEntity newStrokeFlightTimeoutEntity = _timeoutContext.CreateEntity();
            newStrokeFlightTimeoutEntity.AddFlightTimeout(strokeFlightTimeoutEntity.flightTimeout.BallId, flightTimeoutDuration);
            newStrokeFlightTimeoutEntity.AddFixedTimer(flightTimeoutDuration);
            newStrokeFlightTimeoutEntity.isDestroyWhenExpired = true;
            // Leaving it non-strokable keeps this group from picking the new entity up again when
            // it expires.
            newStrokeFlightTimeoutEntity.isStrokable = false;

            FlightStateComponent flightStateComponent = strokeFlightTimeoutEntity.flightState;
            newStrokeFlightTimeoutEntity.AddFlightState(
                flightStateComponent.InitialPosition,
                flightStateComponent.InitialVelocity,
                flightStateComponent.Restitution,
                flightStateComponent.Constants,
                flightStateComponent.RadiusInFlight,
                flightStateComponent.NetHeight,
                flightStateComponent.Trajectory(),
                flightStateComponent.IsLet,
                flightStateComponent.CrossNet);
            newStrokeFlightTimeoutEntity.AddOwner(strokeFlightTimeoutEntity.owner.Id);
            newStrokeFlightTimeoutEntity.AddStrokeContact(
                strokeFlightTimeoutEntity.strokeContact.TicksFromInitialPosition,
                strokeFlightTimeoutEntity.strokeContact.StrokeTick,
                strokeFlightTimeoutEntity.strokeContact.StrokePoint,
                strokeFlightTimeoutEntity.strokeContact.ScoreVariables);
            newStrokeFlightTimeoutEntity.isLandInbounds = strokeFlightTimeoutEntity.isLandInbounds;
            newStrokeFlightTimeoutEntity.isValidTrajectory = strokeFlightTimeoutEntity.isValidTrajectory;
        }
    }

    public int GetFlightTimeoutDuration(TimeoutEntity timeoutEntity)
    {
        // Time already flown since the ball's initial position, in seconds.
        float initialPositionReturnTime = timeoutEntity.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.unscaledFixedDeltaTime;
        // Total flight seconds minus elapsed, expressed in ticks. For example, 4 s of out-of-game
        // time with power 1 and factor 1, and 50 ticks elapsed at 0.02 s (1 s), gives (4 − 1) /
        // 0.02 = 150 ticks.
        return (int)((timeoutEntity.flightState.Trajectory().TimeTillBallOutOfGame() / timeoutEntity.flightState.Constants.Power / _gameContext.timeScale.Factor - initialPositionReturnTime) / _gameContext.timeScale.unscaledFixedDeltaTime);
    }
}
