/*
 * Prepares a BagContentView for one bag cell and handles its button callbacks. Setup derives the
 * bag state from the cell's open time and the clock, works out loot counts and the force-open gem
 * price, and picks the view layout for that state. Force-open and close clicks go to the caller's
 * delegates; start-unlocking asks the bags client to unlock the bag at the stored index.
 */
using UI;
using UnityEngine;

public class BagContentViewController : ViewControllerImplementation<BagContentView>
{
    private ITennisAnalytics _analytics;
    
    private MetagameBagsClient _client;
    private MetagameBagCache _bagsCache;
    private int _index;
    
    private System.Action _closeCallback;
    private System.Action _forceOpenCallback;

    private SafeClock _clock;
    
    public BagContentViewController(BagContentView viewPrefab, MetagameBagsClient client, MetagameBagCache bagsCache, ITennisAnalytics analytics, SafeClock clock) : base(viewPrefab)
    {
        _client = client;
        _bagsCache = bagsCache;
        _analytics = analytics;
        _clock = clock;
    }

    public void Setup(BagCellInfo bagCellInfo, MetagameBagConfig bagConfig, int index, bool anotherOpening, System.Action forceOpenCallback, System.Action closeCallback)
    {
        _index = index;
        _closeCallback = closeCallback;
        _forceOpenCallback = forceOpenCallback;

        // Only the ready-to-open and opening states reach a layout call below; any other state
        // leaves the view as it was.
        var state = MetagameUtil.GetBagState(false, bagCellInfo.TimeToOpen, _clock);
        
        // The clock is passed before any layout call because the unlocking layout reads it at
        // once.
        cwb.SetClock(_clock);
        
        cwb.SetupCallbacks(ClickedClose, ClickedForceOpen, ClickedStartOpening);

        // Get Max Rewards
        int totalAmount = 0;
        float rareProb = 0;
        float epicProb = 0;
        // Tutorial bags skip the config lookups and show four items with zero rare and epic
        // chance, so those panels end up hidden.
        if (bagConfig.SubType != "tutorial")
        {
            totalAmount = bagConfig.PrizePerTour[bagCellInfo.TourId].NumberOfRandomItems;
            rareProb = bagConfig.RarityToProbability["rare"];
            epicProb = bagConfig.RarityToProbability["epic"];
        }
        else
        {
            totalAmount = 4;
        }

        int gemsForceOpen = MetagameUtil.GetGemsAmountToForceOpen(state, bagCellInfo.TimeToOpen, bagConfig, _clock);
        
        // Rare and epic counts are probability times total, truncated: 10 items at 0.25 gives
        // (int)2.5 = 2.
        if (state == MetagameBagState.BAG_READY_TO_OPEN)
        {
            if (anotherOpening)
            {
                cwb.SetupLockedBagAnotherInProgress(bagCellInfo.BagDisplayName, bagCellInfo.TourName,
                    totalAmount, (int) (rareProb * totalAmount), (int) (epicProb * totalAmount), bagCellInfo.Sprite, gemsForceOpen);
            }
            else
            {
                cwb.SetupLockedBag(bagCellInfo.BagDisplayName, bagCellInfo.TourName,
                    totalAmount, (int) (rareProb * totalAmount), (int) (epicProb * totalAmount), bagCellInfo.TotalTimeToOpen, bagCellInfo.Sprite, bagCellInfo.TotalTimeToOpen, gemsForceOpen);
            }
        }
        else if (state == MetagameBagState.BAG_OPENING)
        {
            cwb.SetupUnlockingInProgress(bagCellInfo.BagDisplayName, bagCellInfo.TourName,
                totalAmount, (int) (rareProb * totalAmount), (int) (epicProb * totalAmount), bagCellInfo.Sprite, gemsForceOpen, bagCellInfo.TimeToOpen);
        }
    }

    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }

    public Vector3 GetStartUnlockingPosition()
    {
        return cwb.GetActiveButtonPosition();
    }

    private void ClickedClose()
    {
        _closeCallback();
    }
    
    private void ClickedForceOpen()
    {
        _forceOpenCallback();
    }
    
    private void ClickedStartOpening()
    {
        // Analytics is sent from the unlock completion callback, reading the bag at _index at that
        // moment; the close delegate runs right away without waiting for the unlock.
        _client.UnlockBag(_index, () =>
        {
            _analytics.StartOpeningBag(_bagsCache.MatchBags[_index].Type, _bagsCache.MatchBags[_index].TourId);
        });
        
        _closeCallback();
    }
}
