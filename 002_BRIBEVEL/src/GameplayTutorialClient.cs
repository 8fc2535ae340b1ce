/*
 * Tracks the player's tutorial progress. Reads go straight to PlayerTutorialCache. Each finished
 * step is written to that cache at once and then sent as a
 * metagame.playerHandler.finishTutorialStep request on MetagameClientQueue. Callers pass the step
 * they are completing, and the value stored and sent is that step plus one. Two steps of the
 * upgrade tutorial also change the shared player caches: opening a bag at step 0 and upgrading an
 * item at step 1 adjust coins, gems, bags and inventory.
 */
using System;
using SimpleJson;
using UnityEngine;
using CustomExtensions;
using Maestro;

public class GameplayTutorialClient : IGameplayTutorialClient
{
    #region DATA
    private MetagameClientQueue _queue;
    private PlayerTutorialCache _tutorialCache;
    private MetagamePlayerCache _playerCache;
    private PlayerInventoryCache _playerInventory;
    private MetagameBagCache _bagCache;
    private MetagameBagsConfig _bagsConfig;
    #endregion

    public GameplayTutorialClient(
      PlayerTutorialCache tutorialCache,
      MetagamePlayerCache playerCache,
      PlayerInventoryCache playerInventory,
      MetagameBagCache bagCache,
      MetagameBagsConfig bagsConfig,
      MetagameClientQueue queue)  
    {
        _queue = queue;
        _tutorialCache = tutorialCache;
        _playerCache = playerCache;
        _playerInventory = playerInventory;
        _bagCache = bagCache;
        _bagsConfig = bagsConfig;
    }

    /// <summary>
    /// Completes step 0 of the FirstTutorialId tutorial, so the cache and the request both hold
    /// step 1; success runs when the server replies.
    /// </summary>
    public void MarkTutorialDone(Action success)
    {
        FinishTutorialStep(
        PlayerTutorialCache.FirstTutorialId,
        0,
        () => {
          if(success != null)
          {
             success();
          }
        });
    }

    /// <summary>
    /// MarkChangedName sets FirstTutorialId to step 2 in the cache; finishing step 1 then writes
    /// the same 2 again and sends it to the server.
    /// </summary>
    public void MarkChangedName(Action success)
    {
        _tutorialCache.MarkChangedName();
        FinishTutorialStep(
        PlayerTutorialCache.FirstTutorialId,
        1,
        () => {
          if(success != null)
          {
             success();
          }
        });
    }

    public bool FinishedOnboarding()
    {
        return !_tutorialCache.ShouldPlayOnboard();
    }

    public bool FinishedTutorial(string id)
    {
        return _tutorialCache.IsTutorialDone(id);
    }

    public bool FinishedTutorial(Tutorials id)
    {
        return FinishedTutorial(TutorialUtils.GetTutorialId(id));
    }

    public int GetTutorialStep(string id)
    {
        return _tutorialCache.GetTutorialStep(id);
    }

    public int GetTutorialStep(Tutorials id)
    {
        return _tutorialCache.GetTutorialStep(id);
    }

    public void FinishTutorialStep(Tutorials tutorial, int step, System.Action success)
    {
        FinishTutorialStep(TutorialUtils.GetTutorialId(tutorial), step, success);
    }

    public void FinishTutorialStepWithReward(Tutorials tutorial, int step, Action<TutorialPrize> success)
    {
        FinishTutorialStepWithReward(TutorialUtils.GetTutorialId(tutorial), step, success);
    }

    /// <summary>
    /// Second step of the upgrade tutorial. It does nothing unless the upgrade tutorial is current
    /// and at step 1, which is where the bag-opening step leaves it.
    /// </summary>
    public void FinishTutorialUpgradeHopeStep(Action success, string itemId, int goldCost)
    {
      if(GetCurrentTutorial() != Tutorials.METAGAME_UPGRADE_TUTORIAL) {
        return;
      }
      if(GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) != 1) {
        return;
      }
      // Coins and the item upgrade are applied locally right after the request is queued, without
      // waiting for the reply; only success waits for it. Example: 500 coins with goldCost 120
      // leaves 380.
      FinishTutorialStep(
        Tutorials.METAGAME_UPGRADE_TUTORIAL, 1, success);
        _playerCache.SetCoins(_playerCache.Coins - goldCost);
        _playerInventory.UpgradeItem(itemId);
    }

    public void FinishTutorialOpenBagStep(
        bool forceOpen, 
        int index, 
        Action<MetagameBagPrize> success, 
        Action<string, JsonObject> failure, SafeClock clock)
    {
      // First step of the upgrade tutorial. It acts only while that tutorial is current and at
      // step 0; a successful reply moves it to step 1, which FinishTutorialUpgradeHopeStep then
      // requires.
      if(GetCurrentTutorial() != Tutorials.METAGAME_UPGRADE_TUTORIAL) {
        return;
      }
      if(GetTutorialStep(Tutorials.METAGAME_UPGRADE_TUTORIAL) != 0) {
        return;
      }
      
      // The bag is opened only from the server reply; failures go to the caller's failure callback,
      // and forceOpen goes in as the server's useGem flag.
      FinishTutorialStepWithReward(TutorialUtils.GetTutorialId(
        Tutorials.METAGAME_UPGRADE_TUTORIAL),
        0,
        (data) => {
          // index is read when the reply arrives and must be a valid slot in MatchBags. The gem
          // cost comes from that bag's state at the clock's current time, is read before
          // CollectedPrize is called on the slot, and is deducted whatever forceOpen was.
          MetagameMatchBag matchBag = _bagCache.MatchBags[index];
          int gemsAmount = MetagameUtil.GetGemsAmountToForceOpen(matchBag.GetBagState(clock), matchBag.UnlockAt, _bagsConfig.GetMatchBagConfigWithType(matchBag.Type), clock);
          _playerCache.SetGems(_playerCache.Gems - gemsAmount);
          MetagameBagPrize prize = new MetagameBagPrize(data);
          _bagCache.CollectedPrize(index);
          _playerCache.UpdatePlayerWithBagPrize(prize);

          // Each EarnItem call notifies inventory observers itself; the extra NotifyObservers
          // after the loop fires even when the prize holds no items.
          foreach (BagItemPrize item in prize.Items)
          {
            _playerInventory.EarnItem(item.Key, item.Quantity);
          }
          _playerInventory.NotifyObservers();

          if (success != null)
            success(prize);
        },
        failure, 
        forceOpen);
        
    }

    /// <summary>
    /// The cache moves to step + 1 before the request is queued, and no failure handler is passed,
    /// so a rejected request leaves the local step advanced. Example: step 2 stores 3 and sends
    /// {"id": id, "step": 3}.
    /// </summary>
    public void FinishTutorialStep(string id, int step, Action success)
    {
        var parameters = new JsonObject();
        parameters["id"] = id;
        parameters["step"] = step + 1;
        _tutorialCache.SetTutorialStep(id, step + 1);
        _queue.Request(
          "metagame.playerHandler.finishTutorialStep",
          () => parameters,
          (data) => {
            if(success != null)
            {
                success();
            } 
          },
          null, 
          true);
    }

    /// <summary>
    /// Writes the step the same way as FinishTutorialStep and adds a useGem flag to the request.
    /// The raw reply goes to success, and errors go to failure when one is given.
    /// </summary>
    public void FinishTutorialStepWithReward(string id, int step, Action<JsonObject> success, Action<string, JsonObject> failure = null, bool useGems = false)
    {
        var parameters = new JsonObject();
        parameters["id"] = id;
        parameters["step"] = step + 1;
        parameters["useGem"] = useGems;
        _tutorialCache.SetTutorialStep(id, step + 1);
        _queue.Request(
          "metagame.playerHandler.finishTutorialStep",
          () => parameters,
          (data) => {
            if(success != null)
            {
                success(data);  
            } 
          },
          (s, o) => { 
            if(failure != null) {
              failure(s, o);
            }
          }, 
          true);
    }

    /// <summary>
    /// Builds a TutorialPrize from the reply before success sees it: the chest object becomes a
    /// MetagameBagPrize, and trophies, hardCurrency and softCurrency are read as integers.
    /// </summary>
    public void FinishTutorialStepWithReward(string id, int step, Action<TutorialPrize> success, Action<string, JsonObject> failure = null, bool useGems = false)
    {
        var parameters = new JsonObject();
        parameters["id"] = id;
        parameters["step"] = step + 1;
        parameters["useGem"] = useGems;
        _tutorialCache.SetTutorialStep(id, step + 1);
        _queue.Request(
          "metagame.playerHandler.finishTutorialStep",
          () => parameters,
          (data) => {
            var prize = new TutorialPrize();
            prize.Chest = new MetagameBagPrize(data.Get<JsonObject>("chest"));
            prize.Trophies = data.Get<int>("trophies");
            prize.HardCurrency = data.Get<int>("hardCurrency");
            prize.SoftCurrency = data.Get<int>("softCurrency");

            if(success != null)
            {
                success(prize);  
            } 
          },
          (s, o) => { 
            if(failure != null) {
              failure(s, o);
            }
          }, 
          true);
    }

    public Tutorials GetCurrentTutorial()
    {
        return _tutorialCache.GetCurrentTutorial();
    }

    public bool GetLostTutorialMatch()
    {
      return _tutorialCache.LostTutorialMatch;
    }

    public void SetLostTutorialMatch(bool value)
    {
        _tutorialCache.LostTutorialMatch = value;
    }
}
