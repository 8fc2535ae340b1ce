/*
 * Small shared types: match tutorial steps, a deep-link init hook, half-court sides and ball trail
 * force levels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using BRIBEVEL;

public enum GameplayMatchTutorialSteps
{
    PLAY_MATCH = 0,
    DONE = 1,
}

public interface DeepLinkHandler {
    void DeepLinkInit();
}

public enum HalfCourtSide {
    Negative,
    Positive
}

public enum BallTrailForce {
    None,
    Weak,
    Medium,
    Strong,
    Special
}
