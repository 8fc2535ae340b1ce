/*
 * Applies runtime settings to a player GameEntity. It adds input, error and Gaussian error
 * components and answers the same flags and throttling values as IRuntimeConfiguration through
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IRuntimeConfigurator
{
    /// <summary>
    /// Returns the InputBasicView and receives a GameObject list meant for later destruction.
    /// </summary>
    InputBasicView AddInputToPlayer(GameEntity entity, Contexts contexts, Camera camera, GameplayConfig config, List<GameObject> destructionPool);
    void AddErrorComponentToPlayer(GameEntity entity);
    void AddGaussianErrorTypeToPlayer(GameEntity entity);
    bool MultiplyBallPowerWithScore();
    bool RawPlayerDeck();
    bool HandicappedReach();
    bool ShowTrajectoryDuringSwipe();
    bool IsThrottlingEnabled();
    float ThrottlingVariance();
    float ThrottlingMean();
}
