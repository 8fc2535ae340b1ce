/*
 * Builds an emoji panel from parallel data lists. Each emoji and speech-bubble template is cloned
 * once per data entry. Picking any clone sends its id to the caller's callback and then fires the
 * animator's "Hide" trigger; "Show" is fired from the open button. While _openButton is inactive
 * in the hierarchy, Update also hides the panel when a new touch lands first on _background. The
 * mute button runs the stored mute callback and flips the icon between two sprites.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameplayEmojiPanelView : CanvasView
{
    [SerializeField] private EmojiButtonView _emojiPrefab;
    [SerializeField] private SpeechBubbleButtonView _speechBubblePrefab;
    [SerializeField] private Animator _animator;
    [SerializeField] private GameObject _panel;
    [SerializeField] private GameObject _openButton;
    [SerializeField] private Transform _emojiHolder;
    [SerializeField] private Transform _speechBubbleHolder;
    [SerializeField] private GameObject _background;
    [SerializeField] private Image _muteImage;
    [SerializeField] private Sprite _icnBlock;
    [SerializeField] private Sprite _icnAllow;

    private Action _changeMuteStatus;

    /// <summary>
    /// Pairing is by index: entry i of emojiData uses emojiSprites[i], and entry i of
    /// speechBubbleData uses speechBubbleMessages[i]. Each sprite and message list must be at least
    /// as long as its data list, or indexing throws. Each call adds new clones and keeps any made
    /// earlier.
    /// </summary>
    public void SetContent(List<EmojiData> emojiData, List<Sprite> emojiSprites, Action<string> emojiCallback, List<SpeechBubbleData> speechBubbleData, List<String> speechBubbleMessages, Action<string> speechBubbleCallback, Action muteCallback)
    {
        for (int i = 0; i < emojiData.Count; i++)
        {
            EmojiButtonView emojiButtonView = Instantiate(_emojiPrefab, _emojiHolder);
            string emojiId = emojiData[i].EmojiId;
            emojiButtonView.Setup(emojiId,emojiSprites[i],(id) =>
            {
                emojiCallback(id);
                DisablePanel();
            });
        }
        // The template is deactivated only after the loop, so clones made above copied it while it
        // was still active.
        _emojiPrefab.gameObject.SetActive(false);

        for (int i = 0; i < speechBubbleData.Count; i++)
        {
            SpeechBubbleButtonView speechBubbleButtonView = Instantiate(_speechBubblePrefab, _speechBubbleHolder);
            string messageId = speechBubbleData[i].MessageId;
            speechBubbleButtonView.Setup(messageId, speechBubbleMessages[i], (id) =>
            {
                speechBubbleCallback(id);
                DisablePanel();
            });
        }
        _speechBubblePrefab.gameObject.SetActive(false);

        // Stored for OnBlockButtonClick, which calls it with no null check, so SetContent must run
        // before the mute button is used.
        _changeMuteStatus = muteCallback;
    }
    
    public void OnOpenButtonClick()
    {
        EnablePanel();
    }

    public void OnBlockButtonClick()
    {
        // The icon is switched after the callback and only from the current sprite. Any sprite
        // other than _icnBlock becomes _icnBlock, so the icon tracks clicks rather than reading a
        // mute state back.
        _changeMuteStatus();
        if (_muteImage.sprite == _icnBlock)
        {
            _muteImage.sprite = _icnAllow;
        }
        else
        {
            _muteImage.sprite = _icnBlock;
        }
    }

    public void OnBackgroundClick()
    {
        DisablePanel();
        // Turns off the Button on this same GameObject; nothing in this class turns it on again.
        this.GetComponent<Button>().enabled = false;
    }

    private void DisablePanel()
    {
        _animator.SetTrigger("Hide");
    }

    private void EnablePanel()
    {
        _animator.SetTrigger("Show");
    }

    private void Update()
    {
        // Only touches in their Began phase count, so a finger held down fires DisablePanel once,
        // not every frame.
        foreach (Touch touch in Input.touches)
        {
            if (!_openButton.activeInHierarchy)
            {
                // Check if finger is over the background
                if (touch.phase == TouchPhase.Began && UIClick(touch.position))
                {
                    DisablePanel();
                }
            }
        }
    }

    private bool UIClick(Vector2 position)
    {
        // Without an EventSystem no raycast can be made, so the tap counts as not on the
        // background.
        if(EventSystem.current == null) { return false; }
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = position;
        List<RaycastResult> raysastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raysastResults);
        // True only if the background is the topmost hit, so taps on UI above it do not count.
        return raysastResults.Count > 0 && raysastResults[0].gameObject == _background;
    }
}
