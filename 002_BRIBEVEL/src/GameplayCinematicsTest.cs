/*
 * Test scene for matchmaking cinematics. Awake hands two characters, their screen positions and
 * their cinematic controllers to a GameplayMatchmakingCinematicController built on a UI image.
 * Each frame it pushes the inspector screen positions so they can be tuned live.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayCinematicsTest : MonoBehaviour
{
    [SerializeField] CharacterMatchmakingCinematicController controllerA;
    [SerializeField] CharacterMatchmakingCinematicController controllerB;

    [SerializeField] CharacterVisual characterA;
    [SerializeField] CharacterVisual characterB;
    [SerializeField] Vector2 screenPositionA;
    [SerializeField] Vector2 screenPositionB;
    
    [SerializeField] Image image;

    void Awake() {
        // The controller is kept only in this local variable.
        var cinematicController = new GameplayMatchmakingCinematicController(image);
        cinematicController.SetupCharacterA(characterA, screenPositionA, controllerA);
        cinematicController.SetupCharacterB(characterB, screenPositionB, controllerB);
    }

    void Update() {
        controllerA.SetScreenPosition(screenPositionA);
        controllerB.SetScreenPosition(screenPositionB);

        // GetKey is true every frame the key is held, so A plays forward and B plays reversed
        // again on each of those frames.
        if (Input.GetKey(KeyCode.Space)) {
            controllerA.Play();
            controllerB.PlayReversed();
        }
    }
}
