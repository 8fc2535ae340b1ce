/*
 * Stands in for a runtime configurator when no runtime options apply: every flag query returns
 * false, both throttling numbers return 0, and the two error-setup methods leave the entity
 * untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class NullRuntimeConfigurator : IRuntimeConfigurator
{
    /// <summary>
    /// Ignores all its arguments and creates a fresh GameObject holding a NullInputBasicView on
    /// each call; that object is not added to destructionPool.
    /// </summary>
    public InputBasicView AddInputToPlayer(GameEntity entity, Contexts contexts, Camera camera, GameplayConfig config, List<GameObject> destructionPool)
    {
        GameObject obj = new GameObject("NullInputBasicView");
        return obj.AddComponent<NullInputBasicView>();
    }

    public void AddErrorComponentToPlayer(GameEntity entity)
    {
    }

    public void AddGaussianErrorTypeToPlayer(GameEntity entity)
    {
    }

    public bool MultiplyBallPowerWithScore()
    {
        return false;
    }

    public bool RawPlayerDeck()
    {
        return false;
    }

    public bool HandicappedReach()
    {
        return false;
    }

    public bool ShowTrajectoryDuringSwipe()
    {
        return false;
    }

    public bool IsThrottlingEnabled()
    {
        return false;
    }

    public float ThrottlingVariance()
    {
        return 0;
    }

    public float ThrottlingMean()
    {
        return 0;
    }
}
