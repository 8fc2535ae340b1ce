/*
 * One row of a league ranking table. It shows a rank badge or number, a name, and an amount with a
 * coin or trophy icon, plus an optional picture, an optional bag and pieces of the
 * promotion/demotion band. Setup resets the row to a plain entry, and the other setters layer on
 * top of that. Setup overwrites colours, background, the picture and the separator blocks, so
 * SetCurrentPlayer, SetPicture and the separator setters have to be called after it.
 */
using System;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class LeagueRankingViewCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Image _profilePicture;

    [SerializeField]
    private Image _firstPlaceImage;

    [SerializeField]
    private Image _secondPlaceImage;

    [SerializeField]
    private Image _thirdPlaceImage;

    [SerializeField]
    private Image _bagImage;

    [SerializeField]
    private Image _promotionTopImage;

    [SerializeField]
    private Image _promotionMidImage;

    [SerializeField]
    private Image _promotionBotImage;

    [SerializeField]
    private Image _coinImage;

    [SerializeField]
    private Image _trophyImage;

    [SerializeField]
    private Text _placeLabel;

    [SerializeField]
    private Text _usernameLabel;

    [SerializeField]
    private Text _softCurrencyLabel;

    [SerializeField]
    private Sprite _currentPlayerBackground;

    [SerializeField]
    private Sprite _usualPlayerBackground;

    [SerializeField]
    private GameObject _visualBlock;

    [SerializeField]
    private GameObject _promotionBlock;

    [SerializeField]
    private GameObject _demotionBlock;

    /// <summary>
    /// Rank last given to Setup, read back as text by GetRank.
    /// </summary>
    private int _place;

    private Action _bagClickedCallback;
    private Action _cellClickedCallback;

    public void Setup(string username, int place,int softCurrency, bool trophyClassifier = false)
    {
        _place = place;
        // Ranks 1 to 3 show their medal image instead of the number label; any other value,
        // including 0 or a negative number, shows the number.
        switch (_place)
        {
            case 1:
                _firstPlaceImage.gameObject.SetActive(true);
                _secondPlaceImage.gameObject.SetActive(false);
                _thirdPlaceImage.gameObject.SetActive(false);
                _placeLabel.gameObject.SetActive(false);
                break;
            case 2:
                _firstPlaceImage.gameObject.SetActive(false);
                _secondPlaceImage.gameObject.SetActive(true);
                _thirdPlaceImage.gameObject.SetActive(false);
                _placeLabel.gameObject.SetActive(false);
                break;
            case 3:
                _firstPlaceImage.gameObject.SetActive(false);
                _secondPlaceImage.gameObject.SetActive(false);
                _thirdPlaceImage.gameObject.SetActive(true);
                _placeLabel.gameObject.SetActive(false);
                break;
            default:
                _firstPlaceImage.gameObject.SetActive(false);
                _secondPlaceImage.gameObject.SetActive(false);
                _thirdPlaceImage.gameObject.SetActive(false);
                _placeLabel.text = _place.ToString();
                _placeLabel.gameObject.SetActive(true);
                break;
        }

        // The picture stays hidden until SetPicture gets a texture, so a row set up again does not
        // keep the previous player's picture.
        _profilePicture.gameObject.SetActive(false);

        _visualBlock.SetActive(true);
        (_visualBlock.GetComponent<Image>()).sprite = _usualPlayerBackground;
        _promotionBlock.SetActive(false);
        _demotionBlock.SetActive(false);

        // Odd ranks get the background at 75% opacity, which gives alternating rows.
        if (_place % 2 == 1)
        {
            _visualBlock.GetComponent<Image>().color = new Color(1, 1, 1, .75f);
        }

        _usernameLabel.text = username;
        // n0 adds group separators and no decimals in the current culture; 1234567 becomes
        // 1,234,567 in English cultures.
        _softCurrencyLabel.text = $"{softCurrency:n0}";

        _usernameLabel.color = new Color(1, 1, 1);
        _softCurrencyLabel.color = new Color(1, 1, 1);

        _coinImage.gameObject.SetActive(!trophyClassifier);
        _trophyImage.gameObject.SetActive(trophyClassifier);

        // Rows start non-clickable; only SetupCellClickedCallback turns the button back on.
        GetComponent<Button>().interactable = false;
    }

    public void SetupCellClickedCallback(Action cellClickedCallback)
    {
        _cellClickedCallback = cellClickedCallback;
        GetComponent<Button>().interactable = true;
    }

    public void SetupBag(Sprite chestImage, Action bagClickedCallback)
    {
        _bagClickedCallback = bagClickedCallback;
        // A null sprite hides the bag image, but the callback is still stored.
        _bagImage.gameObject.SetActive(chestImage != null);
        _bagImage.sprite = chestImage;
    }

    public void SetPromotionTop()
    {
        _promotionTopImage.gameObject.SetActive(true);
        _promotionMidImage.gameObject.SetActive(false);
        _promotionBotImage.gameObject.SetActive(false);
    }

    public void SetPromotionMid()
    {
        _promotionTopImage.gameObject.SetActive(false);
        _promotionMidImage.gameObject.SetActive(true);
        _promotionBotImage.gameObject.SetActive(false);
    }

    public void SetPromotionBot()
    {
        _promotionTopImage.gameObject.SetActive(false);
        _promotionMidImage.gameObject.SetActive(false);
        _promotionBotImage.gameObject.SetActive(true);
    }

    public void SetNoPromotion()
    {
        _promotionTopImage.gameObject.SetActive(false);
        _promotionMidImage.gameObject.SetActive(false);
        _promotionBotImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// A separator row hides the normal row and closes the promotion band with its bottom piece;
    /// SetDemotionZone likewise opens the demotion band with the top piece.
    /// </summary>
    public void SetPromotionZone()
    {
        _visualBlock.SetActive(false);
        _promotionBlock.SetActive(true);
        _demotionBlock.SetActive(false);
        SetPromotionBot();
    }

    public void SetDemotionZone()
    {
        _visualBlock.SetActive(false);
        _promotionBlock.SetActive(false);
        _demotionBlock.SetActive(true);
        SetPromotionTop();
    }

    public void SetCurrentPlayer()
    {
        _visualBlock.GetComponent<Image>().sprite = _currentPlayerBackground;
        _visualBlock.GetComponent<Image>().color = new Color(1, 1, 1, 1);

        // Name and amount turn light yellow, on the full-opacity player background.
        _usernameLabel.color = new Color(1, 0.9294f, 0.5254f);
        _softCurrencyLabel.color = new Color(1, 0.9294f, 0.5254f);
    }

    public void SetPicture(Texture2D picture)
    {
        // Unity's object check treats a null or destroyed texture as false, so nothing changes
        // then.
        if (!picture)
        {
            return;
        }

        // The sprite covers the whole texture, with a centred pivot and 100 pixels per unit.
        _profilePicture.sprite = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(.5f, .5f), 100);
        _profilePicture.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returned as text; the scroll view compares it with a rank's ToString to decide whether a
    /// loaded picture still belongs to this row.
    /// </summary>
    public string GetRank()
    {
        return _place.ToString();
    }

    public RectTransform GetInnerContentTransform()
    {
        // LeagueRankingUpScrollView detaches and tweens this block during the swap animation.
        return _visualBlock.GetComponent<RectTransform>();
    }

    public void BagClicked()
    {
        _bagClickedCallback?.Invoke();
    }

    public void CellClicked()
    {
        _cellClickedCallback?.Invoke();
    }
}
