/*
 * Gives every analytics call an empty body, so match, menu, tutorial, store, bag and training code
 * can report events without checking whether analytics exist. No argument is read and no state is
 * kept between calls. Null lists, profiles or trajectories therefore cause no error, and the order
 * of calls does not matter. The System.Collections.Generic import is needed only for the List
 * parameters.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics that send nothing: for the server and the developer scenes, which have no player to
/// report on.
/// </summary>
public class NullTennisAnalytics : ITennisAnalytics
{
    /// <summary>
    /// Match memory is not stored here, so later match events have nothing to attach to and
    /// ResetMatchMemory has nothing to clear.
    /// </summary>
    public void SetMatchMemory(int tourNumber, string matchId, short playerGameId, string opponentPublicId)
    {
    }

    /// <summary>
    /// Both profiles are ignored, so passing null for either one does no harm.
    /// </summary>
    public void StartMatchEvent(int tourNumber, string matchId, PlayerGameplayProfile playerProfile, PlayerGameplayProfile opponentProfile)
    {
    }

    /// <summary>
    /// The winner is never compared with the player's team, and no point is counted.
    /// </summary>
    public void PointHappenedEvent(Team winnerTeam, Team playerTeam, bool winnerPoint)
    {
    }

    /// <summary>
    /// The opponent's score is discarded and no tally of wins is kept.
    /// </summary>
    public void WonMatchEvent(float opponentScore)
    {
    }

    public void LostMatchEvent(float playerScore)
    {
    }

    public void PressedPlayOnMainMenu()
    {
    }

    /// <summary>
    /// None of the five wallet and trophy figures is checked, so negative or zero values pass
    /// without effect.
    /// </summary>
    public void PressedEnterTour(int entryFee, int coinsInWallet, int tourNumber, int totalTrophies, int trophiesGainIfWin)
    {
    }

    public void EnteredMatchmaking(int tourNumber)
    {
    }

    public void PressedCancelMatchmaking()
    {
    }

    public void MinimizedMatchmaking()
    {
    }

    public void EnteredMatchFromMatchmaking(int tourNumber, string matchId)
    {
    }

    /// <summary>
    /// The error text is dropped, so matchmaking failures leave no trace through this class.
    /// </summary>
    public void MatchmakingError(string error)
    {
    }

    public void UserMinimizedMatch()
    {
    }

    public void UserReconnectedToMatch()
    {
    }

    public void UserDisconnectedFromMatch()
    {
    }

    public void MatchCancelled()
    {
    }

    public void ResetMatchMemory()
    {
    }

    /// <summary>
    /// Victories are not counted, so repeated calls have the same effect as one.
    /// </summary>
    public void ShowRatingPopUp(string location, int victories)
    {
    }

    public void ClickedRatingPopUp(bool pressedYes)
    {
    }

    public void AskedToUpdate()
    {
    }

    public void RemoteConfigDownloaded()
    {
    }

    /// <summary>
    /// Unlocking and locking both ignore their trophy figures, and no tour state is tracked.
    /// </summary>
    public void TourUnlocked(int tourNumber, int trophiesRequired, int totalTrophies)
    {
    }

    public void TourLocked(int tourNumber, int trophiesRequired, int totalTrophies)
    {
    }

    public void TrophiesVariation(int balanceAfter, int delta)
    {
    }

    /// <summary>
    /// Deltas of any sign are accepted and never added up, so there is no running balance that
    /// could overflow.
    /// </summary>
    public void CoinsVariation(int delta, string kind)
    {
    }

    public void GemsVariation(int delta, string kind)
    {
    }

    /// <summary>
    /// The cards list is never enumerated or stored, so it is not held after the call returns.
    /// </summary>
    public void OpenVictoryBag(int softCurrency, int hardCurrency, List<BagItemPrize> cards)
    {
    }

    public void OpenFreeBag(int softCurrency, int hardCurrency, List<BagItemPrize> cards)
    {
    }

    public void IncrementVictoryBag(int tour, int remainingVictories)
    {
    }

    /// <summary>
    /// The gems price and the remaining seconds are not compared, and nothing is bought or
    /// recorded.
    /// </summary>
    public void BuyOpenBagNow(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened)
    {
    }

    public void CancelBuyOpenBagNow(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened, string reason)
    {
    }

    public void NewBag(string bagType, string tour)
    {
    }

    public void StartOpeningBag(string bagType, string tour)
    {
    }

    public void IncrementOpenedMatchBagCount()
    {
    }

    /// <summary>
    /// The acquired and unlocked card lists are both ignored, and so are the timing figures.
    /// </summary>
    public void OpenBag(string bagType, string Tour, int acquiredHard, int acquiredSoft, List<BagItemPrize> acquiredCards, List<BagItemPrize> unlockedCards, long secondsRemaining, long initialSeconds)
    {
    }

    public void BagSlotsAreFull()
    {
    }

    /// <summary>
    /// Prices are not checked and no card state changes here.
    /// </summary>
    public void UpgradeCard(string itemId, int coinsPrice, int gemsPrice)
    {
    }

    public void CancelUpgradeCard(string itemId, int coinsPrice, int gemsPrice, string reason)
    {
    }

    /// <summary>
    /// Starting a session opens nothing, so no matching end call is needed to balance it.
    /// </summary>
    public void StartSession()
    {
    }

    public void AllPlayerCards()
    {
    }

    public void ClickedDeck()
    {
    }

    public void ClickedHome()
    {
    }

    public void ShowCompareCardInfo(string itemId, string currentItemId)
    {
    }

    public void ShowCardInfo(string itemId)
    {
    }

    public void EquippedNewCard(string itemId, string oldItemId)
    {
    }

    /// <summary>
    /// None of the ten hit values is read, including the score calculator's variables, so null
    /// references among them are fine.
    /// </summary>
    public void HitBallEvent(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, UnityEngine.Vector3 swipeDirection, float swipeLength, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3 landPosition, bool ballWillLandInbounds, UnityEngine.Vector3 opponentPosition, UnityEngine.Vector3 playerPosition)
    {
    }

    /// <summary>
    /// Works like the hit event, with a serve count that is also ignored.
    /// </summary>
    public void ServeBallEvent(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, UnityEngine.Vector3 swipeDirection, float swipeLength, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3 landPosition, bool ballWillLandInbounds, UnityEngine.Vector3 opponentPosition, UnityEngine.Vector3 playerPosition, int serveCount)
    {
    }

    /// <summary>
    /// The array of opponent positions may be null or empty, because it is never touched.
    /// </summary>
    public void TapToMoveEvent(UnityEngine.Vector3 currentPosition, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3[] opponentPositions)
    {
    }

    public void TrainingCampHitBall(float ballSpeed, float ballSpeedOut, float distance, float ballHeight, UnityEngine.Vector3 playerPos, UnityEngine.Vector3 ballLandingPos, bool ballLandedInbounds, int ballPoints)
    {
    }

    /// <summary>
    /// The trajectory object is never evaluated, so no flight computation runs for the tutorial
    /// report.
    /// </summary>
    public void TutorialHitBall(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, bool isServe, bool ballWillLandInbounds, NewTennisBallTrajectory trajectory, UnityEngine.Vector3 opponentPosition, UnityEngine.Vector3 playerPosition)
    {
    }

    public void TrainingCampEnter()
    {
    }

    public void TrainingCampInterruptedOnApplicationPause()
    {
    }

    /// <summary>
    /// Elapsed time and point tallies are dropped whether the camp was interrupted or finished.
    /// </summary>
    public void TrainingCampInterruptedOnExit(long elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints)
    {
    }

    public void TrainingCampEnd(long elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints)
    {
    }

    /// <summary>
    /// Practice memory is not kept, so ResetPracticeMemory has nothing to undo.
    /// </summary>
    public void SetPracticeMemory(int elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints)
    {
    }

    public void ResetPracticeMemory()
    {
    }

    public void DoubleDefeatOfferPopUpShow(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string tour, int entryFee, int softCurrencyOffered, int price)
    {
    }

    /// <summary>
    /// The reason and the success flag are ignored together with the offer figures.
    /// </summary>
    public void DoubleDefeatOfferPopUpClick(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string tour, int entryFee, int softCurrencyOffered, int price, string reason, bool successful)
    {
    }

    public void CurrencyOfferPopUpShow(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string currencyOffered, int currency, string price, string location)
    {
    }

    /// <summary>
    /// The offered SKUs are never matched against the clicked one.
    /// </summary>
    public void CurrencyOfferPopUpClick(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string currencyOffered, int currency, string price, string location, List<string> offeredSkus, string clickedSku)
    {
    }

    public void ClickedEnterBattleLog()
    {
    }

    public void ClickedCloseBattleLog()
    {
    }

    public void ClickedGetFreeCoins(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency)
    {
    }

    public void ClickedRematch(string tourId, bool wonMatch, int myPoints, int theirPoints)
    {
    }

    /// <summary>
    /// Any stage number is accepted, and onboarding progress is not stored.
    /// </summary>
    public void SetOnboardMemory(int stage)
    {
    }

    public void TutorialWelcomeScreen()
    {
    }

    public void TutorialLetsHitBallsScreen()
    {
    }

    public void TutorialStartTrainingMatch()
    {
    }

    public void TutorialPointHappenedEvent(Team winnerTeam, Team playerTeam, bool winnerPoint)
    {
    }

    public void TutorialHitStrongShotsScreen()
    {
    }

    public void TutorialTournamentFinalScreen()
    {
    }

    public void TutorialWinScreen()
    {
    }

    /// <summary>
    /// The bag and prize objects are not read, so either one may be null.
    /// </summary>
    public void TutorialOpenBag(MetagameMatchBag bagInfo, MetagameBagPrize prize, int acquiredHard, int acquiredSoft, List<BagItemPrize> unlockedCards, List<BagItemPrize> acquiredCards, long secondsRemaining, long initialSeconds)
    {
    }

    public void TutorialUpgradeCharacter(string itemId, int coinsCost, int gemsCost)
    {
    }

    public void TutorialStartMatch(int tourNumber, string matchId, PlayerGameplayProfile playerProfile, PlayerGameplayProfile opponentProfile)
    {
    }

    public void TutorialNewBag(string bagType, string tour)
    {
    }

    public void TutorialChangeName(string newNick)
    {
    }

    /// <summary>
    /// The tutorial result events take int scores, and these are discarded just like the float
    /// scores.
    /// </summary>
    public void TutorialWonMatch(int opponentScore)
    {
    }

    public void TutorialLostMatch(int playerScore)
    {
    }

    public void TutorialBuyOpenBagNow(MetagameMatchBag bagInfo, long secondsRemaining, long initialSeconds, int price, bool hasAnyOtherBagBeingOpened)
    {
    }

    /// <summary>
    /// The timeout count and the time spent are not reported, so language download errors are not
    /// logged here.
    /// </summary>
    public void DownloadLanguageTimeoutError(int timeoutNumber, long timeSpent)
    {
    }

    public void DownloadLanguageUnexpectedError(long timeSpent)
    {
    }

    /// <summary>
    /// The purchase and cancel events all take a source location, and every one of them ignores it.
    /// </summary>
    public void BuyUpgrade(string itemId, int priceGold, int priceGems, string sourceLocation)
    {
    }

    public void BuyCard(string itemId, int priceGems, string sourceLocation)
    {
    }

    public void BuyConsumable(string itemId, int priceGems, string sourceLocation)
    {
    }

    public void BuyBag(string itemId, int priceGems, string sourceLocation)
    {
    }

    public void BuyBagForcedOpen(string itemId, int priceGems, string sourceLocation)
    {
    }

    public void BuyGold(string itemId, int priceGems, string sourceLocation)
    {
    }

    public void CancelBuyUpgrade(string itemId, int priceGold, int priceGems, string reason, string sourceLocation)
    {
    }

    public void CancelBuyCard(string itemId, int priceGems, string reason, string sourceLocation)
    {
    }

    public void CancelBuyConsumable(string itemId, int priceGems, string reason, string sourceLocation)
    {
    }

    public void CancelBuyBag(string itemId, int priceGems, string reason, string sourceLocation)
    {
    }

    public void CancelBuyBagForcedOpen(string itemId, int priceGems, string reason, string sourceLocation)
    {
    }

    public void CancelBuyGold(string itemId, int priceGems, string reason, string sourceLocation)
    {
    }

    /// <summary>
    /// Takes no arguments and reports no store contents.
    /// </summary>
    public void StoreContents()
    {
    }

    public void EnteredStore(string sourceLocation)
    {
    }
}
