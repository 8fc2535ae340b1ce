using UnityEngine;

/// <summary>
/// Groups the gameplay parameter assets; the three swipe assets are taken from the collection, so
/// they change only when it does.
/// </summary>
public class GameplayConfig
{
    public BallVisualParameters BallVisualParameters { get; private set; }
    public GameplayParameters Parameters { get; private set; }
    public IIntermissionParameters IntermissionParameters { get; private set; }
    public SwipeDirectHelpingGameplayParameters SwipeDirectHelpingParameters { get; private set; }
    public SwipeRegionsGameplayParameters SwipeRegionsParameters { get; private set; }
    public SwipeTimeGameplayParameters SwipeTimeParameters { get; private set; }
    public StaminaParameters StaminaParameters { get; private set; }
    public CameraParameters CameraParameters { get; private set; }
    /// <summary>
    /// Whether perfect timed strokes are scheduled; off unless the match's setup turns it on.
    /// </summary>
    public bool HasTimedStrokes { get; set; }
    /// <summary>
    /// Whether the match is one against a bot (MatchData.IsBotMatch), set by the server's match
    /// setup: a replay's recorded bot plays from its inputs, with no bot entity on the server.
    /// </summary>
    public bool IsBotMatch { get; set; }

    public GameplayConfig(
        BallVisualParameters ballVisualParameters,
        GameplayParameters gameplayParameters,
        StaminaParameters staminaParameters,
        SwipeParametersCollection swipeParameters,
        IIntermissionParameters intermissionParameters,
        CameraParameters cameraParameters)
    {
        BallVisualParameters = ballVisualParameters;
        Parameters = gameplayParameters;
        IntermissionParameters = intermissionParameters;
        // The swipe collection must not be null here or construction throws.
        SwipeDirectHelpingParameters = swipeParameters.SwipeDirectHelpingGameplayParameters;
        SwipeRegionsParameters = swipeParameters.SwipeRegionsGameplayParameters;
        SwipeTimeParameters = swipeParameters.SwipeTimeGameplayParameters;
        StaminaParameters = staminaParameters;
        CameraParameters = cameraParameters;
    }
}
