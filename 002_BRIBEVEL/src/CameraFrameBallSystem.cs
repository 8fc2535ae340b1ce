/*
 * Switches the gameplay camera between tracking the ball and a timed relaxing motion. For each
 * ball with a visual and warped time and each camera, it first checks whether the ball is inside
 * the court limit now but outside one fixed step later. A stroke collision starts tracking the
 * ball's transform and clears the relaxing state. Otherwise, that leaving-the-court case or any
 * intermission starts relaxing once, with a 0.5 timer and a frame count. While both timer
 * components exist, the camera receives normalized progress, and when the entity is Expired the
 * timer components and the Expired flag are removed. RelaxingTracking stays true until a later
 * stroke collision clears it.
 */
using System;
using Cinemachine;
using DG.Tweening;
using Entitas;
using UnityEngine;

public class CameraFrameBallSystem : IExecuteSystem
{
    private GameContext _gameContext;
    private IGroup<GameEntity> _ballGroup;
    private IGroup<GameEntity> _cameraGroup;
    private IGroup<GameStateEntity> _courtPropertiesGroup;
    private IGroup<GameStateEntity> _intermissionGroup;
    private IGroup<GameStateEntity> _startRallyGroup;

    public CameraFrameBallSystem(GameContext gameContext, GameStateContext gameStateContext)
    {
        _gameContext = gameContext;
        _ballGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Ball, GameMatcher.BallVisual, GameMatcher.WarpedParametricTime));
        _cameraGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.GameplayCamera));
        _courtPropertiesGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.CourtProperties));
        _intermissionGroup = gameStateContext.GetGroup(GameStateMatcher.AnyOf(GameStateMatcher.Intermission));
        // Matches entities with StartRally that also have RetryServe.
        _startRallyGroup = gameStateContext.GetGroup((GameStateMatcher.AllOf(GameStateMatcher.StartRally).AnyOf(GameStateMatcher.RetryServe)));
    }

    public void Execute()
    {
        foreach (var ballEntity in _ballGroup)
        {
            foreach (var cameraEntity in _cameraGroup.GetEntities())
            {
                var outOfBounds = false;
                foreach (var courtPropertiesEntity in _courtPropertiesGroup)
                {
                    if (ballEntity.hasFlightState)
                    {
                        var parametricTime = ballEntity.warpedParametricTime.ParametricTime;
                        // Despite its name, this is true when the current position is inside the
                        // court limit.
                        var outOfBoundsBefore =
                            courtPropertiesEntity.courtProperties.CourtLimit.Contains(ballEntity.flightState
                                .Trajectory().PositionAtTime(parametricTime));
                        var outOfBoundsAfter =
                            !courtPropertiesEntity.courtProperties.CourtLimit.Contains(ballEntity.flightState
                                .Trajectory().PositionAtTime(parametricTime + _gameContext.timeScale.unscaledFixedDeltaTime)); 
                        // Inside now and outside one fixed step later means the ball leaves the
                        // court during this step.
                        if (outOfBoundsBefore && outOfBoundsAfter)
                        {
                            outOfBounds = true;
                        }
                    }
                }
                if (ballEntity.hasStrokeCollision)
                {
                    cameraEntity.gameplayCamera.Interface.StartTracking(ballEntity.ballVisual.Visual.transform);
                    cameraEntity.gameplayCamera.RelaxingTracking = false;
                }
                else if (outOfBounds || _intermissionGroup.count > 0 )
                {
                    // Guarded so relaxing and its timer start only once instead of being restarted
                    // every frame the condition holds.
                    if(!cameraEntity.gameplayCamera.RelaxingTracking)
                    {
                        cameraEntity.gameplayCamera.RelaxingTracking = true;
                        cameraEntity.gameplayCamera.Interface.StartRelaxing();
                        var tolerance = 0.5f;
                        // Frame count for the relaxing period: 0.5 / 0.02 rounds to 25 frames.
                        var framesDuration = Mathf.RoundToInt(tolerance / _gameContext.timeScale.unscaledFixedDeltaTime);
                        cameraEntity.ReplaceTimer(tolerance);
                        cameraEntity.ReplaceTimerDuration(framesDuration, tolerance);
                    }
                }
                if (cameraEntity.hasTimer && cameraEntity.hasTimerDuration)
                {
                    // Progress from 0 to 1: with both values at 0.5 it is 0, and with the timer at
                    // 0.25 it is 0.5.
                    cameraEntity.gameplayCamera.Interface.SetRelaxingNormalizedTime((cameraEntity.timerDuration.Time - cameraEntity.timer.Time) / cameraEntity.timerDuration.Time);
                }
                // Removes the timer components so a later relaxing phase can add fresh ones, and
                // clears Expired so this runs once.
                if (cameraEntity.isExpired)
                {
                    if (cameraEntity.hasTimerDuration)
                    {
                        cameraEntity.RemoveTimerDuration();
                    }

                    if (cameraEntity.hasTimer)
                    {
                        cameraEntity.RemoveTimer();
                    }

                    cameraEntity.isExpired = false;
                }
            }
        }
    }

}
