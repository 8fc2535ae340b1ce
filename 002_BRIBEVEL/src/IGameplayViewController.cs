/*
 * Main gameplay controller that joins the message, score and short-lived message contracts. It
 * adds serve speed, a forfeit button, emoji and speech by public id, the UI camera and the stamina
 * view.
 */
using UI;
using UnityEngine;

public interface IGameplayViewController : IGameplayMessageInterface, IGameplayScoresInterface, IGameplayShortLivedMessageFactory
{
    UI.View View();
    void SetServeSpeed(float speed, bool myServe);
    void SetupForfeitButton(System.Action forfeitCallback);
    void ShowEmoji(int publicId, string emojiId);
    void ShowSpeech(int publicId, string emojiId);
    Camera UICamera();
    IStaminaView GetStaminaView();
}
