/*
 * Computes, per ball, the time at which its trajectory is sampled for visuals and stores it in
 * WarpedParametricTime. The ball physics, shade and camera systems read that value. Normally it
 * copies the raw Ball.ParametricTime. A warp is applied when a receiver has stroke contact, or
 * when the ball has stroke contact and either no saved stroke input exists or nothing is stroking.
 * The warp is computed by BallVisualParameters from the raw time, a time derived from ticks since
 * the initial position, a stroke tolerance and, for local in-game balls, a latency. All of these
 * are scaled into parametric units by the flight power and the time-scale factor.
 */
using Entitas;
using UnityEngine;

public class BallWarpParametricTimeSystem : IExecuteSystem
{
    private readonly GameplayConfig _config;
    private readonly GameContext _gameContext;
    private readonly IGroup<GameEntity> _savedStrokeInputGroup;
    private readonly IGroup<GameEntity> _strokingGroup;
    private readonly IGroup<GameEntity> _receiverGroup;
    private readonly IGroup<GameEntity> _ballGroup;

    public BallWarpParametricTimeSystem(GameContext gameContext, GameplayConfig config)
    {
        _config = config;
        _gameContext = gameContext;
        _savedStrokeInputGroup = gameContext.GetGroup(GameMatcher.SavedStrokeInput);
        _strokingGroup = gameContext.GetGroup(GameMatcher.Stroking);
        _receiverGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Receiver, GameMatcher.StrokeContact));
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.WarpedParametricTime, GameMatcher.FlightState, GameMatcher.Owner));
    }

    public void Execute()
    {
        foreach (var ballEntity in _ballGroup)
        {
            if (ShouldTimeWarp(ballEntity))
            {
                ballEntity.warpedParametricTime.ParametricTime = GetWarpedParametricTime(ballEntity);
            }
            else
            {
                ballEntity.warpedParametricTime.ParametricTime = ballEntity.ball.ParametricTime;
            }
        }
    }

    private bool ShouldTimeWarp(GameEntity ballEntity)
    {
        // Reads as receivers present OR (ball has stroke contact AND (no saved input OR nothing
        // stroking)).
        return _receiverGroup.count > 0 || ballEntity.hasStrokeContact && (_savedStrokeInputGroup.count == 0 ||  _strokingGroup.count == 0);
    }
    
    private float GetWarpedParametricTime(GameEntity ballEntity)
    {
        var resultParametricTime = ballEntity.ball.ParametricTime;
        // With several receivers each overwrites the result, so the last one iterated decides.
        foreach (var strokeContactEntity in _receiverGroup)
        {
            resultParametricTime = GetParametricTime(ballEntity, strokeContactEntity);
        }

        // Without a receiver, the ball's own stroke contact supplies the tick count.
        if (_receiverGroup.count == 0 && ballEntity.hasStrokeContact)
        {
            resultParametricTime = GetParametricTime(ballEntity, ballEntity);
        }

        return resultParametricTime;
    }

    private float GetParametricTime(GameEntity ballEntity, GameEntity strokeContactEntity)
    {
        var parametricTime = ballEntity.ball.ParametricTime;
        // Tolerance and latency are converted to parametric units; for example power 2, factor 1
        // and tolerance 0.1 give 0.2.
        var strokeToleranceWithTimeScale = ballEntity.flightState.Constants.Power * _gameContext.timeScale.Factor *
                                           _config.Parameters.StrokeTimeTolerance;
        var latencyWithTimeScale = ballEntity.flightState.Constants.Power * _gameContext.timeScale.Factor *
                                   GetLatency(ballEntity);
        var adjustedParametricTime = GetTimeWarpSlowdownParametricTime(ballEntity, strokeContactEntity);
        // Latency is non-zero only for local in-game balls, which selects the latency-aware
        // translation.
        if (latencyWithTimeScale > 0)
        {
            parametricTime = _config.BallVisualParameters.TranslatedBallParametricVisualTimeWithLatency(parametricTime,
                adjustedParametricTime,
                strokeToleranceWithTimeScale, latencyWithTimeScale);
        }
        else
        {
            parametricTime =
                _config.BallVisualParameters.TranslatedBallParametricVisualTime(parametricTime, adjustedParametricTime,
                    strokeToleranceWithTimeScale);
        }
        
        return parametricTime;
    }

    private float GetLatency(GameEntity ballEntity)
    {
        var latency = 0f;
        if (ballEntity.isInGame && ballEntity.isLocal)
        {
            latency = _config.Parameters.LatencyTolerance;
        }

        return latency;
    }

    /// <summary>
    /// Tick count converted to parametric time: 10 ticks at power 1.5, factor 1 and a fixed step of
    /// 0.02 give 0.3.
    /// </summary>
    private float GetTimeWarpSlowdownParametricTime(GameEntity ballEntity, GameEntity strokeContactEntity)
    {
        return strokeContactEntity.strokeContact.TicksFromInitialPosition *
            ballEntity.flightState.Constants.Power * _gameContext.timeScale.Factor *
            _gameContext.timeScale.unscaledFixedDeltaTime;
    }
}
