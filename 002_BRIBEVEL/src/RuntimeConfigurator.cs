/*
 * Turns an IRuntimeConfiguration into per-player setup and feature queries. Input views come from
 * the GameplayInputFactory method chosen by the input type, error components are added to the
 * entity, and the remaining methods pass configuration values through. The configuration is read
 * on each call, so changes made to a mutable configuration take effect on the next call.
 */
using System.Collections.Generic;

using UnityEngine;

public class RuntimeConfigurator : IRuntimeConfigurator
{
    private GameplayInputFactory _inputFactory;
    private IRuntimeConfiguration _configuration;

    public RuntimeConfigurator(GameplayInputFactory inputFactory, IRuntimeConfiguration configuration)
    {
        _inputFactory = inputFactory;
        _configuration = configuration;
    }

    public InputBasicView AddInputToPlayer(GameEntity entity, Contexts contexts, Camera camera, GameplayConfig config, List<GameObject> destructionPool)
    {
        InputBasicView inputView = null;

        // Only SwipeRegions and SwipeTime are handled, and any other input type returns null. Only
        // the regions input receives the GameplayConfig.
        if (_configuration.Input == Configuration.InputType.SwipeRegions)
        {
            inputView =_inputFactory.AddSwipeRegionsInputToPlayer(entity, contexts, camera, config, destructionPool);
        }
        else if (_configuration.Input == Configuration.InputType.SwipeTime)
        {
            inputView = _inputFactory.AddSwipeTimeInputToPlayer(entity, contexts, camera, destructionPool);
        }

        return inputView;
    }

    public void AddErrorComponentToPlayer(GameEntity entity)
    {
        if (_configuration.Error == Configuration.ErrorType.PolarDisplacement)
        {
            // Any error type other than PolarDisplacement leaves the entity without this
            // component; the four numeric arguments start at 0.
            entity.AddRandomPolarInputType(_configuration.ShowErrorDebugger, 0,0,0,0);
        }
    }

    public void AddGaussianErrorTypeToPlayer(GameEntity entity)
    {
        // This is true only when both checks hold; with ReleaseRuntimeConfiguration,
        // PolarDisplacement and SwipeSpeed make it always true.
        entity.isRandomPolarSwipeSpeed = _configuration.Error == Configuration.ErrorType.PolarDisplacement &&
                                         _configuration.GaussianError == Configuration.GaussianErrorType.SwipeSpeed;

    }

    public bool MultiplyBallPowerWithScore()
    {
        return _configuration.MultiplyBallPowerWithScore;
    }

    public bool RawPlayerDeck()
    {
        return _configuration.RawPlayerDeck;
    }

    public bool HandicappedReach()
    {
        return _configuration.HandicappedReach;
    }

    /// <summary>
    /// This is true only for Always, so under the release settings it is false whenever
    /// IsSwipeDirect is set.
    /// </summary>
    public bool ShowTrajectoryDuringSwipe()
    {
        return _configuration.TrajectoryVisual == Configuration.TrajectoryVisualType.Always;
    }

    public bool IsThrottlingEnabled()
    {
        return _configuration.ThrottlingEnabled;
    }

    public float ThrottlingVariance()
    {
        return _configuration.ThrottlingVariance;
    }

    public float ThrottlingMean()
    {
        return _configuration.ThrottlingMean;
    }
}
