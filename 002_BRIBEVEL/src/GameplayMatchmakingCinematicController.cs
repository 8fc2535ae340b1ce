/*
 * Composites two characters' matchmaking shots in one UI Image: each controller renders into its
 * own screen-sized texture, bound to the material's _TexA or _TexB. Both setup methods must run
 * before Play, which fades the material's _Color alpha from 0 to 1 over 0.2 s while A plays its
 * normal path and B the flipped one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameplayMatchmakingCinematicController
{
    private CharacterMatchmakingCinematicController controllerA;
    private CharacterMatchmakingCinematicController controllerB;
    private Image image;

    public GameplayMatchmakingCinematicController(Image image)
    {
        this.image = image;
    }

    public void SetupCharacterA(CharacterVisual character, Vector2 screenPosition, CharacterMatchmakingCinematicController controller)
    {
        SetupCharacter(character, screenPosition, "_TexA", controller);
        controllerA = controller;
    }

    public void SetupCharacterB(CharacterVisual character, Vector2 screenPosition, CharacterMatchmakingCinematicController controller)
    {
        SetupCharacter(character, screenPosition, "_TexB", controller);
        controllerB = controller;
    }

    public void Play()
    {
        // The getter always returns transparent white, so the tween starts from alpha 0 whatever
        // the current colour is.
        DOTween.To(() => { return new Color(1, 1, 1, 0); }, x => { image.material.SetColor("_Color", x); }, new Color(1, 1, 1, 1), 0.2f);
        controllerA.Play();
        controllerB.PlayReversed();
    }

    private void SetupCharacter(CharacterVisual character, Vector2 screenPosition, string attributeName, CharacterMatchmakingCinematicController controller)
    {
        RenderTexture texture = new RenderTexture(Screen.width, Screen.height, 24);
        image.material.SetTexture(attributeName, texture);
        controller.SetCharacter(character);
        controller.SetRenderTexture(texture);
        controller.SetScreenPosition(screenPosition);
    }
}
