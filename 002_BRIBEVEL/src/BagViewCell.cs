/*
 * Drives one bag slot through four layouts: empty, locked (tap to unlock), unlocking with a live
 * countdown, and ready to collect. Each Setup method first calls DisableEverything, which hides
 * every panel and clears the stored delegates, then turns on its own panel and stores a click
 * action. While the slot is unlocking, Update polls the remaining-time delegate each frame through
 * RefreshState until it reports zero or less, then fires the expiry callback once. BagCellInfo is
 * a read-only bundle of values for a slot, set only through its constructor.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public struct BagCellInfo
{
    public Sprite Sprite { get { return _sprite; } }

    public string TourName { get { return _tourName; } }

    public long TimeToOpen { get { return _timeToOpen; } }

    public bool IsEmpty { get { return _isEmpty; } }

    public long TotalTimeToOpen { get { return _totalTimeToOpen; } }

    public string BagDisplayName { get { return _bagDisplayName; } }

    public string TourId { get { return _tourId; } }

    private bool _isEmpty;
    private Sprite _sprite;
    private string _tourName;
    private long _timeToOpen;
    private long _totalTimeToOpen;
    private string _bagDisplayName;
    private string _tourId;

    public BagCellInfo(bool isEmpty, Sprite sprite, string tourName, long timeToOpen, long totalTimeToOpen, string bagDisplayName, string tourId)
    {
        _timeToOpen = timeToOpen;
        _isEmpty = isEmpty;
        _sprite = sprite;
        _tourName = tourName;
        _totalTimeToOpen = totalTimeToOpen;
        _bagDisplayName = bagDisplayName;
        _tourId = tourId;
    }
}

public class BagViewCell : MonoBehaviour
{
    [SerializeField]
    private RectTransform panelEmptySlot;
    [SerializeField]
    private RectTransform panelOpening;
    [SerializeField]
    private Text labelGemsCost;
    [SerializeField]
    private Text labelTimeLeft;
    [SerializeField]
    private RectTransform panelTapToUnlock;
    [SerializeField]
    private Text labelTotalTime;
    [SerializeField]
    private Text labelTourName;
    [SerializeField]
    private RectTransform panelCollect;
    [SerializeField]
    private Image imageBag;
    [SerializeField]
    private Image imageClockLeg;
    [SerializeField]
    private Image imageTapToUnlock;
    [SerializeField]
    private Animator animationTapToUnlock;
    [SerializeField]
    private Animator animationEarnBag;

    /// <summary>
    /// Click, remaining-time and expiry delegates for the current layout; DisableEverything resets
    /// all three to null, and only the unlocking layout sets _remainingTime, which Update uses as
    /// its flag to refresh.
    /// </summary>
    private Action _onClick;
    private Func<long> _remainingTime;
    private Action _expired;
    
    public void SetupUnlockingLayout(Sprite bagSprite, string tourName, Action onItemClick, Func<long> remainingTime, Action expired)
    {
        DisableEverything();
        imageBag.sprite = bagSprite;
        panelOpening.gameObject.SetActive(true);
        imageBag.gameObject.SetActive(true);
        _onClick = onItemClick;
        _remainingTime = remainingTime;
        _expired = expired;

        // Runs once now so the labels have values before the first Update; if the time is already
        // zero or less, expired fires during this call.
        RefreshState();
    }

    public void SetupUnlocked(Sprite bagSprite, Action onItemClick)
    {
        DisableEverything();
        imageBag.sprite = bagSprite;
        panelCollect.gameObject.SetActive(true);
        imageBag.gameObject.SetActive(true);
        _onClick = onItemClick;
    }

    public void SetupEmptyLayout(Action onItemClick)
    {
        DisableEverything();
        panelEmptySlot.gameObject.SetActive(true);
        _onClick = onItemClick;
    }

    public void SetupLockedLayout(Sprite bagSprite, string tourName, long totalTimeToOpen, Action onItemClick, bool canUnlock)
    {
        DisableEverything();

        imageBag.sprite = bagSprite;
        labelTotalTime.text = MetagameUtil.SimplePrettyStringFromSeconds(totalTimeToOpen);
        panelTapToUnlock.gameObject.SetActive(true);
        imageBag.gameObject.SetActive(true);
        imageTapToUnlock.gameObject.SetActive(canUnlock);
        animationTapToUnlock.SetBool("CallAttention", canUnlock);
        labelTourName.text = tourName;
        _onClick = onItemClick;
    }

    /// <summary>
    /// Starts from the empty-slot look with the bag at zero scale, fires the EarnBag trigger, and
    /// switches to the locked layout when the animator state exits.
    /// </summary>
    public void AnimateLockedLayout(Sprite bagSprite, string tourName, long totalTimeToOpen, Action onItemClick, bool canUnlock)
    {
        DisableEverything();
        imageBag.sprite = bagSprite;
        panelEmptySlot.gameObject.SetActive(true);
        imageBag.enabled = true;
        imageBag.transform.localScale = new Vector3(0f, 0f, 1f);
        imageBag.gameObject.SetActive(true);
        animationEarnBag.SetTrigger("EarnBag");
        // GetBehaviour returns the first EndCallbackBehaviour on the animator's controller; its
        // exit callback rebuilds the cell with the same arguments.
        animationEarnBag.GetBehaviour<EndCallbackBehaviour>().SetStateExitCallback(() =>
            {
              SetupLockedLayout(bagSprite, tourName, totalTimeToOpen, onItemClick, canUnlock);
            });
    }

    public void DisableEverything()
    {
        panelEmptySlot.gameObject.SetActive(false);
        panelOpening.gameObject.SetActive(false);
        panelTapToUnlock.gameObject.SetActive(false);
        panelCollect.gameObject.SetActive(false);
        imageBag.gameObject.SetActive(false);
        imageTapToUnlock.gameObject.SetActive(false);
        animationTapToUnlock.SetBool("CallAttention", false);
        // Restores the bag image's resting position and full scale, undoing the zero scale that
        // AnimateLockedLayout sets.
        imageBag.transform.localPosition = new Vector3(0.0f, 75.0f, 0.0f);
        imageBag.transform.localScale = new Vector3(1f, 1f, 1f);
        _onClick = null;
        _remainingTime = null;
        _expired = null;
    }

    public void OnClick()
    {
        _onClick();
    }

    private void Update()
    {
        if (_remainingTime == null)
        {
            return;
        }

        RefreshState();
    }
    
    private void RefreshState()
    {
        long timeEnd = _remainingTime();
        if (timeEnd<= 0)
        {
            // Fields are cleared before the call so Update stops polling, and so a callback that
            // sets up a new unlocking layout keeps the delegates it stores.
            var expired = _expired;
            _remainingTime = null;
            _expired = null;
            expired();
        }
        else
        {
            labelTimeLeft.text = MetagameUtil.PrettyStringFromSeconds(timeEnd);
            // Snaps the clock hand to a quarter turn chosen from game time: Time.time 5.3 gives
            // 5.3 % 4 = 1.3, truncated to 1, so -90 degrees; the angle cycles 0, -90, -180, -270
            // over four seconds, each tween eased over 0.7 seconds.
            imageClockLeg.rectTransform.DORotate(new Vector3(0f, 0f, (-90*(int)(Time.time%4f))), 0.7f).SetEase(Ease.OutBack);
            labelGemsCost.text = MetagameUtil.SecondsToGems(timeEnd).ToString();
        }
    }
}
