/*
 * Shows emoji, forfeit and speech bubbles, hiding the other bubble so that only one is visible.
 * Each show path installs a per-frame callback that re-reads the anchor and scale from the
 * position calculator. It also applies them once immediately, then shows the content. Muting
 * suppresses emoji and speech but not the forfeit bubble. SetPositionCalculator must be called
 * before any show or SetReferenceResolution, because those use the calculator without a null
 * check.
 */
using BRIBEVEL.Modules;
using UnityEngine;

public class ExpressionHandler
{
    private EmojiAssetsCollection _emojiAssetsCollection;
    private EmojiAssetsFactory _emojiAssetsFactory;
    private EmojiBubble _emojiBubble;
    private SpeechBubble _speechBubble;
    /// <summary>
    /// Not set by the constructor; it is assigned only through SetPositionCalculator.
    /// </summary>
    private IBubblePositionCalculator _positionCalculator;
    private bool _isMuted;

    public bool IsMuted { get => _isMuted; set => _isMuted = value; }

    public ExpressionHandler(EmojiAssetsCollection emojiAssetsCollection, EmojiAssetsFactory emojiAssetsFactory,
        EmojiBubble emojiBubble, SpeechBubble speechBubble)
    {
        _emojiAssetsCollection = emojiAssetsCollection;
        _emojiAssetsFactory = emojiAssetsFactory;
        _emojiBubble = emojiBubble;
        _speechBubble = speechBubble;
    }

    public void ChangeMuteStatus()
    {
        IsMuted = !IsMuted;
    }

    public Vector2 CalculateBubblePosition()
    {
        return _positionCalculator.CalculateBubblePosition();
    }

    public float CalculateBubbleScale()
    {
        return _positionCalculator.CalculateBubbleScale();
    }

    public void SetupEmojiBubble(string emojiId)
    {
        if (!IsMuted)
        {
            // The sprite is fetched before anything changes, so an unknown id throws while both
            // bubbles are still untouched.
            Sprite emojiSprite = _emojiAssetsFactory.GetEmojiSprite(emojiId);
            _emojiBubble.SetUpdatePositionCallback(() => {
                _emojiBubble.SetAnchor(CalculateBubblePosition());
                _emojiBubble.SetScale(CalculateBubbleScale());
            });
            // Applied at once because the per-frame callback only runs on the bubble's next
            // Update.
            _emojiBubble.SetAnchor(CalculateBubblePosition());
            _emojiBubble.SetScale(CalculateBubbleScale());
            _speechBubble.Hide();
            _emojiBubble.ShowEmoji(emojiSprite);
        }
    }

    /// <summary>
    /// This path ignores IsMuted, so a forfeit shows even when emoji and speech are muted.
    /// </summary>
    public void SetupForfeitBubble(Sprite forfeitSprite)
    {
        _emojiBubble.SetUpdatePositionCallback(() => {
            _emojiBubble.SetAnchor(CalculateBubblePosition());
            _emojiBubble.SetScale(CalculateBubbleScale());
        });
        _emojiBubble.SetAnchor(CalculateBubblePosition());
        _emojiBubble.SetScale(CalculateBubbleScale());
        _speechBubble.Hide();
        // The shrink persists on the shared emoji bubble, so later emoji shown through
        // SetupEmojiBubble also appear at 0.75 scale.
        _emojiBubble.SetForfeit();
        _emojiBubble.ShowEmoji(forfeitSprite);
    }

    public void SetupSpeechBubble(string messageId)
    {
        if (!IsMuted)
        {
            // An unknown message id gives null data and throws here, before either bubble changes.
            string speechLocalizationKey = _emojiAssetsCollection.GetSpeechBubbleData(messageId).MessageLocalizationKey;
            _speechBubble.SetUpdatePositionCallback(() => { 
                _speechBubble.SetAnchor(CalculateBubblePosition());
                _speechBubble.SetScale(CalculateBubbleScale());
            });
            _speechBubble.SetAnchor(CalculateBubblePosition());
            _speechBubble.SetScale(CalculateBubbleScale());
            _emojiBubble.Hide();
            // The key is localized at show time through the LocalizationManager singleton.
            _speechBubble.ShowText(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(speechLocalizationKey));
        }
    }

    public void SetPositionCalculator(IBubblePositionCalculator positionCalculator)
    {
        _positionCalculator = positionCalculator;
    }

    public void SetParent(Transform parent)
    {
        _emojiBubble.SetParent(parent);
        _speechBubble.SetParent(parent);
    }

    public void SetReferenceResolution(Vector2 resolution)
    {
        _positionCalculator.SetReferenceResolution(resolution);
    }
}
