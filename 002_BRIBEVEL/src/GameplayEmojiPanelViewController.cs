/*
 * Builds the content for the emoji panel view. Emoji sprites come from the factory and
 * speech-bubble texts from LocalizationManager, both in the order the collection returns its data.
 * Both lists go to the view together with the data lists and the caller's callbacks, and the view
 * pairs them by index. Present and Dismiss do nothing.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class GameplayEmojiPanelViewController : ViewControllerImplementation<GameplayEmojiPanelView>
{
    private EmojiAssetsCollection _emojiAssetsCollection;
    private EmojiAssetsFactory _emojiAssetsFactory;

    public GameplayEmojiPanelViewController(EmojiAssetsCollection emojiAssetsCollection, EmojiAssetsFactory emojiAssetsFactory, GameplayEmojiPanelView viewPrefab) : base(viewPrefab)
    {
        _emojiAssetsCollection = emojiAssetsCollection;
        _emojiAssetsFactory = emojiAssetsFactory;
    }

    public override void Present()
    {
    }

    public void Setup(Action<string> emojiCallback, Action<string> speechBubbleCallback, Action muteCallback)
    {
        List<Sprite> emojiSprites = new List<Sprite>();
        // Sprites are added in the same order as GetAllEmojiData, because the view pairs sprite i
        // with data entry i. The view gets the list from a second GetAllEmojiData call, so both
        // calls must return the same order.
        foreach (EmojiData emojiData in _emojiAssetsCollection.GetAllEmojiData())
        {
            emojiSprites.Add(_emojiAssetsFactory.GetEmojiSprite(emojiData.EmojiId));
        }

        List<string> speechBuiibleMessages = new List<string>();
        foreach (SpeechBubbleData speechBubbleData in _emojiAssetsCollection.GetAllSpeechBubbleData())
        {
            // Each bubble's text is the localized string for its MessageLocalizationKey, so index
            // i matches GetAllSpeechBubbleData()[i].
            speechBuiibleMessages.Add(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(speechBubbleData.MessageLocalizationKey));
        }
        
        _view.SetContent(_emojiAssetsCollection.GetAllEmojiData(), emojiSprites, emojiCallback, _emojiAssetsCollection.GetAllSpeechBubbleData(), speechBuiibleMessages, speechBubbleCallback, muteCallback);
    }
    
    public override void Dismiss()
    {
    }
}
