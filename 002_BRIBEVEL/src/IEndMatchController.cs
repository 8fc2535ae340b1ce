/*
 * End-of-match screen: shows emoji and speech per player, fills in results with an optional
 * rematch button, and exposes its view controller.
 */
using System.Collections.Generic;

public interface IEndMatchController {
    void ShowEmoji(int publicId, string emojiId);
    void ShowSpeech(int publicId, string speechId);
    void SetupResults(IDictionary<string, EndMatchPlayerResult> playerResults, bool displayRematchButton);
    void ShowTapToContinue();
    UI.ViewController GetViewController();
}
