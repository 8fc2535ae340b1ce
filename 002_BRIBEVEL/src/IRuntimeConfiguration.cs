/// <summary>
/// Read-only runtime settings. They select the input, error, Gaussian error and trajectory visual
/// types from Configuration, and hold flags for score-scaled ball power, raw player deck,
/// handicapped reach and the error debugger. Throttling has an enabled flag, a mean and a variance.
/// </summary>
public interface IRuntimeConfiguration
{
    Configuration.InputType          Input                { get; }
    Configuration.ErrorType          Error                { get; }
    Configuration.GaussianErrorType  GaussianError        { get; }
    Configuration.TrajectoryVisualType TrajectoryVisual   { get; }
    bool MultiplyBallPowerWithScore                       { get; }
    bool RawPlayerDeck                                    { get; }
    bool HandicappedReach                                 { get; }
    bool ShowErrorDebugger                                { get; }
    bool ThrottlingEnabled                                { get; }
    float ThrottlingMean                                  { get; }
    float ThrottlingVariance                              { get; }
}
