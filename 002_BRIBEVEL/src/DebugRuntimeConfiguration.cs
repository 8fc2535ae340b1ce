/*
 * Holds a runtime configuration whose values can all be changed while running: each property is a
 * plain getter and setter over its own backing field, with no validation or change notification.
 * Until set, the enum properties hold their zero value, and the flags and throttling numbers hold
 * false and 0.
 */
using static TennisRemoteConfig;
using UnityEngine;

public class DebugRuntimeConfiguration : IRuntimeConfiguration
{
    private Configuration.InputType _input;
    private Configuration.ErrorType _error;
    private Configuration.GaussianErrorType _gaussianError;
    private Configuration.TrajectoryVisualType _trajectoryVisualType;
    private bool _multiplyBallPowerWithScore;
    private bool _rawPlayerDeck;
    private bool _handicappedReach;
    private bool _errorDebugger;
    private bool _throttlingEnabled;
    /// <summary>
    /// Throttling mean and variance accept any float, negative included; RuntimeConfigurator passes
    /// them on unchanged.
    /// </summary>
    private float _throttlingMean;
    private float _throttlingVariance;

    public Configuration.InputType Input{ get { return _input; } set{ _input = value; } }
    public Configuration.ErrorType Error{ get { return _error; } set{ _error = value; } }
    public Configuration.GaussianErrorType GaussianError{ get { return _gaussianError; } set{ _gaussianError = value; } }
    public Configuration.TrajectoryVisualType TrajectoryVisual{ get { return _trajectoryVisualType; } set{ _trajectoryVisualType = value; } }
    public bool MultiplyBallPowerWithScore{ get { return _multiplyBallPowerWithScore; } set{ _multiplyBallPowerWithScore = value; } }
    public bool RawPlayerDeck{ get { return _rawPlayerDeck; } set{ _rawPlayerDeck = value; } }
    public bool HandicappedReach{ get { return _handicappedReach; } set{ _handicappedReach = value; } }
    /// <summary>
    /// RuntimeConfigurator passes this flag as the first argument of AddRandomPolarInputType when
    /// the error type is PolarDisplacement.
    /// </summary>
    public bool ShowErrorDebugger{ get { return _errorDebugger; } set{ _errorDebugger = value; } }
    public bool ThrottlingEnabled{ get { return _throttlingEnabled; } set{ _throttlingEnabled = value; } }
    public float ThrottlingMean{ get { return _throttlingMean; } set{ _throttlingMean = value; } }
    public float ThrottlingVariance{ get { return _throttlingVariance; } set{ _throttlingVariance = value; } }
}
