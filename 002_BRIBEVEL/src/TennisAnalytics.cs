/*
 * Turns shop, match, matchmaking, bag, card, training camp, tutorial and menu actions into named
 * analytics events. Each public method builds a string-keyed parameter dictionary and passes it to
 * SendEvent, which forwards it to BRIBEVEL.Modules.Analytics.LogEvent. Many values are read live
 * from the injected player, inventory and bag caches, so they show state at the moment of the
 * call. Spending events rebuild the "old" balance by adding the price back to the current one.
 * Three typed memories carry context between calls: SetMatchMemory, PressedEnterTour and
 * SetPracticeMemory store values that later events read, and the Reset methods clear them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DesperateDevs.Utils;
using Entitas;
using Entitas.VisualDebugging.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Implements both the shop and the general analytics interfaces on one object, so purchase events
/// and gameplay events share the same caches, memories and SendEvent path.
/// </summary>
public class TennisAnalytics : IShopTennisAnalytics, ITennisAnalytics {

    /// <summary>
    /// Player cache queried at event time for gems, coins, trophies, match count, public id and the
    /// highest unlocked tour; values therefore reflect whatever the cache holds when the method
    /// runs.
    /// </summary>
    private IMetagamePlayerCacheReadonly _playerCache;
    /// <summary>
    /// Inventory cache used to snapshot owned cards, the equipped deck and single card details via
    /// GetPlayerItemInfo.
    /// </summary>
    private IPlayerInventoryCacheReadonly _inventoryCache;
    /// <summary>
    /// Bag cache, read only by ClickedHome for free bag availability, unlocking state and empty
    /// slots.
    /// </summary>
    private IMetagameBagCacheReadonly _bagCache;
    /// <summary>
    /// Tour config passed to _playerCache.HighestUnlockedTour by most events to resolve the highest
    /// unlocked tour number.
    /// </summary>
    private MetagameTourConfig _tourConfig;
    /// <summary>
    /// Bags config, read only by ClickedHome to get the victories needed to unlock a victory bag.
    /// </summary>
    private MetagameBagsConfig _bagsConfig;

    #region Memory
    private AnalyticsIntegerCounter<AnalyticsMemory<int>> _tempCounter;
    /// <summary>
    /// Integer memory holding the keys "tour", "gameId", "tutorialStage" and the four practice keys
    /// written by SetPracticeMemory.
    /// </summary>
    private AnalyticsMemory<int> _intMemory;
    /// <summary>
    /// Float memory holding the "startTimestamp" and "matchmakingTimestamp" readings of
    /// Time.realtimeSinceStartup, used to compute elapsed seconds.
    /// </summary>
    private AnalyticsMemory<float> _floatMemory;
    private AnalyticsMemory<bool> _boolMemory;
    /// <summary>
    /// String memory holding "matchId" and "opponentId", written by SetMatchMemory and read by the
    /// in-match events.
    /// </summary>
    private AnalyticsMemory<string> _stringMemory;
    #endregion

    #region ShopTennisAnalytics
    /// <summary>
    /// Only purchase kind with a gold price. Old balances are computed as the current cache value
    /// plus the price, so the figures are correct only if the cache already reflects the payment
    /// when this is called.
    /// </summary>
    public void BuyUpgrade(string itemId, int priceGold, int priceGems, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "Upgrade");
        parameters.Add("Successful", true);
        // The helper adds to and returns the same dictionary instance, so the reassignment keeps
        // the same reference.
        parameters = AddCurrencyChangeParameters(priceGold, priceGems, parameters);

        BuyItem (itemId, priceGold, priceGems, sourceLocation, parameters);
    }
    /// <summary>
    /// Card purchases cost gems only, so 0 is passed as the gold price both to the currency helper
    /// and to BuyItem, which makes PlayerSoftOld equal to PlayerSoftNew.
    /// </summary>
    public void BuyCard(string itemId, int priceGems, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "Card");
        parameters = AddCurrencyChangeParameters(0, priceGems, parameters);
        parameters.Add("Successful", true);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Same shape as BuyCard but tagged "Consumable"; gold is fixed at 0.
    /// </summary>
    public void BuyConsumable(string itemId, int priceGems, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "Consumable");
        parameters = AddCurrencyChangeParameters(0, priceGems, parameters);
        parameters.Add("Successful", true);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Reports paying gems to force a bag open. It shares the "BuyItem" event name and is told
    /// apart only by Kind "ForceOpenBag".
    /// </summary>
    public void BuyBagForcedOpen(string itemId, int priceGems, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "ForceOpenBag");
        parameters.Add("Successful", true);
        parameters = AddCurrencyChangeParameters(0, priceGems, parameters);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Bag purchase tagged "Bag"; like the other gem-only purchases, the soft currency fields stay
    /// unchanged because the gold price is 0.
    /// </summary>
    public void BuyBag(string itemId, int priceGems, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "Bag");
        parameters.Add("Successful", true);
        parameters = AddCurrencyChangeParameters(0, priceGems, parameters);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Gold bought with gems. Only the gem spend is reflected in the balances, since the gold price
    /// passed in is 0.
    /// </summary>
    public void BuyGold(string itemId, int priceGems, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "Gold");
        parameters.Add("Successful", true);
        parameters = AddCurrencyChangeParameters(0, priceGems, parameters);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Failed upgrade. No currency fields are added, and the caller's reason string is carried in
    /// "Reason". The gold and gem prices still go to BuyItem as PriceSoft and PriceHard.
    /// </summary>
    public void CancelBuyUpgrade(string itemId, int priceGold, int priceGems, string reason, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("Kind", "Upgrade");
        parameters.Add("Successful", false);
        parameters.Add("Reason", reason);

        BuyItem (itemId, priceGold, priceGems, sourceLocation, parameters);
    }
    /// <summary>
    /// Failed card purchase. Unlike the successful BuyCard it also carries "IsNewCard" set to false
    /// and a "Reason". It sends no balance fields.
    /// </summary>
    public void CancelBuyCard(string itemId, int priceGems, string reason, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();

        parameters.Add("IsNewCard", false);
        parameters.Add("Kind", "Card");
        parameters.Add("Successful", false);
        parameters.Add("Reason", reason);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Failed consumable purchase. Carries the same "IsNewCard" false flag as CancelBuyCard, plus
    /// the reason.
    /// </summary>
    public void CancelBuyConsumable(string itemId, int priceGems, string reason, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();
        parameters.Add("IsNewCard", false);
        parameters.Add("Kind", "Consumable");
        parameters.Add("Successful", false);
        parameters.Add("Reason", reason);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Failed bag purchase with Successful false and the reason, and no balance fields.
    /// </summary>
    public void CancelBuyBag(string itemId, int priceGems, string reason, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();

        parameters.Add("Kind", "Bag");
        parameters.Add("Successful", false);
        parameters.Add("Reason", reason);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Failed forced bag opening, reported under the same "BuyItem" event as a success but with
    /// Successful false.
    /// </summary>
    public void CancelBuyBagForcedOpen(string itemId, int priceGems, string reason, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();

        parameters.Add("Kind", "ForceOpenBag");
        parameters.Add("Successful", false);
        parameters.Add("Reason", reason);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Failed gold purchase, reported with its gem price and reason.
    /// </summary>
    public void CancelBuyGold(string itemId, int priceGems, string reason, string sourceLocation)
    {
        var parameters = new Dictionary<string, object>();

        parameters.Add("Kind", "Gold");
        parameters.Add("Successful", false);
        parameters.Add("Reason", reason);

        BuyItem (itemId, 0, priceGems, sourceLocation, parameters);
    }

    /// <summary>
    /// Shared tail for every purchase and cancel method: adds item, prices, location and highest
    /// unlocked tour, then sends "BuyItem". Dictionary.Add throws ArgumentException on a duplicate
    /// key, so a caller must not have put any of these five keys in already. Every caller here
    /// passes a fresh dictionary that lacks them.
    /// </summary>
    private void BuyItem(string itemId, int priceGold, int priceGems, string sourceLocation, Dictionary<string, object> parameters)
    {
        parameters.Add("ItemId", itemId);
        parameters.Add("PriceHard", priceGems);
        parameters.Add("PriceSoft", priceGold);
        parameters.Add("Location", sourceLocation);
        parameters.Add("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("BuyItem", parameters);
    }

    /// <summary>
    /// Rebuilds pre-purchase balances from post-purchase ones. For example, after a 300 gold and 10
    /// gem upgrade the cache holds Coins 1200 and Gems 40, so PlayerSoftOld is 1500 and
    /// PlayerHardOld is 50. The prices are added as given, so a negative price would make the old
    /// balance lower than the new one.
    /// </summary>
    private Dictionary<string, object> AddCurrencyChangeParameters(int priceGold, int priceGems, Dictionary<string, object> parameters)
    {
        parameters.Add("PlayerHardNew", _playerCache.Gems);
        parameters.Add("PlayerHardOld",  _playerCache.Gems+priceGems);
        parameters.Add("PlayerSoftNew", _playerCache.Coins);
        parameters.Add("PlayerSoftOld", _playerCache.Coins+priceGold);

        return parameters;
    }

    /// <summary>
    /// Sends a snapshot of currencies, owned cards, highest tour and trophies under
    /// "StoreContents".
    /// </summary>
    public void StoreContents()
    {
        var parameters = GetStoreParameters ();

        SendEvent("StoreContents", parameters);
    }

    /// <summary>
    /// Same snapshot as StoreContents plus the entry location. Adding "Location" is safe because
    /// GetStoreParameters returns a new dictionary without that key.
    /// </summary>
    public void EnteredStore(string sourceLocation)
    {
        var parameters = GetStoreParameters ();
        parameters.Add ("Location", sourceLocation);

        SendEvent("EnteredStore", parameters);
    }

    /// <summary>
    /// Builds a new dictionary on every call, so callers may add keys to it. PlayerCards lists the
    /// whole inventory as "id:copies:level" entries joined by "|".
    /// </summary>
    private Dictionary<string, object> GetStoreParameters()
    {
        return new Dictionary<string, object> {
            { "PlayerHardCurrency", _playerCache.Gems },
            { "PlayerSoftCurrency", _playerCache.Coins },
            { "AvailableCardsInStore", "NotImplemented" },
            { "PlayerCards", StringfyInventoryCards(_inventoryCache.Inventory.Values) },
            { "HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber },
            { "TotalTrophies", _playerCache.Trophies }
        };
    }
    #endregion

    #region TennisAnalytics
    /// <summary>
    /// Besides storing the caches and configs, the constructor writes the player's public id into
    /// the global BRIBEVEL.PlayerProfile.PlayerId. Creating another instance therefore overwrites
    /// that value.
    /// </summary>
    public TennisAnalytics(Player player, IMetagamePlayerCacheReadonly playerCache, IPlayerInventoryCacheReadonly inventoryCache, IMetagameBagCacheReadonly bagCache, MetagameTourConfig tourConfig, MetagameBagsConfig bagsConfig)
    {
        BRIBEVEL.PlayerProfile.PlayerId = player.PublicId;
        _playerCache = playerCache;
        _inventoryCache = inventoryCache;
        _bagCache = bagCache;
        _tourConfig = tourConfig;
        _bagsConfig = bagsConfig;

        // All memories start empty here; the match, practice and tutorial values become available
        // only after their Set methods run.
        _tempCounter = new AnalyticsIntegerCounter<AnalyticsMemory<int>>();
        _intMemory = new AnalyticsMemory<int>();
        _floatMemory = new AnalyticsMemory<float>();
        _boolMemory = new AnalyticsMemory<bool>();
        _stringMemory = new AnalyticsMemory<string>();
    }

    #region Memory
    /// <summary>
    /// Must run before the in-match events (hits, points, win or loss, leave, reconnect, trophies,
    /// rematch). They read the match id, opponent id, tour and start time from these memories. The
    /// short gameId is widened to int for storage.
    /// </summary>
    public void SetMatchMemory(int tourNumber, string matchId, short playerGameId, string opponentPublicId)
    {
        _stringMemory.Set("matchId", matchId);
        _stringMemory.Set("opponentId", opponentPublicId);
        _intMemory.Set("tour", tourNumber);
        _intMemory.Set("gameId", playerGameId);
        // Time.realtimeSinceStartup is the seconds since startup and ignores time scale.
        // WonMatchEvent, LostMatchEvent and the tutorial match results subtract this reading to
        // get the match length.
        _floatMemory.Set("startTimestamp", Time.realtimeSinceStartup);
    }

    /// <summary>
    /// Stores the stage that TutorialHitBall and TutorialPointHappenedEvent later attach as
    /// "TutorialStage".
    /// </summary>
    public void SetOnboardMemory(int stage)
    {
        _intMemory.Set("tutorialStage", stage);
    }
    #endregion

    #region Matches
    /// <summary>
    /// Tour comes from the argument rather than match memory, so this event does not depend on
    /// SetMatchMemory. Handedness is sent inverted: PlayerRightHanded is the negation of
    /// LeftHanded.
    /// </summary>
    public void StartMatchEvent(int tourNumber, string matchId, PlayerGameplayProfile playerProfile, PlayerGameplayProfile opponentProfile)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", tourNumber);
        PhysicsAttributes physics = playerProfile.Attributes;
        parameters.Add ("PlayerTrophies", playerProfile.Trophies);
        parameters.Add ("PlayerRightHanded", !physics.LeftHanded);
        parameters.Add ("PlayerHeight", physics.Height);
        parameters.Add ("PlayerSpeed", physics.CharacterSpeed);
        parameters.Add ("PlayerRespTime", physics.ResponseTime);
        parameters.Add ("PlayerRecovTime", physics.RecoverTimeAttributes.MaxRecoverTime);
        parameters.Add ("PlayerDeck", StringfyGameplayCards(playerProfile.EquippedItems));
        parameters.Add ("OpponentDeck", StringfyGameplayCards(opponentProfile.EquippedItems));
        PhysicsAttributes opponentPhysics = opponentProfile.Attributes;
        parameters.Add ("OpponentTrophies", opponentProfile.Trophies);
        // Opponent id is taken from the profile's PlayerId here, while TutorialStartMatch uses the
        // profile's Id.
        parameters.Add ("OpponentId", opponentProfile.PlayerId);
        parameters.Add ("OpponentRightHanded", !opponentPhysics.LeftHanded);
        parameters.Add ("OpponentHeight", opponentPhysics.Height);
        parameters.Add ("OpponentSpeed", opponentPhysics.CharacterSpeed);
        parameters.Add ("OpponentRespTime", opponentPhysics.ResponseTime);
        parameters.Add ("OpponentRecovTime", opponentPhysics.RecoverTimeAttributes.MaxRecoverTime);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("StartMatch", parameters);

        // "StartMatchFirst" is sent in addition to "StartMatch" only while the cache reports
        // TotalMatches of 0. It reuses the same dictionary, so both events carry identical
        // parameters.
        if (_playerCache.TotalMatches == 0)
        {
            SendEvent ("StartMatchFirst", parameters);
        }
    }

    /// <summary>
    /// Regular stroke: all fields come from GetHitBallEventParameters, and the "IsService" key is
    /// absent.
    /// </summary>
    public void HitBallEvent(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, Vector3 swipeDirection, float swipeLength, Vector3 targetPosition, Vector3 landPosition, bool ballWillLandInbounds, Vector3 opponentPosition, Vector3 playerPosition)
    {
        Dictionary<string, object> parameters = GetHitBallEventParameters (
            scoreVariables, ballScore, swipeNormalizedSpeed, swipeDirection, swipeLength, 
            targetPosition, landPosition, ballWillLandInbounds, opponentPosition, playerPosition);

        SendEvent("HitBall", parameters);
    }

    /// <summary>
    /// Serve variant of the same "HitBall" event. It adds IsService true and marks a second serve
    /// when serveCount is above 0. For example, serveCount 0 gives IsSecondService false, and 1
    /// gives true.
    /// </summary>
    public void ServeBallEvent(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, Vector3 swipeDirection, float swipeLength, Vector3 targetPosition, Vector3 landPosition, bool ballWillLandInbounds, Vector3 opponentPosition, Vector3 playerPosition, int serveCount)
    {
        Dictionary<string, object> parameters = GetHitBallEventParameters (
            scoreVariables, ballScore, swipeNormalizedSpeed, swipeDirection, swipeLength, 
            targetPosition, landPosition, ballWillLandInbounds, opponentPosition, playerPosition);
        parameters.Add ("IsService", true);
        parameters.Add ("IsSecondService", serveCount > 0);

        SendEvent("HitBall", parameters);
    }

    /// <summary>
    /// Combines live cache values, match memory (opponent, match id, tour) and the caller's stroke
    /// data. Score fields come from the ball score component, and distance, height and speed come
    /// from the score variables. Vector3 positions and directions are stored as values, not as
    /// strings.
    /// </summary>
    private Dictionary<string, object> GetHitBallEventParameters(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, Vector3 swipeDirection, float swipeLength, Vector3 targetPosition, Vector3 landPosition, bool ballWillLandInbounds, Vector3 opponentPosition, Vector3 playerPosition)
    {
        return new Dictionary<string, object> {
            { "PlayerId", _playerCache.PublicId },
            { "OpponentId", _stringMemory.Get("opponentId") },
            { "MatchId", _stringMemory.Get("matchId") },
            { "MatchCount", _playerCache.TotalMatches },
            { "Tour", _intMemory.Get("tour") },
            { "HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber },
            { "Score", ballScore.Score },
            { "ScoreSpeed", ballScore.ScoreSpeed },
            { "ScoreDistance", ballScore.ScoreDistance },
            { "ScoreHeight", ballScore.ScoreHeight },
            { "ScoreHandicapTime", ballScore.ScoreHandicapTime },
            { "Distance", scoreVariables.StrokeDistance },
            { "BallHeight", scoreVariables.BallHeight },
            { "BallSpeed", scoreVariables.BallSpeedAtStrokePosition },
            { "PlayerPosition", playerPosition },
            { "OpponentPosition", opponentPosition },
            { "SwipeSpeed", swipeNormalizedSpeed },
            { "SwipeDirection", swipeDirection },
            { "SwipeLength", swipeLength },
            { "TargetPosition", targetPosition },
            { "BallLandingPosition", landPosition },
            { "BallLandedInbounds", ballWillLandInbounds }
        };
    }

    /// <summary>
    /// Uses indexer assignment, so repeated keys would overwrite rather than throw. Opponent
    /// positions are flattened into one "|" separated string, while the player's position and the
    /// tap target stay as Vector3 values.
    /// </summary>
    public void TapToMoveEvent(Vector3 currentPosition, Vector3 targetPosition, Vector3[] opponentPositions)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["PlayerInitialPosition"] = currentPosition;
        parameters ["OpponentPositions"] = this.Stringfy<Vector3> (opponentPositions);
        parameters ["InputPosition"] = targetPosition;
        SendEvent("TapToMove", parameters);
    }

    /// <summary>
    /// The event name depends only on whether the winning team equals the player's team.
    /// "PointType" carries the caller's winnerPoint flag unchanged.
    /// </summary>
    public void PointHappenedEvent(Team winnerTeam, Team playerTeam, bool winnerPoint)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", _stringMemory.Get("matchId"));
        parameters.Add ("PointType", winnerPoint);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _intMemory.Get("tour"));
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        string eventName = "LostPoint";
        if (winnerTeam == playerTeam) {
            eventName = "WonPoint";
        }

        SendEvent(eventName, parameters);
    }

    /// <summary>
    /// Elapsed time is the seconds since SetMatchMemory stored "startTimestamp". For example, a
    /// start at 100.5 and a call at 280.5 gives 180. The same dictionary is sent twice, as
    /// "WonMatch" and then "MatchFinished".
    /// </summary>
    public void WonMatchEvent(float opponentScore)
    {
        string matchId = _stringMemory.Get("matchId");
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get("startTimestamp");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", matchId);
        parameters.Add ("OpponentScore", opponentScore);
        parameters.Add ("ElapsedTime", elapsedTime);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _intMemory.Get("tour"));
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("WonMatch", parameters);
        SendEvent("MatchFinished", parameters);
    }

    /// <summary>
    /// Mirror of WonMatchEvent that reports the player's own score under "MyScore". It also sends
    /// the same dictionary as both "LostMatch" and "MatchFinished".
    /// </summary>
    public void LostMatchEvent(float playerScore)
    {
        string matchId = _stringMemory.Get("matchId");
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get("startTimestamp");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MyScore", playerScore);
        parameters.Add ("ElapsedTime", elapsedTime);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _intMemory.Get("tour"));
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("LostMatch", parameters);
        SendEvent("MatchFinished", parameters);
    }

    /// <summary>
    /// Elapsed time is measured from "matchmakingTimestamp", which PressedEnterTour stores, not
    /// from the match start. The tour comes from the argument.
    /// </summary>
    public void EnteredMatchFromMatchmaking(int tourNumber, string matchId)
    {
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get("matchmakingTimestamp");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["MatchCount"] = _playerCache.TotalMatches;
        parameters ["Tour"] = tourNumber;
        parameters ["ElapsedTime"] = elapsedTime;

        SendEvent("EnteredMatchFromMatchmaking", parameters);
    }

    /// <summary>
    /// Reported under the event name "UserLeftMatch", using the match id and tour from memory.
    /// </summary>
    public void UserMinimizedMatch()
    {
        string matchId = _stringMemory.Get("matchId");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _intMemory.Get ("tour"));

        SendEvent("UserLeftMatch", parameters);
    }

    /// <summary>
    /// Same three parameters as UserMinimizedMatch, sent as "UserReconnectedToMatch".
    /// </summary>
    public void UserReconnectedToMatch()
    {
        string matchId = _stringMemory.Get("matchId");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _intMemory.Get ("tour"));

        SendEvent("UserReconnectedToMatch", parameters);
    }

    /// <summary>
    /// Sent as "UserLostConnectionToMatch" with the stored match id and tour.
    /// </summary>
    public void UserDisconnectedFromMatch()
    {
        string matchId = _stringMemory.Get("matchId");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _intMemory.Get ("tour"));

        SendEvent("UserLostConnectionToMatch", parameters);
    }
    #endregion

    #region Matchmaking
    /// <summary>
    /// No parameters, so SendEvent forwards null.
    /// </summary>
    public void PressedPlayOnMainMenu()
    {
        SendEvent("PressedPlayOnMain");
    }

    /// <summary>
    /// Starts the matchmaking timer before building the event. EnteredMatchmaking,
    /// PressedCancelMatchmaking, MinimizedMatchmaking and EnteredMatchFromMatchmaking all measure
    /// from this stored time, and a second call restarts it.
    /// </summary>
    public void PressedEnterTour(int entryFee, int coinsInWallet, int tourNumber, int totalTrophies, int trophiesGainIfWin)
    {
        _floatMemory.Set ("matchmakingTimestamp", Time.realtimeSinceStartup);

        Dictionary<string, object> parameters = new Dictionary<string, object> ();

        parameters.Add ("EntryFee", entryFee);
        parameters.Add ("CoinsInWallet", coinsInWallet);
        parameters.Add ("Tour", tourNumber);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);
        parameters.Add ("TotalTrophies", totalTrophies);
        parameters.Add ("TrophiesGainIfWin", trophiesGainIfWin);

        SendEvent("PressedEnterTour", parameters);
    }

    /// <summary>
    /// Reports only the seconds since PressedEnterTour.
    /// </summary>
    public void EnteredMatchmaking(int tourNumber)
    {
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get ("matchmakingTimestamp");

        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["ElapsedTime"] = elapsedTime;

        SendEvent ("EnteredMatchmaking", parameters);
    }

    /// <summary>
    /// Seconds from PressedEnterTour until the player cancelled, sent as
    /// "PressedCancelOnMatchmaking".
    /// </summary>
    public void PressedCancelMatchmaking()
    {
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get ("matchmakingTimestamp");

        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["ElapsedTime"] = elapsedTime;

        SendEvent ("PressedCancelOnMatchmaking", parameters);
    }

    /// <summary>
    /// Seconds from PressedEnterTour until the app was minimized during matchmaking.
    /// </summary>
    public void MinimizedMatchmaking() {
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get ("matchmakingTimestamp");

        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["ElapsedTime"] = elapsedTime;
        
        SendEvent ("MinimizedOnMatchmaking", parameters);
    }

    /// <summary>
    /// Passes the caller's error text through unchanged as "Error".
    /// </summary>
    public void MatchmakingError(string error) {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["Error"] = error;

        SendEvent("ErrorOnMatchmaking", parameters);
    }
    #endregion

    #region Promotion
    public void AskedToUpdate()
    {
        SendEvent("AskedToUpdate");
    }

    /// <summary>
    /// All three values come from the caller; nothing is read from the caches.
    /// </summary>
    public void TourUnlocked(int tourNumber, int trophiesRequired, int totalTrophies)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("Tour", tourNumber);
        parameters.Add ("TrophiesRequired", trophiesRequired);
        parameters.Add ("TotalTrophies", totalTrophies);

        SendEvent("TourUnlocked", parameters);
    }

    /// <summary>
    /// Same parameters as TourUnlocked, sent under "TourLocked".
    /// </summary>
    public void TourLocked(int tourNumber, int trophiesRequired, int totalTrophies)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("Tour", tourNumber);
        parameters.Add ("TrophiesRequired", trophiesRequired);
        parameters.Add ("TotalTrophies", totalTrophies);

        SendEvent("TourLocked", parameters);
    }

    #endregion

    #region Currency
    /// <summary>
    /// "BalanceAfter" is read from the cache, so it is correct only if the coin change is already
    /// applied. OpenFreeBag, OpenVictoryBag and OpenBag also call this internally.
    /// </summary>
    public void CoinsVariation(int delta, string kind)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BalanceAfter", _playerCache.Coins);
        parameters.Add ("Delta", delta);
        parameters.Add ("Kind", kind);

        SendEvent("SoftCurrencyVar", parameters);
    }

    /// <summary>
    /// Gem counterpart of CoinsVariation: the balance comes from the cache, and the delta and kind
    /// come from the caller.
    /// </summary>
    public void GemsVariation(int delta, string kind)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BalanceAfter", _playerCache.Gems);
        parameters.Add ("Delta", delta);
        parameters.Add ("Kind", kind);

        SendEvent("HardCurrencyVar", parameters);
    }

    /// <summary>
    /// Unlike the currency variations, the balance is passed in rather than read from the cache.
    /// The tour is taken from match memory.
    /// </summary>
    public void TrophiesVariation (int balanceAfter, int delta) {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BalanceAfter", balanceAfter);
        parameters.Add ("Delta", delta);
        parameters.Add ("Tour", _intMemory.Get("tour"));

        SendEvent ("TrophyVar", parameters);
    }
    #endregion

    #region App

    public void StartSession()
    {
        SendEvent("TennisStartSession");
    }

    #endregion

    #region Bags
    /// <summary>
    /// Sends up to three events in order: a coin variation always, even for 0 coins, then a gem
    /// variation only when hardCurrency is above 0, and finally "OpenFreeBag". Cards are listed as
    /// "key:quantity|..." entries.
    /// </summary>
    public void OpenFreeBag(int softCurrency, int hardCurrency, List<BagItemPrize> cards)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("SoftCurrency", softCurrency);
        parameters.Add ("HardCurrency", hardCurrency);
        parameters.Add ("Cards", StringfyCards(cards));
        // A new PlayerTotalBagsOpen is created for each call; the value logged is whatever
        // OpenedFreeBag returns for the player's public id.
        parameters.Add ("TotalFreeBagsOpened", new PlayerTotalBagsOpen().OpenedFreeBag(_playerCache.PublicId));
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour(_tourConfig).TourNumber);

        CoinsVariation(softCurrency, "FreeBag");
        if (hardCurrency > 0) {
            GemsVariation (hardCurrency, "FreeBag");
        }
        SendEvent("OpenFreeBag", parameters);
    }

    /// <summary>
    /// Same flow as OpenFreeBag, using the victory bag counter and the "VictoryBag" kind.
    /// </summary>
    public void OpenVictoryBag(int softCurrency, int hardCurrency, List<BagItemPrize> cards)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("SoftCurrency", softCurrency);
        parameters.Add ("HardCurrency", hardCurrency);
        parameters.Add ("Cards", StringfyCards(cards));
        parameters.Add ("TotalVictoryBagsOpened", new PlayerTotalBagsOpen().OpenedVictoryBag(_playerCache.PublicId));
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour(_tourConfig).TourNumber);

        CoinsVariation(softCurrency, "VictoryBag");
        if (hardCurrency > 0) {
            GemsVariation (hardCurrency, "VictoryBag");
        }
        SendEvent("OpenVictoryBag", parameters);
    }

    /// <summary>
    /// The tour comes from the argument, while the match id comes from match memory.
    /// </summary>
    public void IncrementVictoryBag(int tour, int remainingVictories)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("MatchId", _stringMemory.Get("matchId"));
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", tour);
        parameters.Add ("RemainingNecessaryVictories", remainingVictories);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour(_tourConfig).TourNumber);

        SendEvent("IncrementVictoryBag", parameters);
    }

    /// <summary>
    /// Shares the "BuyOpenBagNow" event name with the successful path and adds Successful false and
    /// the reason.
    /// </summary>
    public void CancelBuyOpenBagNow(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened, string reason)
    {
        Dictionary<string, object> parameters = GetOpenBagParameters (bagType, tour, secondsRemaining, initialSeconds, gemsPrice, hasAnyOtherBagBeingOpened);
        parameters.Add ("Successful", false);
        parameters.Add ("Reason", reason);

        SendEvent("BuyOpenBagNow", parameters);
    }

    /// <summary>
    /// Successful buy-now event. The gem price is added back to the current gems to give the old
    /// balance.
    /// </summary>
    public void BuyOpenBagNow(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened)
    {
        Dictionary<string, object> parameters = GetOpenBagParameters (bagType, tour, secondsRemaining, initialSeconds, gemsPrice, hasAnyOtherBagBeingOpened);
        parameters.Add ("Successful", true);

        SendEvent("BuyOpenBagNow", parameters);
    }

    /// <summary>
    /// Returns a new dictionary so both callers can add their own keys. For example, Gems 25 after
    /// a 15 gem price gives PlayerHardOld 40. Tour is kept as the caller's string.
    /// </summary>
    private Dictionary<string, object> GetOpenBagParameters(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened)
    {
        return new Dictionary<string, object>{
            { "BagType", bagType },
            { "Tour", tour },
            { "SecondsRemaining", secondsRemaining }, 
            { "InitialSeconds", initialSeconds },
            { "PlayerHardOld",  _playerCache.Gems+gemsPrice},
            { "PlayerHardNew", _playerCache.Gems },
            { "Price", gemsPrice },
            { "HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber },
            { "HasAnyOtherBagBeingOpened", hasAnyOtherBagBeingOpened },
            { "TotalBagsOpened", new PlayerTotalBagsOpen().GetMatchBagsOpened(_playerCache.PublicId)}
        };
    }

    /// <summary>
    /// Reports a newly received bag with its type and tour, plus the highest unlocked tour from the
    /// cache.
    /// </summary>
    public void NewBag(string bagType, string tour)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BagType", bagType);
        parameters.Add ("Tour", tour);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("NewBag", parameters);
    }

    /// <summary>
    /// Same parameters as NewBag, sent as "StartOpeningBag".
    /// </summary>
    public void StartOpeningBag(string bagType, string tour)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BagType", bagType);
        parameters.Add ("Tour", tour);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("StartOpeningBag", parameters);
    }

    /// <summary>
    /// Sends no event; it only calls OpenedMatchBag on a new PlayerTotalBagsOpen with the player's
    /// public id.
    /// </summary>
    public void IncrementOpenedMatchBagCount()
    {
        new PlayerTotalBagsOpen().OpenedMatchBag (_playerCache.PublicId);
    }

    /// <summary>
    /// Snapshots balances and the whole inventory after the bag's contents are granted, alongside
    /// the acquired and unlocked card lists. Like OpenFreeBag, it always sends a coin variation,
    /// sends a gem variation only for more than 0 gems, and sends "OpenBag" last.
    /// </summary>
    public void OpenBag(string bagType, string Tour, int acquiredHard, int acquiredSoft, List<BagItemPrize> acquiredCards, List<BagItemPrize> unlockedCards, long secondsRemaining, long initialSeconds)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BagType", bagType);
        parameters.Add ("Tour", Tour);
        parameters.Add ("AcquiredHard", acquiredHard);
        parameters.Add ("AcquiredSoft", acquiredSoft);
        parameters.Add ("PlayerHardNew", _playerCache.Gems);
        parameters.Add ("PlayerSoftNew", _playerCache.Coins);
        parameters.Add ("PlayerCardsNew", StringfyInventoryCards(_inventoryCache.Inventory.Values));
        parameters.Add ("AcquiredCards", StringfyCards(acquiredCards));
        parameters.Add ("UnlockedCards", StringfyCards(unlockedCards));
        parameters.Add ("SecondsRemaining", secondsRemaining);
        parameters.Add ("InitialSeconds", initialSeconds);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);
        parameters.Add ("TotalBagsOpened", new PlayerTotalBagsOpen().GetMatchBagsOpened(_playerCache.PublicId));

        CoinsVariation (acquiredSoft, "MatchBag");
        if (acquiredHard > 0) {
            GemsVariation (acquiredHard, "MatchBag");
        }

        SendEvent ("OpenBag", parameters);
    }

    public void BagSlotsAreFull()
    {
        SendEvent ("BagSlotsFull");
    }

    #endregion

    #region Cards

    /// <summary>
    /// Assumes the inventory cache already holds the upgraded card. CardLevelOld is derived as the
    /// current level minus one, so a card now at level 5 reports 4 to 5. The item returned by
    /// GetPlayerItemInfo is used without a null check.
    /// </summary>
    public void UpgradeCard(string itemId, int coinsPrice, int gemsPrice)
    {
        PlayerItemInfo playerCard = _inventoryCache.GetPlayerItemInfo (itemId);
        Dictionary<string, object> parameters = GetUpgradeCardParameters (itemId, coinsPrice, gemsPrice);
        parameters.Add ("Successful", true);
        parameters.Add ("CardLevelOld", playerCard.Level-1);
        parameters.Add ("CardLevelNew", playerCard.Level);

        SendEvent("UpgradeItem", parameters);
    }

    /// <summary>
    /// For a failed upgrade the level did not change, so the old and new level both equal the
    /// current level.
    /// </summary>
    public void CancelUpgradeCard(string itemId, int coinsPrice, int gemsPrice, string reason)
    {
        PlayerItemInfo playerCard = _inventoryCache.GetPlayerItemInfo (itemId);
        Dictionary<string, object> parameters = GetUpgradeCardParameters (itemId, coinsPrice, gemsPrice);
        parameters.Add ("Successful", false);
        parameters.Add ("Reason", reason);
        parameters.Add ("CardLevelOld", playerCard.Level);
        parameters.Add ("CardLevelNew", playerCard.Level);

        SendEvent("UpgradeItem", parameters);
    }

    /// <summary>
    /// Rebuilds both old balances by adding the prices to the current cache values, in the same way
    /// as AddCurrencyChangeParameters, but under different key names.
    /// </summary>
    private Dictionary<string, object> GetUpgradeCardParameters(string itemId, int coinsPrice, int gemsPrice)
    {
        return new Dictionary<string, object> {
            { "PlayerSoftCurrencyOld",  _playerCache.Coins+coinsPrice},
            { "PlayerSoftCurrencyNew", _playerCache.Coins },
            { "PlayerHardCurrencyOld",  _playerCache.Gems+gemsPrice},
            { "PlayerHardCurrencyNew", _playerCache.Gems },
            { "CardName", itemId },
            { "SoftCurrencyPrice", coinsPrice},
            { "HardCurrencyPrice", gemsPrice},
            { "HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber }
        };
    }

    /// <summary>
    /// Sends two encodings: the full inventory as "id:copies:level" and the equipped deck as
    /// "id:level".
    /// </summary>
    public void AllPlayerCards()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("AllCards", StringfyInventoryCards (_inventoryCache.Inventory.Values));
        parameters.Add ("PlayerDeck", StringfyDeckCards (_inventoryCache.Deck.Items.Values));

        SendEvent("AllPlayerCards", parameters);
    }

    #endregion

    #region TrainingCamp

    /// <summary>
    /// Reports entering the training camp with the highest tour and the trophy count read from the
    /// cache.
    /// </summary>
    public void TrainingCampEnter()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = _playerCache.HighestUnlockedTour (_tourConfig).TourNumber;
        parameters ["PlayerTrophies"] = _playerCache.Trophies;
        SendEvent("EnteredTrainingCamp", parameters);
    }

    /// <summary>
    /// All session numbers come from the caller. Reason is fixed to "PressedExit" to separate this
    /// case from the pause path, which sends the same event name.
    /// </summary>
    public void TrainingCampInterruptedOnExit(long elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints) {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = _playerCache.HighestUnlockedTour (_tourConfig).TourNumber;
        parameters ["PlayerTrophies"] = _playerCache.Trophies;
        parameters ["ElapsedTime"] = elapsedTime;
        parameters ["TotalPoints"] = totalPoints;
        parameters ["BallsWithPoints"] = ballsWithPoints;
        parameters ["BallsWithoutPoints"] = ballsWithoutPoints;
        parameters ["Reason"] = "PressedExit";

        SendEvent("TrainingCampInterrupted", parameters);
    }

    /// <summary>
    /// Has no arguments, so it reads the session numbers that SetPracticeMemory last stored.
    /// SetPracticeMemory must run first for these values to describe the current session, and
    /// ResetPracticeMemory clears them.
    /// </summary>
    public void TrainingCampInterruptedOnApplicationPause() {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = _playerCache.HighestUnlockedTour (_tourConfig).TourNumber;
        parameters ["PlayerTrophies"] = _playerCache.Trophies;
        parameters ["BallsWithPoints"] = _intMemory.Get("ballsWithPoints");
        parameters ["BallsWithoutPoints"] = _intMemory.Get("ballsWithoutPoints");
        parameters ["TotalPoints"] = _intMemory.Get("totalPoints");
        parameters ["ElapsedTime"] = _intMemory.Get("elapsedTime");
        parameters ["Reason"] = "ApplicationPause";

        SendEvent ("TrainingCampInterrupted", parameters);
    }

    /// <summary>
    /// The extra "TrainingCampScoredMoreThan600Points" event fires only for totals strictly above
    /// 600: 601 sends it and 600 does not. It carries no parameters and is sent after
    /// "TrainingCampEnd".
    /// </summary>
    public void TrainingCampEnd(long elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints)
    {   
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = _playerCache.HighestUnlockedTour (_tourConfig).TourNumber;
        parameters ["PlayerTrophies"] = _playerCache.Trophies;
        parameters ["ElapsedTime"] = elapsedTime;
        parameters ["TotalPoints"] = totalPoints;
        parameters ["BallsWithPoints"] = ballsWithPoints;
        parameters ["BallsWithoutPoints"] = ballsWithoutPoints;

        SendEvent ("TrainingCampEnd", parameters);
        if (totalPoints > 600) {
            SendEvent ("TrainingCampScoredMoreThan600Points");
        }
    }

    /// <summary>
    /// Every value comes from the caller; no memory or cache is read.
    /// </summary>
    public void TrainingCampHitBall(float ballSpeed, float ballSpeedOut, float distance, float ballHeight, Vector3 playerPos, Vector3 ballLandingPos, bool ballLandedInbounds, int ballPoints)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BallSpeed", ballSpeed);
        parameters.Add ("BallSpeedOut", ballSpeedOut);
        parameters.Add ("Distance", distance);
        parameters.Add ("BallHeight", ballHeight);
        parameters.Add ("PlayerPosition", playerPos);
        parameters.Add ("BallLandingPosition", ballLandingPos);
        parameters.Add ("BallLandedInbounds", ballLandedInbounds);
        parameters.Add ("BallPoints", ballPoints);

        SendEvent("TrainingCampHitBall", parameters);
    }
    #endregion

    #region RemoteConfig
    /// <summary>
    /// Parameterless event.
    /// </summary>
    public void RemoteConfigDownloaded() {
        SendEvent("RemoteConfigDownloaded");
    }
    #endregion

    #region InApp
    /// <summary>
    /// Sends the caller's location and victory count.
    /// </summary>
    public void ShowRatingPopUp(string location, int victories)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["Location"] = location;
        parameters ["Victories"] = victories;

        SendEvent ("ShowRatingPopUp", parameters);
    }

    /// <summary>
    /// Records whether the player pressed yes on the rating prompt.
    /// </summary>
    public void ClickedRatingPopUp(bool pressedYes)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["PressedYes"] = pressedYes;

        SendEvent ("ClickedRatingPopUp", parameters);
    }

    /// <summary>
    /// Every value is supplied by the caller; here HighestUnlockedTour and Tour are strings rather
    /// than values read from the cache.
    /// </summary>
    public void DoubleDefeatOfferPopUpShow(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string tour, int entryFee, int softCurrencyOffered, int price)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = highestUnlockedTour;
        parameters ["TotalTrophies"] = totalTrophies;
        parameters ["PlayerHardCurrency"] = playerHardCurrency;
        parameters ["PlayerSoftCurrency"] = playerSoftCurrency;
        parameters ["Tour"] = tour;
        parameters ["EntryFee"] = entryFee;
        parameters ["SoftCurrencyOffered"] = softCurrencyOffered;
        parameters ["Price"] = price;


        SendEvent ("DoubleDefeatOfferPopUpShow", parameters);
    }

    /// <summary>
    /// Same fields as the show event plus the outcome and its reason.
    /// </summary>
    public void DoubleDefeatOfferPopUpClick(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string tour, int entryFee, int softCurrencyOffered, int price, string reason, bool successful)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = highestUnlockedTour;
        parameters ["TotalTrophies"] = totalTrophies;
        parameters ["PlayerHardCurrency"] = playerHardCurrency;
        parameters ["PlayerSoftCurrency"] = playerSoftCurrency;
        parameters ["Tour"] = tour;
        parameters ["EntryFee"] = entryFee;
        parameters ["SoftCurrencyOffered"] = softCurrencyOffered;
        parameters ["Price"] = price;
        parameters ["Reason"] = reason;
        parameters ["Successful"] = successful;

        SendEvent ("DoubleDefeatOfferPopUpClick", parameters);
    }

    /// <summary>
    /// Price is a string and every field comes from the caller.
    /// </summary>
    public void CurrencyOfferPopUpShow(
        string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, 
        string currencyOffered, int currency, string price, string location)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = highestUnlockedTour;
        parameters ["TotalTrophies"] = totalTrophies;
        parameters ["PlayerHardCurrency"] = playerHardCurrency;
        parameters ["PlayerSoftCurrency"] = playerSoftCurrency;
        parameters ["CurrencyOffered"] = currencyOffered;
        parameters ["Currency"] = currency;
        parameters ["Price"] = price;
        parameters ["Location"] = location;

        SendEvent ("CurrencyOfferPopUpShow", parameters);
    }


    /// <summary>
    /// The offered SKUs are joined with "|". For example, a list of "a" and "b" becomes "a|b". A
    /// null list throws NullReferenceException inside Stringfy.
    /// </summary>
    public void CurrencyOfferPopUpClick(
        string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string currencyOffered, int currency, string price, string location, 
        List<string> offeredSkus, string clickedSku)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = highestUnlockedTour;
        parameters ["TotalTrophies"] = totalTrophies;
        parameters ["PlayerHardCurrency"] = playerHardCurrency;
        parameters ["PlayerSoftCurrency"] = playerSoftCurrency;
        parameters ["CurrencyOffered"] = currencyOffered;
        parameters ["Currency"] = currency;
        parameters ["Price"] = price;
        parameters ["Location"] = location;
        parameters ["OfferedSkus"] = Stringfy (offeredSkus);
        parameters ["ClickedSku"] = clickedSku;

        SendEvent ("CurrencyOfferPopUpClick", parameters);
    }

    /// <summary>
    /// Parameterless event.
    /// </summary>
    public void ClickedEnterBattleLog()
    {
        SendEvent ("ClickedEnterBattleLog");
    }

    /// <summary>
    /// Parameterless event.
    /// </summary>
    public void ClickedCloseBattleLog()
    {
        SendEvent ("ClickedCloseBattleLog");
    }

    /// <summary>
    /// Sends the four caller-supplied player figures.
    /// </summary>
    public void ClickedGetFreeCoins(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["HighestUnlockedTour"] = highestUnlockedTour;
        parameters ["TotalTrophies"] = totalTrophies;
        parameters ["PlayerHardCurrency"] = playerHardCurrency;
        parameters ["PlayerSoftCurrency"] = playerSoftCurrency;

        SendEvent ("ClickedGetFreeCoins", parameters);
    }

    /// <summary>
    /// Scores and outcome come from the caller; the match id comes from match memory, so this reads
    /// whatever SetMatchMemory last stored unless ResetMatchMemory or MatchCancelled has cleared
    /// it.
    /// </summary>
    public void ClickedRematch(string tourId, bool wonMatch, int myPoints, int theirPoints)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["TourId"] = tourId;
        parameters["WonMatch"] = wonMatch;
        parameters ["PlayerPoints"] = myPoints;
        parameters ["OpponentPoints"] = theirPoints;
        parameters ["MatchId"] = _stringMemory.Get("matchId");

        SendEvent ("ClickedRematch", parameters);
    }
    #endregion

    #region TutorialEvents
    /// <summary>
    /// Tutorial screen events carry only the player's public id.
    /// </summary>
    public void TutorialWelcomeScreen()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["PlayerId"] = _playerCache.PublicId;

        SendEvent ("TutorialWelcomeScreen", parameters);
    }

    /// <summary>
    /// Tutorial screen event carrying only the player's public id.
    /// </summary>
    public void TutorialLetsHitBallsScreen()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters["PlayerId"] = _playerCache.PublicId;

        SendEvent ("TutorialLetsHitBallsScreen", parameters);
    }

    /// <summary>
    /// Tutorial event carrying only the player's public id.
    /// </summary>
    public void TutorialStartTrainingMatch()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["PlayerId"] = _playerCache.PublicId;

        SendEvent ("TutorialStartTrainingMatch", parameters);
    }

    /// <summary>
    /// The landing position is taken from the trajectory at the time of its first bounce, and the
    /// outgoing speed is its velocity at time 0. The stage comes from SetOnboardMemory.
    /// </summary>
    public void TutorialHitBall(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, bool isServe, bool ballWillLandInbounds, NewTennisBallTrajectory trajectory, Vector3 opponentPosition, Vector3 playerPosition)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();

        parameters.Add ("IsService", isServe);
        parameters.Add ("PlayerId", _playerCache.PublicId);
        parameters.Add ("BallSpeed", scoreVariables.BallSpeedAtStrokePosition);
        parameters.Add ("BallSpeedOut", trajectory.VelocityAtTime(0));
        parameters.Add ("Distance", scoreVariables.StrokeDistance);
        parameters.Add ("BallHeight", scoreVariables.BallHeight);
        parameters.Add ("TutorialStage", _intMemory.Get("tutorialStage"));
        parameters.Add ("PlayerPosition", playerPosition);
        parameters.Add ("OpponentPosition", opponentPosition);
        parameters.Add ("BallLandingPosition", trajectory.PositionAtTime(trajectory.TimeTillNthBounce(1)));
        parameters.Add ("BallLandedInbounds", ballWillLandInbounds);

        SendEvent ("TutorialHitBall", parameters);
    }

    /// <summary>
    /// Tutorial version of PointHappenedEvent, with tutorial event names and the stored stage in
    /// place of match and tour details.
    /// </summary>
    public void TutorialPointHappenedEvent(Team winnerTeam, Team playerTeam, bool winnerPoint)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("PointType", winnerPoint);
        parameters.Add ("PlayerId", _playerCache.PublicId);
        parameters.Add ("TutorialStage", _intMemory.Get("tutorialStage"));

        string eventName = "TutorialLostPoint";
        if (winnerTeam == playerTeam) {
            eventName = "TutorialWonPoint";
        }

        SendEvent(eventName, parameters);
    }

    /// <summary>
    /// Tutorial screen event carrying only the player's public id.
    /// </summary>
    public void TutorialHitStrongShotsScreen()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["PlayerId"] = _playerCache.PublicId;

        SendEvent ("TutorialHitStrongShotsScreen", parameters);
    }

    /// <summary>
    /// Tutorial screen event carrying only the player's public id.
    /// </summary>
    public void TutorialTournamentFinalScreen()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["PlayerId"] = _playerCache.PublicId;

        SendEvent ("TutorialTournamentFinalScreen", parameters);
    }

    /// <summary>
    /// Tutorial screen event carrying only the player's public id.
    /// </summary>
    public void TutorialWinScreen()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["PlayerId"] = _playerCache.PublicId;

        SendEvent ("TutorialWinScreen", parameters);
    }

    /// <summary>
    /// Takes the bag type from bagInfo. Unlike OpenBag, it sends no currency variation events and
    /// no tour or bag counter fields.
    /// </summary>
    public void TutorialOpenBag(MetagameMatchBag bagInfo, MetagameBagPrize prize, int acquiredHard, int acquiredSoft, List<BagItemPrize> unlockedCards, List<BagItemPrize> acquiredCards, long secondsRemaining, long initialSeconds)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();

        parameters.Add ("BagType", bagInfo.Type);
        parameters.Add ("PlayerId", _playerCache.PublicId);
        parameters.Add ("AcquiredHard", acquiredHard);
        parameters.Add ("AcquiredSoft", acquiredSoft);
        parameters.Add ("PlayerHardNew", _playerCache.Gems);
        parameters.Add ("PlayerSoftNew", _playerCache.Coins);
        parameters.Add ("PlayerCardsNew", StringfyInventoryCards(_inventoryCache.Inventory.Values));
        parameters.Add ("AcquiredCards", StringfyCards(acquiredCards));
        parameters.Add ("UnlockedCards", StringfyCards(unlockedCards));
        parameters.Add ("SecondsRemaining", secondsRemaining);
        parameters.Add ("InitialSeconds", initialSeconds);

        SendEvent ("TutorialOpenBag", parameters);
    }

    /// <summary>
    /// Tutorial version of UpgradeCard that builds its own fields. It assumes the cache already
    /// holds the new level, so old is level minus one. The card name comes from the inventory item,
    /// and Successful is always true.
    /// </summary>
    public void TutorialUpgradeCharacter(string itemId, int coinsCost, int gemsCost)
    {
        PlayerItemInfo playerCard = _inventoryCache.GetPlayerItemInfo(itemId);

        Dictionary<string, object> parameters = new Dictionary<string, object> ();

        parameters.Add ("CardLevelOld", playerCard.Level-1);
        parameters.Add ("CardLevelNew", playerCard.Level);
        parameters.Add ("PlayerSoftCurrencyNew", _playerCache.Coins);
        parameters.Add ("PlayerSoftCurrencyOld", _playerCache.Coins+coinsCost);
        parameters.Add ("PlayerHardCurrencyNew", _playerCache.Gems);
        parameters.Add ("PlayerHardCurrencyOld", _playerCache.Gems+gemsCost);
        parameters.Add ("CardName", playerCard.ItemId);
        parameters.Add ("Successful", true);
        parameters.Add ("SoftCurrencyPrice", coinsCost);
        parameters.Add ("HardCurrencyPrice", gemsCost);

        SendEvent ("TutorialUpgradeCharacter", parameters);
    }

    /// <summary>
    /// Same fields as StartMatchEvent, but it never sends a first-match event. The opponent id
    /// comes from the profile's Id.
    /// </summary>
    public void TutorialStartMatch(int tourNumber, string matchId, PlayerGameplayProfile playerProfile, PlayerGameplayProfile opponentProfile)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();

        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);
        parameters.Add ("Tour", tourNumber);
        parameters.Add ("PlayerTrophies", playerProfile.Trophies);
        parameters.Add ("PlayerRightHanded", !playerProfile.Attributes.LeftHanded);
        parameters.Add ("PlayerHeight", playerProfile.Attributes.Height);
        parameters.Add ("PlayerSpeed", playerProfile.Attributes.CharacterSpeed);
        parameters.Add ("PlayerRespTime", playerProfile.Attributes.ResponseTime);
        parameters.Add ("PlayerRecovTime", playerProfile.Attributes.RecoverTimeAttributes.MaxRecoverTime);
        parameters.Add ("PlayerDeck", StringfyGameplayCards(playerProfile.EquippedItems));
        parameters.Add ("OpponentDeck", StringfyGameplayCards(opponentProfile.EquippedItems));
        parameters.Add ("OpponentTrophies", opponentProfile.Trophies);
        parameters.Add ("OpponentId", opponentProfile.Id);
        parameters.Add ("OpponentRightHanded", !opponentProfile.Attributes.LeftHanded);
        parameters.Add ("OpponentHeight", opponentProfile.Attributes.Height);
        parameters.Add ("OpponentSpeed", opponentProfile.Attributes.CharacterSpeed);
        parameters.Add ("OpponentRespTime", opponentProfile.Attributes.ResponseTime);
        parameters.Add ("OpponentRecovTime", opponentProfile.Attributes.RecoverTimeAttributes.MaxRecoverTime);

        SendEvent ("TutorialStartMatch", parameters);
    }

    /// <summary>
    /// Same fields as NewBag, sent under "TutorialNewBag".
    /// </summary>
    public void TutorialNewBag(string bagType, string tour)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("BagType", bagType);
        parameters.Add ("Tour", tour);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);

        SendEvent("TutorialNewBag", parameters);
    }

    /// <summary>
    /// Sends the new nickname as given.
    /// </summary>
    public void TutorialChangeName(string newNick)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters ["NewNick"] = newNick;

        SendEvent ("TutorialChangeName", parameters);
    }

    /// <summary>
    /// Elapsed time is measured from the SetMatchMemory start time. "Tour" is filled from the
    /// highest unlocked tour rather than from match memory. OpponentAbandoned is always false.
    /// </summary>
    public void TutorialWonMatch(int opponentScore)
    {
        string matchId = _stringMemory.Get("matchId");
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get("startTimestamp");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("OpponentScore", opponentScore);
        parameters.Add ("OpponentAbandoned", false);
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);
        parameters.Add ("ElapsedTime", elapsedTime);

        SendEvent("TutorialWonMatch", parameters);
    }

    /// <summary>
    /// Mirror of TutorialWonMatch with the player's score and no abandon flag.
    /// </summary>
    public void TutorialLostMatch(int playerScore)
    {
        string matchId = _stringMemory.Get("matchId");
        float elapsedTime = Time.realtimeSinceStartup - _floatMemory.Get("startTimestamp");
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("PlayerScore", playerScore);
        parameters.Add ("MatchId", matchId);
        parameters.Add ("MatchCount", _playerCache.TotalMatches);
        parameters.Add ("Tour", _playerCache.HighestUnlockedTour (_tourConfig).TourNumber);
        parameters.Add ("ElapsedTime", elapsedTime);

        SendEvent("TutorialLostMatch", parameters);
    }

    /// <summary>
    /// Unlike BuyOpenBagNow, this reports the price against coins, labels the currency "soft" and
    /// takes the tour from bagInfo.TourId. The old balance is current coins plus price.
    /// </summary>
    public void TutorialBuyOpenBagNow(MetagameMatchBag bagInfo, long secondsRemaining, long initialSeconds, int price, bool hasAnyOtherBagBeingOpened)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();

        parameters.Add ("SecondsRemaining", secondsRemaining);
        parameters.Add ("InitialSeconds", initialSeconds);
        parameters.Add ("PlayerCurrencyOld", _playerCache.Coins+price);
        parameters.Add ("PlayerCurrencyNew", _playerCache.Coins);
        parameters.Add ("Price", price);
        parameters.Add ("Currency", "soft");
        parameters.Add ("BagType", bagInfo.Type);
        parameters.Add ("Tour", bagInfo.TourId);
        parameters.Add ("HighestUnlockedTour", _playerCache.HighestUnlockedTour(_tourConfig).TourNumber);
        parameters.Add ("HasAnyOtherBagBeingOpened", hasAnyOtherBagBeingOpened);
        parameters.Add ("TotalBagsOpened", new PlayerTotalBagsOpen().GetMatchBagsOpened(_playerCache.PublicId));
        parameters.Add ("Successful", true);
        SendEvent ("TutorialBuyOpenBagNow", parameters);
    }
    #endregion

    /// <summary>
    /// Sends no event; it only clears the match memory keys.
    /// </summary>
    public void MatchCancelled()
    {
        ResetMatchMemory ();
    }

    #endregion

    // Event Management

    private void SendEvent(string eventName, Dictionary<string, object> parameters = null) {
        // Every event goes through here. Parameterless events pass null, and the call always
        // passes false as its third argument.
        BRIBEVEL.Modules.Analytics.LogEvent (eventName, parameters, false);
    }

    /// <summary>
    /// Stores practice totals for TrainingCampInterruptedOnApplicationPause, which has no arguments
    /// of its own; call it before that event.
    /// </summary>
    public void SetPracticeMemory(int elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints) {
        _intMemory.Set ("elapsedTime", elapsedTime);
        _intMemory.Set ("totalPoints", totalPoints);
        _intMemory.Set ("ballsWithPoints", ballsWithPoints);
        _intMemory.Set ("ballsWithoutPoints", ballsWithoutPoints);
    }

    /// <summary>
    /// Clears exactly the four keys that SetPracticeMemory writes.
    /// </summary>
    public void ResetPracticeMemory () {
        _intMemory.Reset ("elapsedTime");
        _intMemory.Reset ("totalPoints");
        _intMemory.Reset ("ballsWithPoints");
        _intMemory.Reset ("ballsWithoutPoints");
    }

    /// <summary>
    /// Clears the five keys set by SetMatchMemory; "matchmakingTimestamp" and "tutorialStage" are
    /// left as they were.
    /// </summary>
    public void ResetMatchMemory()
    {
        _stringMemory.Reset ("matchId");
        _stringMemory.Reset ("opponentId");
        _intMemory.Reset ("tour");
        _intMemory.Reset ("gameId");
        _floatMemory.Reset ("startTimestamp");
    }

    /// <summary>
    /// Converts the list to an array and delegates to the array overload.
    /// </summary>
    private string Stringfy<T>(List<T> array)
    {
        return Stringfy (array.ToArray ());
    }

    /// <summary>
    /// Joins each element's string form with "|", with no trailing separator.
    /// </summary>
    private string Stringfy<T>(T[] array)
    {
        return string.Join ("|", array);
    }

    /// <summary>
    /// Builds "id:level|" for each item and then drops the final character. For example, items A at
    /// level 2 and B at level 3 give "A:2|B:3".
    /// </summary>
    private string StringfyGameplayCards (IEnumerable<ServerItem> items)
    {
        string text = string.Empty;
        foreach (ServerItem item in items) {
            text = String.Format ("{0}{1}:{2}|", text, item.Id, item.Level);
        }

        // Mathf.Max keeps the length at 0 for an empty collection, so no items yields an empty
        // string instead of an exception from Substring.
        return text.Substring (0, Mathf.Max(0, text.Length-1));
    }

    /// <summary>
    /// Bag prizes are encoded as "key:quantity" pairs joined by "|", with the same
    /// trailing-separator trim.
    /// </summary>
    private string StringfyCards (List<BagItemPrize> items)
    {
        string text = string.Empty;
        foreach (BagItemPrize item in items) {
            text = String.Format ("{0}{1}:{2}|", text, item.Key, item.Quantity);
        }

        return text.Substring (0, Mathf.Max(0, text.Length-1));
    }

    /// <summary>
    /// Inventory encoding with three fields per card. For example, a card X with 3 copies at level
    /// 2 becomes "X:3:2".
    /// </summary>
    private string StringfyInventoryCards (ICollection<PlayerItemInfo> cards)
    {
        return StringfyCards (cards, delegate (PlayerItemInfo item, string concat)
        {
            return String.Format ("{0}{1}:{2}:{3}|", concat, item.ItemId, item.CopiesOwned, item.Level);
        });
    }

    /// <summary>
    /// Deck encoding that omits copy counts and keeps only "id:level".
    /// </summary>
    private string StringfyDeckCards (ICollection<PlayerItemInfo> cards)
    {
        return StringfyCards (cards, delegate (PlayerItemInfo item, string concat)
        {
            return String.Format ("{0}{1}:{2}|", concat, item.ItemId, item.Level);
        });
    }

    /// <summary>
    /// The delegate receives the accumulated text and returns it extended by one entry ending in
    /// "|". After the loop the final "|" is removed, and an empty collection returns an empty
    /// string.
    /// </summary>
    private string StringfyCards (ICollection<PlayerItemInfo> cards, Func<PlayerItemInfo, string, string> stringfyAction)
    {
        string text = string.Empty;
        foreach (PlayerItemInfo item in cards) {
            text = stringfyAction.Invoke (item, text);
        }

        return text.Substring (0, Mathf.Max(0, text.Length-1));
    }       

    #region UserConfigRemoteError

    /// <summary>
    /// Keys here are lowercase, unlike the other events. Locale falls back to an empty string when
    /// BRIBEVEL.Region.Id is null or empty.
    /// </summary>
    public void DownloadLanguageTimeoutError (int timeoutNumber, long timeSpent) {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("timeoutNumber", timeoutNumber);
        parameters.Add ("timeSpent", timeSpent);
        parameters.Add ("locale", (!string.IsNullOrEmpty(BRIBEVEL.Region.Id)) ? BRIBEVEL.Region.Id : string.Empty);

        SendEvent ("DownloadLanguageTimeoutError", parameters);
    }

    /// <summary>
    /// Same locale fallback as the timeout error, without the timeout count.
    /// </summary>
    public void DownloadLanguageUnexpectedError (long timeSpent) {
        Dictionary<string, object> parameters = new Dictionary<string, object> ();
        parameters.Add ("timeSpent", timeSpent);
        parameters.Add ("locale", (!string.IsNullOrEmpty(BRIBEVEL.Region.Id)) ? BRIBEVEL.Region.Id : string.Empty);

        SendEvent ("DownloadLanguageUnexpectedError", parameters);
    }
    #endregion

    #region ProBlitz Events
    /// <summary>
    /// Sends the full inventory encoding and the deck power reported by the deck.
    /// </summary>
    public void ClickedDeck() {
        var parameters = new Dictionary<string, object>();
        parameters ["PlayerCards"] = StringfyInventoryCards (_inventoryCache.Inventory.Values);
        parameters ["DeckPower"] = _inventoryCache.Deck.GetDeckPower();
        SendEvent("ClickedDeck", parameters);
    }

    /// <summary>
    /// Remaining wins are computed as the configured victories needed minus the closest victory
    /// bag's current victories. For example, 5 needed with 3 recorded gives 2.
    /// </summary>
    public void ClickedHome() {
        var parameters = new Dictionary<string, object>();

        parameters ["AvailableFreeBags"] = _bagCache.AvailableFreeChests();
        parameters ["NumberOfWinsToGetVictoryBag"] = _bagsConfig.GetVictoryBagConfig().VictoriesToUnlock-_bagCache.ClosestToOpenVictoryBag().Victories;
        parameters ["HasAnyBagBeingOpened"] = _bagCache.IsAlreadyUnlocking();
        parameters ["BagSlotsAvailable"] = _bagCache.EmptyMatchBagSlots();

        SendEvent("ClickedHome", parameters);
    }

    /// <summary>
    /// Puts the compared card's name, copies and level into the dictionary first. The private
    /// ShowCardInfo then adds the viewed card's fields and sends everything as one "ShowCardInfo"
    /// event.
    /// </summary>
    public void ShowCompareCardInfo(string itemId, string currentItemId) {
        var playerCard = _inventoryCache.GetPlayerItemInfo (currentItemId);
        var parameters = new Dictionary<string, object>();

        parameters ["CurrentCardName"] = currentItemId;
        parameters ["CurrentCardQuantity"] = playerCard.CopiesOwned;
        parameters ["CurrentCardLevel"] = playerCard.Level;

        ShowCardInfo (itemId, parameters);
    }

    /// <summary>
    /// Plain card view: starts from an empty dictionary, so only the viewed card's three fields are
    /// sent.
    /// </summary>
    public void ShowCardInfo(string itemId) {
        ShowCardInfo (itemId, new Dictionary<string, object>());
    }
    /// <summary>
    /// Looks up both the newly equipped and the replaced card in the inventory cache, and includes
    /// the deck encoding as it stands at call time.
    /// </summary>
    public void EquippedNewCard(string itemId, string oldItemId) {
        var playerCard = _inventoryCache.GetPlayerItemInfo (itemId);
        var playerOldCard = _inventoryCache.GetPlayerItemInfo (oldItemId);

        var parameters = new Dictionary<string, object>();

        parameters ["EquippedCardName"] = itemId;
        parameters ["EquippedCardQuantity"] = playerCard.CopiesOwned;
        parameters ["EquippedCardLevel"] = playerCard.Level;
        parameters ["PlayerDeck"] = StringfyDeckCards (_inventoryCache.Deck.Items.Values);
        parameters ["OldCardName"] = oldItemId;
        parameters ["OldCardQuantity"] = playerOldCard.CopiesOwned;
        parameters ["OldCardLevel"] = playerOldCard.Level;

        SendEvent ("EquippedNewCard", parameters);
    }
    
    /// <summary>
    /// Uses indexer assignment, so keys added by ShowCompareCardInfo are kept and no duplicate-key
    /// exception can occur.
    /// </summary>
    private void ShowCardInfo(string itemId, Dictionary<string, object> parameters) {
        var playerCard = _inventoryCache.GetPlayerItemInfo (itemId);

        parameters ["CardName"] = itemId;
        parameters ["Quantity"] = playerCard.CopiesOwned;
        parameters ["CardLevel"] = playerCard.Level;

        SendEvent ("ShowCardInfo", parameters);
    }

    #endregion

}
