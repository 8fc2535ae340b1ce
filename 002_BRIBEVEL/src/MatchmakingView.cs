using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The matchmaking screen: the tour and its entry fee, the player against the opponent being
/// searched for, and a cancel button; after a match is found the two characters are introduced.
/// The rematch screen shows the same view with both players already known.
/// </summary>
public class MatchmakingView : UI.CanvasView
{
    [SerializeField] private Text _tourNameLabel;
    [SerializeField] private Text _entryFeeLabel;
    [SerializeField] private Text _playerNameLabel;
    [SerializeField] private Image _playerImage;
    [SerializeField] private Text _opponentNameLabel;
    [SerializeField] private Image _opponentImage;
    [SerializeField] private Button _cancelButton;
    [SerializeField] private GameObject _background;

    private Action _onCancel;
    private CharacterVisual _playerCharacter;
    private CharacterVisual _opponentCharacter;

    public void Setup(Action onCancel, string tourName, string playerName, int entryFee, Sprite playerSprite)
    {
        _onCancel = onCancel;
        _tourNameLabel.text = tourName;
        _playerNameLabel.text = playerName;
        _entryFeeLabel.text = entryFee.ToString();
        _playerImage.sprite = playerSprite;
        _cancelButton.onClick.AddListener(ClickedCancel);
    }

    public void SetupRematch(string tourName, string playerName, int bet, Sprite playerSprite, string opponentName, Sprite opponentSprite)
    {
        _tourNameLabel.text = tourName;
        _playerNameLabel.text = playerName;
        _entryFeeLabel.text = bet.ToString();
        _playerImage.sprite = playerSprite;
        _opponentNameLabel.text = opponentName;
        _opponentImage.sprite = opponentSprite;
        _cancelButton.gameObject.SetActive(false);
    }

    public void HideBackground()
    {
        _background.SetActive(false);
    }

    /// <summary>
    /// Hides the cancel button for the given seconds, then shows it again.
    /// </summary>
    public void HideCancel(int seconds)
    {
        _cancelButton.gameObject.SetActive(false);
        StartCoroutine(ShowCancelAfter(seconds));
    }

    private IEnumerator ShowCancelAfter(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        _cancelButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The opponent found: their name and picture take the searching place.
    /// </summary>
    public void MatchFoundOnFindMatch(string opponentName, Sprite opponentPicture)
    {
        _opponentNameLabel.text = opponentName;
        _opponentImage.sprite = opponentPicture;
    }

    /// <summary>
    /// Once the match is found, the cancel button goes and the two characters take its place.
    /// </summary>
    public void SetupCharacters(CharacterVisual playerCharacter, CharacterVisual opponentCharacter)
    {
        StopAllCoroutines();
        _cancelButton.gameObject.SetActive(false);
        _playerCharacter = playerCharacter;
        _opponentCharacter = opponentCharacter;
    }

    public void RunCharacterIntroduction()
    {
        _playerCharacter.gameObject.SetActive(true);
        _opponentCharacter.gameObject.SetActive(true);
    }

    private void ClickedCancel()
    {
        _onCancel?.Invoke();
    }
}
