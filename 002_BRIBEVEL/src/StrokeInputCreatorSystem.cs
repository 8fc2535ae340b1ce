/*
 * Releases saved stroke inputs once a ball in flight reaches its stroke contact time. For each
 * ball with a stroke contact, the ball's elapsed time is compared with the contact time. Saved
 * strokes without a FixedTimer then become StrokeInput entities for the player's next tick. When
 * the timing check fails before contact, they instead become LateStrokeInput entities and are
 * destroyed.
 */
using Entitas;
using UnityEngine;

public class StrokeInputCreatorSystem : IExecuteSystem
{
    private readonly GameplayConfig _config;
    private readonly GameContext _gameContext;
    private readonly InputContext _inputContext;

    private readonly IGroup<GameEntity> _ballGroup;
    private readonly IGroup<GameEntity> _savedStrokeInputGroup;

    public StrokeInputCreatorSystem(GameplayConfig config, GameContext gameContext, InputContext inputContext)
    {
        _config = config;
        _gameContext = gameContext;
        _inputContext = inputContext;

        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.FlightState, GameMatcher.BallScore, GameMatcher.StrokeContact));
        _savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.SavedStrokeInput).NoneOf(GameMatcher.FixedTimer));
    }

    public void Execute()
    {
        foreach(var ball in _ballGroup)
        {
            // Example: 30 ticks at an unscaled step of 0.02 gives a contact time of 0.6. A
            // ParametricTime of 1.3 with Power 2 and Factor 1 gives 0.65, which has passed
            // contact. With a tolerance of 0.1 it is not temporallyWrong, since 0.65 is below 0.7.
            float strokeContactTime = ball.strokeContact.TicksFromInitialPosition * _gameContext.timeScale.unscaledFixedDeltaTime;
            float ballParametricTime = ball.ball.ParametricTime / ball.flightState.Constants.Power / _gameContext.timeScale.Factor;
            bool temporallyWrong = ballParametricTime > strokeContactTime + _config.Parameters.StrokeTimeTolerance;
            if(ballParametricTime > strokeContactTime)
            {
                foreach(var pendingStroke in _savedStrokeInputGroup.GetEntities())
                {
                    // A player who already has a stroke input is skipped, so each player gets at
                    // most one from here.
                    if(_inputContext.GetEntitiesWithStrokeInput(pendingStroke.savedStrokeInput.PlayerId).Count == 0)
                    {
                        // do not exe stroke input if the next stroke trajectory is temporaly wrong
                        var player = _gameContext.GetEntitiesWithPlayer(pendingStroke.savedStrokeInput.PlayerId).SingleEntity();
                        // A stroke past the tolerance is still released if the player carries
                        // StrokeInputTimeout.
                        if(!temporallyWrong || player.isStrokeInputTimeout)
                        {
                            _inputContext.CreateEntity().AddStrokeInput(player.clock.Tick + 1, pendingStroke.savedStrokeInput.PlayerId, 
                            pendingStroke.savedStrokeInput.InitialVelocity, 
                            pendingStroke.savedStrokeInput.TargetPosition,
                            pendingStroke.savedStrokeInput.SwipeNormalizedSpeed,
                            pendingStroke.savedStrokeInput.SwipeDirection,
                            pendingStroke.savedStrokeInput.SwipeLength);
                            // The saved stroke is only flagged for later destruction and stays in
                            // the group. The existing-input check above keeps it from being sent
                            // again while its StrokeInput remains.
                            pendingStroke.isLateDestroy = true;
                        }
                    }
                }
            }
            else if(temporallyWrong)
            {
                // This runs when the ball has not passed contact yet exceeds contact plus
                // StrokeTimeTolerance. Each saved stroke is reported late and destroyed at once.
                foreach(var pendingStroke in _savedStrokeInputGroup.GetEntities())
                {
                    _inputContext.CreateEntity().AddLateStrokeInput(pendingStroke.savedStrokeInput.PlayerId);
                    pendingStroke.Destroy();
                }
            }
        }
    }
}
