/*
 * Scroller cell for a regular tour. Setup fills the prize, fee, trophy, name and number labels
 * from a TourInfoHolder, picks the top image by tour number and shows either the locked panels or
 * the entry fee panel. Presses go to callbacks injected by TourInfoView, and play is forwarded
 * with this cell only when the tour is unlocked. Update holds the scale, drives the call-attention
 * animation for unlocked cells when asked to, and feeds download progress into the loading bar.
 * SetDownloading and SetNotDownloading swap the loading bar and the play button.
 */
using System;
using EnhancedUI.EnhancedScroller;
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class TourInfoViewCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Text labelPrizeValue;

    [SerializeField]
    private Text labelEntryFeeValue;

    [SerializeField]
    private Text labelTourName;

    [SerializeField]
    private Text labelTourNumber;

    [SerializeField]
    private Text labelMinTrophies;

    [SerializeField]
    private Text labelWinTrophies;

    [SerializeField]
    private Text labelLossTrophies;

    [SerializeField]
    private Text labelTrophiesAcquired;

    [SerializeField]
    private RectTransform panelLocked;

    [SerializeField]
    private RectTransform panelMinTrophiesToUnlock;

    [SerializeField]
    private RectTransform panelEntryFee;

    [SerializeField]
    private Image imageTopView;

    [SerializeField]
    private Animator _callAttentionAnimator;

    [SerializeField]
    private RectTransform _loadingBarRect;

    [SerializeField]
    private LoadingBarView _loadingBarView;

    [SerializeField]
    private RectTransform _playButtonRect;

    private TourInfoHolder _tourInfo;

    [SerializeField]
    private Sprite[] spriteTours;

    private Action _backCallback;
    private Action<TourInfoHolder, TourInfoViewCell> _tourClicked;

    private bool _unlocked;
    private bool _callAttentionForBeginners;

    private RectTransform _root;
    private Vector3 _scale;

    public void Setup(bool unlocked, bool callAttentionForBeginners, long currentTrophies, TourInfoHolder tourInfo)
    {
        _tourInfo = tourInfo;
        // The "N0" format adds group separators with no decimals, for example 25000 shown as
        // 25,000 in a comma-grouping culture.
        labelPrizeValue.text = tourInfo.Prize.ToString("N0");
        labelEntryFeeValue.text = tourInfo.EntryFee.ToString("N0");
        labelTourName.text = LocalizationManager.Instance.GetLocalizedString(tourInfo.TourNameKey);
        labelTourNumber.text = LocalizationManager.Instance.GetLocalizedString("tour_label", tourInfo.TourNumber);
        // Shows progress against the win limit, for example 35/100; the trailing spaces are part
        // of the displayed text.
        labelTrophiesAcquired.text = string.Format("{0}/{1}   ", currentTrophies, tourInfo.WinTrophiesLimit);
        labelMinTrophies.text = tourInfo.MinTrophies.ToString();
        labelWinTrophies.text = string.Format("+{0}", tourInfo.WinTrophies);
        labelLossTrophies.text = string.Format("-{0}", tourInfo.LossTrophies);
        panelLocked.gameObject.SetActive(!unlocked);
        // A locked tour shows the lock and minimum-trophies panels and hides the entry fee; an
        // unlocked tour shows only the fee panel.
        panelMinTrophiesToUnlock.gameObject.SetActive(!unlocked);
        panelEntryFee.gameObject.SetActive(unlocked);

        // TourNumber is 1-based: tour 1 uses spriteTours[0], so the array needs at least
        // TourNumber entries.
        imageTopView.sprite = spriteTours[tourInfo.TourNumber - 1];
        _callAttentionForBeginners = callAttentionForBeginners;
        _unlocked = unlocked;
        // Must run before SetScale or Update, because both write through _root.
        _root = this.gameObject.GetComponent<RectTransform>();
    }

    public void SetActionWhenPlayPressed(Action<TourInfoHolder, TourInfoViewCell> playPressed)
    {
        _tourClicked = playPressed;
    }

    public void SetBackCallback(Action backCallback)
    {
        _backCallback = backCallback;
    }

    public void PressedTour()
    {
        // A locked cell ignores the press; an unlocked one passes both the tour and this cell to
        // the callback.
        if (_unlocked)
        {
            _tourClicked.Invoke(_tourInfo, this);
        }
    }

    public void PressedBackground()
    {
        if(_backCallback != null)
            _backCallback();
    }

    private void SetCallAttention()
    {
        // Called every frame while the condition in Update holds; this class only ever sets the
        // flag to true.
        _callAttentionAnimator.SetBool("CallAttention", true);    
    }

    void Update()
    {
        if (_callAttentionForBeginners && _unlocked)
        {
            SetCallAttention();
        }
        // Reapplies the stored scale every frame, so other changes to localScale do not last.
        _root.localScale = _scale;

        // _percentComplete is non-null whenever _downloading is true, because SetDownloading sets
        // both and SetNotDownloading clears both.
        if (_downloading)
        {
            _loadingBarView.SetPercentage(_percentComplete());
        }
    }

    public void SetScale(float scale)
    {
        _scale = new Vector3(scale, scale, scale);
        _root.localScale = _scale;
    }

    private bool _downloading;
    private Func<float> _percentComplete;
    /// <summary>
    /// Puts the cell into download mode: the loading bar is shown and the play button hidden, and
    /// the given function is polled every frame until SetNotDownloading runs.
    /// </summary>
    public void SetDownloading(Func<float> percentComplete)
    {
        _loadingBarRect.gameObject.SetActive(true);
        _playButtonRect.gameObject.SetActive(false);
        _downloading = true;
        _percentComplete = percentComplete;
    }

    public void SetNotDownloading()
    {
        _loadingBarRect.gameObject.SetActive(false);
        _playButtonRect.gameObject.SetActive(true);
        _downloading = false;
        _percentComplete = null;
    }
}
