/*
 * Drives a bag details popup. One of five Setup methods picks which action panels are visible and
 * fills the labels for its case, then calls SetupCommon for the shared name, tour, sprite and loot
 * counts. Button clicks go to delegates stored by the Setup*Callbacks methods. SetClock must run
 * before SetupUnlockingInProgress, which reads the clock at once and turns on per-frame ticking.
 * While ticking, Update refreshes the countdown and the force-open gem price, and invokes the
 * close delegate when the bag becomes collectable.
 */
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class BagContentView : RegularView
{
    [SerializeField] private Text _labelBagName;
    [SerializeField] private Text _labelTourName;
    [SerializeField] private Text _labelTotalTimeToOpen;
    [SerializeField] private Text _labelTotalGemsToForceOpen;
    [SerializeField] private Text _labelTotalLootNumber;
    [SerializeField] private Text _labelRareNumber;
    [SerializeField] private Text _labelEpicNumber;
    [SerializeField] private Text _labelTimeLeftToUnlock;
    [SerializeField] private Image _imageBag;
    [SerializeField] private RectTransform _rectUnlockInProgress;
    [SerializeField] private RectTransform _rectStartUnlocking;
    [SerializeField] private Image _imageClockLeg;
    [SerializeField] private RectTransform _rectPanelRare;
    [SerializeField] private RectTransform _rectPanelEpic;

    [SerializeField] private Text _labelAnotherBagInProgress;

    [SerializeField] private RectTransform _rectButtonShop;
    [SerializeField] private Text _labelShopGemsCost;

    [SerializeField] private RectTransform _rectForceOpenNow;

    /// <summary>
    /// Set only by SetupUnlockingInProgress and cleared once Tick sees the bag collectable; it
    /// gates Update and also decides which button GetActiveButtonPosition reports.
    /// </summary>
    private bool _shouldTick;
    /// <summary>
    /// Stored for Tick, which re-derives the bag state and remaining seconds from it on every
    /// frame.
    /// </summary>
    private long _timeBagWillBeReady;


    private SafeClock _clock;

    public void SetClock(SafeClock clock)
    {
        _clock = clock;
    }

    private System.Action _closeCallback;
    private System.Action _forceOpenCallback;
    private System.Action _startUnlockingCallback;
    private System.Action _buyShopCallback;

    /// <summary>
    /// The close delegate is shared with SetupShopCallbacks and SetupRankingCallbacks, so whichever
    /// of them runs last decides what CloseClicked invokes.
    /// </summary>
    public void SetupCallbacks(System.Action closeCallback, 
        System.Action forceOpenCallback, System.Action startUnlockingCallback)
    {
        _closeCallback = closeCallback;
        _forceOpenCallback = forceOpenCallback;
        _startUnlockingCallback = startUnlockingCallback;
    }

    public void SetupShopCallbacks(System.Action closeCallback,
        System.Action buyCallback)
    {
        _closeCallback = closeCallback;
        _buyShopCallback = buyCallback;
    }

    public void SetupRankingCallbacks(System.Action closeCallback)
    {
        _closeCallback = closeCallback;
    }

    public void SetupForShop(string bagName, string tourName, int totalLoot, int rareNumber, int epicNumber,
        Sprite bagSprite, int gemsPrice)
    {
        _rectUnlockInProgress.gameObject.SetActive(false);
        _rectStartUnlocking.gameObject.SetActive(false);
        _rectButtonShop.gameObject.SetActive(true);
        _rectForceOpenNow.gameObject.SetActive(false);

        // n0 adds group separators and drops decimals, so 1500 shows as "1,500" under an English
        // culture; the other gem labels use plain ToString.
        _labelShopGemsCost.text = string.Format("{0:n0}", gemsPrice);

        SetupCommon(bagName, tourName, totalLoot, rareNumber, epicNumber, bagSprite);
    }
    
    public void SetupForRanking(string bagName, string tourName, int totalLoot, int rareNumber, int epicNumber,
        Sprite bagSprite)
    {
        _rectUnlockInProgress.gameObject.SetActive(false);
        _rectStartUnlocking.gameObject.SetActive(false);
        _rectButtonShop.gameObject.SetActive(false);
        _rectForceOpenNow.gameObject.SetActive(false);

        SetupCommon(bagName, tourName, totalLoot, rareNumber, epicNumber, bagSprite);
    }

    public void SetupLockedBagAnotherInProgress(string bagName, string tourName, int totalLoot, int rareNumber,
        int epicNumber, Sprite bagSprite, int gemsPriceToForceOpen)
    {
        _rectUnlockInProgress.gameObject.SetActive(false);
        _rectStartUnlocking.gameObject.SetActive(false);
        _rectButtonShop.gameObject.SetActive(false);

        _labelTotalGemsToForceOpen.text = gemsPriceToForceOpen.ToString();

        SetupCommon(bagName, tourName, totalLoot, rareNumber, epicNumber, bagSprite);
        
        // Turned on after SetupCommon because SetupCommon hides this label; reversing the order
        // would leave it hidden.
        _labelAnotherBagInProgress.gameObject.SetActive(true);
    }

    public void SetupLockedBag(string bagName, string tourName, int totalLoot, int rareNumber,
        int epicNumber, long totalSecondsToOpen, Sprite bagSprite, long totalTimeToOpen, int gemsPriceToForceOpen)
    {
        _rectUnlockInProgress.gameObject.SetActive(false);
        _rectStartUnlocking.gameObject.SetActive(true);
        _rectButtonShop.gameObject.SetActive(false);

        _labelTotalTimeToOpen.text = MetagameUtil.SimplePrettyStringFromSeconds(totalTimeToOpen);
        _labelTotalGemsToForceOpen.text = gemsPriceToForceOpen.ToString();

        SetupCommon(bagName, tourName, totalLoot, rareNumber, epicNumber, bagSprite);
    }

    public void SetupUnlockingInProgress(string bagName, string tourName,
        int totalLoot, int rareNumber, int epicNumber, Sprite bagSprite, int gemsPriceToForceOpen, long timeBagWillBeReady)
    {
        _timeBagWillBeReady = timeBagWillBeReady;
        
        _rectUnlockInProgress.gameObject.SetActive(true);
        _rectStartUnlocking.gameObject.SetActive(false);
        _rectButtonShop.gameObject.SetActive(false);

        // Shows the countdown immediately rather than waiting for the first Tick; this reads
        // _clock, so SetClock must already have been called.
        _labelTimeLeftToUnlock.text =
            MetagameUtil.PrettyStringFromSeconds(MetagameUtil.SecondsToCollect(timeBagWillBeReady, _clock));
        _shouldTick = true;

        _labelTotalGemsToForceOpen.text = gemsPriceToForceOpen.ToString();

        SetupCommon(bagName, tourName, totalLoot, rareNumber, epicNumber, bagSprite);
    }

    private void SetupCommon(string bagName, string tourName, int totalLoot, int rareNumber, int epicNumber,
        Sprite bagSprite)
    {
        _labelAnotherBagInProgress.gameObject.SetActive(false);
        
        _imageBag.sprite = bagSprite;
        _labelBagName.text = bagName;
        _labelTourName.text = tourName;
        // Counts get an x prefix, e.g. 3 epic items shows "x3".
        _labelRareNumber.text = "x" + rareNumber;
        _labelEpicNumber.text = "x" + epicNumber;
        _labelTotalLootNumber.text = "x" + totalLoot;

        // A zero count hides its panel; the total loot label has no panel and stays visible.
        _rectPanelRare.gameObject.SetActive(rareNumber > 0);
        _rectPanelEpic.gameObject.SetActive(epicNumber > 0);
    }

    /// <summary>
    /// Each click handler invokes its stored delegate directly, so the matching Setup*Callbacks
    /// call must have supplied it first.
    /// </summary>
    public void OpenNowClicked()
    {
        _forceOpenCallback();
    }

    public void StartUnlockingClicked()
    {
        _startUnlockingCallback();
    }

    public void CloseClicked()
    {
        _closeCallback();
    }
    
    public void BuyOnShopClicked()
    {
        _buyShopCallback();
    }

    /// <summary>
    /// Reports the force-open button while a countdown runs, otherwise the start-unlocking button;
    /// the choice rests on _shouldTick, not on which panel is active.
    /// </summary>
    public Vector3 GetActiveButtonPosition()
    {
        return _shouldTick 
            ? _rectForceOpenNow.position 
            : _rectStartUnlocking.position;
    }

    private void Update()
    {
        if (_shouldTick)
        {
            Tick();
        }
    }
    
    private void Tick()
    {
        // State is recomputed every frame; states other than opening and collect leave the view
        // unchanged.
        var state = MetagameUtil.GetBagState(false, _timeBagWillBeReady, _clock);

        if (state == MetagameBagState.BAG_OPENING)
        {
            var seconds = MetagameUtil.SecondsToCollect(_timeBagWillBeReady, _clock);
            _labelTimeLeftToUnlock.text = MetagameUtil.PrettyStringFromSeconds(seconds);
            // Turns the clock hand to one of four quarter-turn angles keyed to whole seconds: at
            // Time.time 5.3, 5 % 4 = 1 gives -90 degrees, at 7.9 it gives -270; each tween lasts
            // 0.7 s with an OutBack overshoot.
            _imageClockLeg.rectTransform.DORotate(new Vector3(0, 0, -90 * ((int) Time.time % 4)), .7f).SetEase(Ease.OutBack);
            // The force-open price follows the remaining seconds, so it drops as the countdown
            // runs.
            _labelTotalGemsToForceOpen.text = MetagameUtil.SecondsToGems(seconds).ToString();
        }
        else if (state == MetagameBagState.BAG_COLLECT)
        {
            // Ticking stops before the close delegate runs, so the close fires once rather than on
            // every frame.
            _shouldTick = false;
            _closeCallback();
        }
    }
}
