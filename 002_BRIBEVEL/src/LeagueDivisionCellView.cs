/*
 * Draws one division row in the league list. Setup fills in the row's name, ball colour and perks
 * text, and returns the cell so calls can chain. The player's avatar frame starts hidden.
 * ActivatePlayerFrame shows it at once, and the Show and Dismiss animations move it between cells.
 * Setup must run before GetLeagueType or CellClicked, because both read the stored division info.
 */
using DG.Tweening;
using System;
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class LeagueDivisionCellView : MonoBehaviour
{
    [SerializeField]
    private Text _divisionName;
    [SerializeField]
    private Image _divisionBall;
    [SerializeField]
    private Image _playerAvatar;
    [SerializeField]
    private CanvasGroup _playerAvatarCanvasGroup;
    [SerializeField]
    private Text _perks;
    [SerializeField]
    private Text _perksDescription;
    [SerializeField]
    private Image _perksCards;
    [SerializeField]
    private RectTransform _rectTransform;

    private LeagueInfoHolder _divisionInfo;
    private Action<LeagueInfoHolder> _cellClicked;

    private void Awake()
    {
        DeactivatePlayerFrame();
    }

    public string GetLeagueType()
    {
        return _divisionInfo.Type;
    }

    /// <summary>
    /// Subtracts half the rect height from the anchored y. For example, an anchored y of -100 with
    /// a height of 200 gives -200. The scroll view negates this value to get a downward offset into
    /// the content.
    /// </summary>
    public float GetCellMedianPosY()
    {
        return _rectTransform.anchoredPosition.y - 0.5f * _rectTransform.rect.height;
    }

    public LeagueDivisionCellView Setup(LeagueInfoHolder divisionInfo)
    {
        _divisionInfo = divisionInfo;
        _divisionName.text = LocalizationManager.Instance.GetLocalizedString(_divisionInfo.NameKey);
        _divisionBall.color = GetBallColor(_divisionInfo.Difficulty);
        // A multiplier of exactly 1 means the division gives no bonus, so both perk widgets are
        // hidden and only the description remains.
        if (_divisionInfo.RewardMultiplier == 1f)
        {
            _perksDescription.text = "None";
            _perksCards.gameObject.SetActive(false);
            _perks.gameObject.SetActive(false);
        }
        else
        {
            _perksDescription.text = "Extra racket cards per chest";
            // Shows the bonus as a whole percentage and truncates toward zero. For example, 1.25
            // becomes (0.25 × 100) = 25%, and 1.333 becomes 33%.
            _perks.text = $"{(int)((_divisionInfo.RewardMultiplier - 1f) * 100f)}%";
        }
        return this;
    }

    public LeagueDivisionCellView ActivatePlayerFrame(Sprite playerAvatar)
    {
        _playerAvatar.gameObject.SetActive(true);
        if (playerAvatar != null)
        {
            _playerAvatar.sprite = playerAvatar;
        }
        return this;
    }

    /// <summary>
    /// Waits 0.3 s, then shows the avatar. The zero-length joins start together with that callback,
    /// so the avatar appears at alpha 0 and 1.6× scale. It then fades in and shrinks to 1× over
    /// 0.25 s, and completion runs after about 0.55 s. This resets the alpha and scale that the
    /// dismiss animation leaves at zero.
    /// </summary>
    public void ShowPlayerFrameAnimation(Sprite playerAvatar, Action completion)
    {
        var smallScale = -0.1f * Vector3.one;
        var sequence = DOTween.Sequence();
        sequence.OnComplete(() => {
            completion?.Invoke();
        });
        sequence.AppendInterval(0.3f);
        sequence.AppendCallback(() => {
            _playerAvatar.gameObject.SetActive(true);
            if (playerAvatar != null)
            {
                _playerAvatar.sprite = playerAvatar;
            }
        });
        sequence.Join(_playerAvatarCanvasGroup.DOFade(0, 0));
        sequence.Join(_playerAvatar.rectTransform.DOScale(1.6f * Vector3.one, 0));
        sequence.Append(_playerAvatarCanvasGroup.DOFade(1, 0.25f));
        sequence.Join(_playerAvatar.rectTransform.DOScale(Vector3.one, 0.25f));
    }

    public void DeactivatePlayerFrame()
    {
        _playerAvatar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits 0.3 s, then fades out over 0.25 s while punching the scale, then scales to zero over
    /// another 0.25 s. Completion runs after about 0.8 s, and only then is the avatar object
    /// deactivated.
    /// </summary>
    public void DismissPlayerFrameAnimation(Action completion)
    {
        var smallScale = 0.1f * Vector3.one;
        var sequence = DOTween.Sequence();
        sequence.OnComplete(() => {
            completion();
            _playerAvatar.gameObject.SetActive(false);
        });
        sequence.AppendInterval(0.3f);
        sequence.Append(_playerAvatarCanvasGroup.DOFade(0, 0.25f));
        sequence.Join(_playerAvatar.rectTransform.DOPunchScale(smallScale, 0.25f, 10).SetAutoKill().SetAutoKill());
        sequence.Append(_playerAvatar.rectTransform.DOScale(Vector3.zero, 0.25f));
    }

    public LeagueDivisionCellView SetupClickedCallback(Action<LeagueInfoHolder> cellClicked)
    {
        _cellClicked = cellClicked;
        return this;
    }

    /// <summary>
    /// Passes the stored division to the callback, so SetupClickedCallback and Setup must both have
    /// run first.
    /// </summary>
    public void CellClicked()
    {
        _cellClicked(_divisionInfo);
    }

    /// <summary>
    /// Difficulty 0 and any value outside 1–4 give white. Levels 1–4 give fixed tints written as
    /// 0–255 components divided by 255.
    /// </summary>
    private Color GetBallColor(int difficulty)
    {
        switch (difficulty)
        {
            case 0:
                return Color.white;
            case 1:
                return new Color(220.0f / 255.0f, 142.0f / 255.0f, 108.0f / 255.0f);
            case 2:
                return new Color(0, 224.0f / 255.0f, 1);
            case 3:
                return new Color(1, 237.0f / 255.0f, 0);
            case 4:
                return new Color(190.0f / 255.0f, 118.0f / 255.0f, 1);
            default:
                return Color.white;
        }
    }
}
