/*
 * Shows an emoji sprite and, when clicked, passes the stored emoji id to the callback given in
 * Setup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EmojiButtonView : MonoBehaviour
{
    [SerializeField]
    private Image _emojiImage;
    private string _emojiId;
    private Action<string> _callback;

    public void Setup(string emojiId, Sprite emojiImage, Action<string> callback)
    {
        _emojiId = emojiId;
        _emojiImage.sprite = emojiImage;
        _callback = callback;
    }

    public void OnClick()
    {
        // Setup must run first, since the callback is invoked without a null check.
        _callback(_emojiId);
    }
}
