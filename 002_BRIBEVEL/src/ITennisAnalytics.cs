/*
 * Analytics contract for the tennis game, extending the shop analytics interface with events for
 * matches, matchmaking, tours, currencies, bags, cards, training, tutorials, offers and language
 * download. Most methods report a single event with its figures. A few instead set or clear stored
 * context for matches, practice and onboarding.
 */
using System.Collections.Generic;

public interface ITennisAnalytics : IShopTennisAnalytics
{
    /// <summary>
    /// Stores match context rather than reporting an event; ResetMatchMemory is the matching call
    /// that clears it.
    /// </summary>
    void SetMatchMemory(int tourNumber, string matchId, short playerGameId, string opponentPublicId);
    void StartMatchEvent(int tourNumber, string matchId, PlayerGameplayProfile playerProfile, PlayerGameplayProfile opponentProfile);
    /// <summary>
    /// Gets both the winning team and the player's team, so whether the player won follows from
    /// comparing them; winnerPoint is a separate flag.
    /// </summary>
    void PointHappenedEvent(Team winnerTeam, Team playerTeam, bool winnerPoint);
    /// <summary>
    /// Each result passes the other side's score: the opponent's on a win, the player's on a loss.
    /// </summary>
    void WonMatchEvent(float opponentScore);
    void LostMatchEvent(float playerScore);
    void PressedPlayOnMainMenu();
    /// <summary>
    /// Carries the wallet and trophy figures at the moment of entry, such as the entry fee beside
    /// the coins held.
    /// </summary>
    void PressedEnterTour(int entryFee, int coinsInWallet, int tourNumber, int totalTrophies, int trophiesGainIfWin);
    void EnteredMatchmaking(int tourNumber);
    void PressedCancelMatchmaking();
    void MinimizedMatchmaking();
    void EnteredMatchFromMatchmaking(int tourNumber, string matchId);
    void MatchmakingError(string error);
    void UserMinimizedMatch();
    void UserReconnectedToMatch();
    void UserDisconnectedFromMatch();
    void MatchCancelled();
    void ResetMatchMemory();
    void ShowRatingPopUp(string location, int victories);
    void ClickedRatingPopUp(bool pressedYes);
    void AskedToUpdate();
    void RemoteConfigDownloaded();
    void TourUnlocked(int tourNumber, int trophiesRequired, int totalTrophies);
    void TourLocked(int tourNumber, int trophiesRequired, int totalTrophies);
    /// <summary>
    /// Passes the balance after the change and the signed delta, so the earlier balance is
    /// balanceAfter minus delta, e.g. 120 after a +20 change means 100 before.
    /// </summary>
    void TrophiesVariation(int balanceAfter, int delta);
    /// <summary>
    /// Coin and gem changes pass a signed delta and a string naming the kind of change.
    /// </summary>
    void CoinsVariation(int delta, string kind);
    void GemsVariation(int delta, string kind);
    void OpenVictoryBag(int softCurrency, int hardCurrency, List<BagItemPrize> cards);
    void OpenFreeBag(int softCurrency, int hardCurrency, List<BagItemPrize> cards);
    void IncrementVictoryBag(int tour, int remainingVictories);
    void BuyOpenBagNow(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened);
    /// <summary>
    /// Repeats every argument of BuyOpenBagNow and adds a reason string.
    /// </summary>
    void CancelBuyOpenBagNow(string bagType, string tour, long secondsRemaining, long initialSeconds, int gemsPrice, bool hasAnyOtherBagBeingOpened, string reason);
    void NewBag(string bagType, string tour);
    void StartOpeningBag(string bagType, string tour);
    void IncrementOpenedMatchBagCount();
    /// <summary>
    /// Keeps acquired cards apart from unlocked cards, and reports both the remaining and the
    /// initial seconds.
    /// </summary>
    void OpenBag(string bagType, string Tour, int acquiredHard, int acquiredSoft, List<BagItemPrize> acquiredCards, List<BagItemPrize> unlockedCards, long secondsRemaining, long initialSeconds);
    void BagSlotsAreFull();
    void UpgradeCard(string itemId, int coinsPrice, int gemsPrice);
    /// <summary>
    /// Takes the same item and prices as UpgradeCard plus a reason.
    /// </summary>
    void CancelUpgradeCard(string itemId, int coinsPrice, int gemsPrice, string reason);
    void StartSession();
    void AllPlayerCards();
    void ClickedDeck();
    void ClickedHome();
    void ShowCompareCardInfo(string itemId, string currentItemId);
    void ShowCardInfo(string itemId);
    void EquippedNewCard(string itemId, string oldItemId);
    /// <summary>
    /// Reports a rally hit with the score inputs and result, the swipe's normalized speed,
    /// direction and length, the aimed and landing positions, an in-bounds flag and both players'
    /// positions.
    /// </summary>
    void HitBallEvent(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, UnityEngine.Vector3 swipeDirection, float swipeLength, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3 landPosition, bool ballWillLandInbounds, UnityEngine.Vector3 opponentPosition, UnityEngine.Vector3 playerPosition);
    /// <summary>
    /// Takes the same arguments as HitBallEvent plus serveCount.
    /// </summary>
    void ServeBallEvent(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, float swipeNormalizedSpeed, UnityEngine.Vector3 swipeDirection, float swipeLength, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3 landPosition, bool ballWillLandInbounds, UnityEngine.Vector3 opponentPosition, UnityEngine.Vector3 playerPosition, int serveCount);
    /// <summary>
    /// Takes an array of opponent positions, where the hit events take a single one.
    /// </summary>
    void TapToMoveEvent(UnityEngine.Vector3 currentPosition, UnityEngine.Vector3 targetPosition, UnityEngine.Vector3[] opponentPositions);
    /// <summary>
    /// Uses plain numeric ball data instead of the score structures the match hit events take.
    /// </summary>
    void TrainingCampHitBall(float ballSpeed, float ballSpeedOut, float distance, float ballHeight, UnityEngine.Vector3 playerPos, UnityEngine.Vector3 ballLandingPos, bool ballLandedInbounds, int ballPoints);
    void TutorialHitBall(BallScoreCalculator.ScoreVariables scoreVariables, BallScoreComponent ballScore, bool isServe, bool ballWillLandInbounds, NewTennisBallTrajectory trajectory, UnityEngine.Vector3 opponentPosition, UnityEngine.Vector3 playerPosition);
    void TrainingCampEnter();
    void TrainingCampInterruptedOnApplicationPause();
    /// <summary>
    /// Takes the same four totals as TrainingCampEnd, so both report the session as it stood when
    /// it stopped.
    /// </summary>
    void TrainingCampInterruptedOnExit(long elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints);
    void TrainingCampEnd(long elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints);
    /// <summary>
    /// Takes elapsed time as int, while the training camp events above use long.
    /// </summary>
    void SetPracticeMemory(int elapsedTime, int totalPoints, int ballsWithPoints, int ballsWithoutPoints);
    void ResetPracticeMemory();
    void DoubleDefeatOfferPopUpShow(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string tour, int entryFee, int softCurrencyOffered, int price);
    /// <summary>
    /// Repeats the arguments of the show event and adds a reason and a success flag.
    /// </summary>
    void DoubleDefeatOfferPopUpClick(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string tour, int entryFee, int softCurrencyOffered, int price, string reason, bool successful);
    void CurrencyOfferPopUpShow(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string currencyOffered, int currency, string price, string location);
    /// <summary>
    /// Adds the list of offered SKUs and the one that was clicked to the show event's arguments.
    /// </summary>
    void CurrencyOfferPopUpClick(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency, string currencyOffered, int currency, string price, string location, List<string> offeredSkus, string clickedSku);
    void ClickedEnterBattleLog();
    void ClickedCloseBattleLog();
    void ClickedGetFreeCoins(string highestUnlockedTour, int totalTrophies, int playerHardCurrency, int playerSoftCurrency);
    void ClickedRematch(string tourId, bool wonMatch, int myPoints, int theirPoints);
    void SetOnboardMemory(int stage);
    void TutorialWelcomeScreen();
    void TutorialLetsHitBallsScreen();
    void TutorialStartTrainingMatch();
    void TutorialPointHappenedEvent(Team winnerTeam, Team playerTeam, bool winnerPoint);
    void TutorialHitStrongShotsScreen();
    void TutorialTournamentFinalScreen();
    void TutorialWinScreen();
    /// <summary>
    /// Receives the bag and prize objects rather than the string bag type and tour that OpenBag
    /// takes.
    /// </summary>
    void TutorialOpenBag(MetagameMatchBag bagInfo, MetagameBagPrize prize, int acquiredHard, int acquiredSoft, List<BagItemPrize> unlockedCards, List<BagItemPrize> acquiredCards, long secondsRemaining, long initialSeconds);
    void TutorialUpgradeCharacter(string itemId, int coinsCost, int gemsCost);
    void TutorialStartMatch(int tourNumber, string matchId, PlayerGameplayProfile playerProfile, PlayerGameplayProfile opponentProfile);
    void TutorialNewBag(string bagType, string tour);
    void TutorialChangeName(string newNick);
    /// <summary>
    /// Tutorial results take int scores, while WonMatchEvent and LostMatchEvent take float.
    /// </summary>
    void TutorialWonMatch(int opponentScore);
    void TutorialLostMatch(int playerScore);
    void TutorialBuyOpenBagNow(MetagameMatchBag bagInfo, long secondsRemaining, long initialSeconds, int price, bool hasAnyOtherBagBeingOpened);
    /// <summary>
    /// Timeout errors carry the timeout's ordinal and time spent; unexpected errors carry only time
    /// spent.
    /// </summary>
    void DownloadLanguageTimeoutError(int timeoutNumber, long timeSpent);
    void DownloadLanguageUnexpectedError(long timeSpent);
}
