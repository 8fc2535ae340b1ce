/*
 * Supplies fixed release settings: polar displacement error driven by swipe speed, ball power
 * multiplied by score, and every debug, handicap and throttling option off. Only the input type
 * and the trajectory display vary, and both follow the remote config's IsSwipeDirect flag.
 */
using static TennisRemoteConfig;

public class ReleaseRuntimeConfiguration : IRuntimeConfiguration
{
    private GameConfig _remoteConfig;

    public ReleaseRuntimeConfiguration(GameConfig remoteConfig)
    {
        _remoteConfig = remoteConfig;
    }

    /// <summary>
    /// IsSwipeDirect is read from the stored config on each access; true gives SwipeTime input with
    /// AfterSwipe trajectories, and false gives SwipeRegions with Always.
    /// </summary>
    public Configuration.InputType Input { get { return _remoteConfig.IsSwipeDirect ? Configuration.InputType.SwipeTime : Configuration.InputType.SwipeRegions; } }
    public Configuration.ErrorType Error { get { return Configuration.ErrorType.PolarDisplacement; } }
    public Configuration.GaussianErrorType GaussianError { get { return Configuration.GaussianErrorType.SwipeSpeed; } }
    public Configuration.TrajectoryVisualType TrajectoryVisual { get { return _remoteConfig.IsSwipeDirect ? Configuration.TrajectoryVisualType.AfterSwipe : Configuration.TrajectoryVisualType.Always; } }
    public bool MultiplyBallPowerWithScore { get { return true; } }
    public bool RawPlayerDeck { get { return false; } }
    public bool HandicappedReach { get { return false; } }
    public bool ShowErrorDebugger { get { return false; } }
    public bool ThrottlingEnabled { get { return false; } }
    public float ThrottlingMean { get { return 0; } }
    public float ThrottlingVariance { get { return 0; } }
}
