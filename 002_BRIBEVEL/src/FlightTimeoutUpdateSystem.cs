/*
 * When an approved pre-receive input is present, shortens each pending flight timeout to the ticks
 * left until the ball's recorded stroke contact, plus a tolerance, and marks that timeout
 * strokable with a copy of the contact. The ball is looked up by the id stored on the timeout. A
 * ball without a stroke contact leaves its timeout unchanged.
 */
using Entitas;
using UnityEngine;

public class FlightTimeoutUpdateSystem : IExecuteSystem {
    private GameplayConfig _config;
    private GameContext _gameContext;

    private IGroup<InputEntity> _receiveBallInputGroup;
    private IGroup<TimeoutEntity> _timeoutGroup;

    public FlightTimeoutUpdateSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext, TimeoutContext timeoutContext) {
        _config = config;
        _gameContext = gameContext;
        _receiveBallInputGroup = inputContext.GetGroup(InputMatcher.AllOf(InputMatcher.PreReceiveBallInput, InputMatcher.Approved));
        _timeoutGroup = timeoutContext.GetGroup(TimeoutMatcher.AllOf(TimeoutMatcher.FixedTimer, TimeoutMatcher.FlightTimeout));
    }

    public void Execute() {
        foreach (InputEntity preReceiveBallInputEntity in _receiveBallInputGroup) {
            foreach (TimeoutEntity timeoutEntity in _timeoutGroup.GetEntities()) {
                GameEntity flightingBallEntity = _gameContext.GetEntitiesWithBall(timeoutEntity.flightTimeout.BallId).SingleEntity();
                if (flightingBallEntity.hasStrokeContact) {
                    // The fixed timer is taken as counting down from TicksDuration, so this is the
                    // ticks already flown; a duration of 100 with 40 left gives 60.
                    int elapsedTicks = timeoutEntity.flightTimeout.TicksDuration - timeoutEntity.fixedTimer.Ticks;
                    // The tolerances are converted to ticks by dividing by the unscaled fixed
                    // step, truncating. Contact at 70 ticks with 0.15 of tolerance at 0.02 per
                    // tick gives 70 + 7 = 77.
                    int strikerExpectedTicksToStrokePosition = flightingBallEntity.strokeContact.TicksFromInitialPosition + (int)((_config.Parameters.LatencyTolerance + _config.Parameters.StrokeTimeTolerance) / _gameContext.timeScale.unscaledFixedDeltaTime);
                    // Clamped at zero, so a contact that has already passed expires the timeout at
                    // once. In the example, 77 - 60 leaves 17.
                    int timeDeltaToStroke = Mathf.Max(0, strikerExpectedTicksToStrokePosition - elapsedTicks);
                    timeoutEntity.ReplaceFixedTimer(timeDeltaToStroke);
                    // The duration gets the same value, so any later elapsed calculation counts
                    // from this reset.
                    timeoutEntity.ReplaceFlightTimeout(timeoutEntity.flightTimeout.BallId, timeDeltaToStroke);
                    timeoutEntity.isStrokable = true;
                    // The timeout may already have a stroke contact, such as from an
                    // earlier approved receive, so it is replaced rather than added.
                    timeoutEntity.ReplaceStrokeContact(flightingBallEntity.strokeContact.TicksFromInitialPosition, flightingBallEntity.strokeContact.StrokeTick, flightingBallEntity.strokeContact.StrokePoint, flightingBallEntity.strokeContact.ScoreVariables);
                }
            }
        }
    }
}
