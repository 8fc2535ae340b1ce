/*
 * Tutorial progress client that reports whether onboarding or a tutorial is finished and which
 * step it is on. It records finished steps or name changes through success callbacks, and
 * tutorials are addressed by string id or by a Tutorials value.
 */
using System;
using SimpleJson;

public interface IGameplayTutorialClient
{
    void MarkTutorialDone(Action success);
    void MarkChangedName(Action success);
    bool FinishedOnboarding();
    bool FinishedTutorial(string id);
    bool FinishedTutorial(Tutorials id);

    int GetTutorialStep(string id);
    int GetTutorialStep(Tutorials id);

    void FinishTutorialStep(string id, int step, Action success);
    /// <summary>
    /// The two reward overloads differ only in the success callback type; failure defaults to null
    /// and useGems to false.
    /// </summary>
    void FinishTutorialStepWithReward(string id, int step, Action<TutorialPrize> success,
                                      Action<string, JsonObject> failure = null,
                                      bool useGems = false);

    void FinishTutorialStepWithReward(string id, int step, Action<JsonObject> success,
                                      Action<string, JsonObject> failure = null,
                                      bool useGems = false);
}
