/*
 * Drives one online match from start to end. The constructor registers message callbacks and
 * connection event handlers on the gameplay client, and the client then calls back as the match
 * starts, ends, is cancelled or loses its connection. Starting dismisses the loading view and
 * starts the game loop. Ending sets the ended flag, shows the end-match screen, queues main-hub
 * popups and a league lookup, then passes the message to the reward handler given through
 * SetTourMatchRewardHandler. Cancelling removes the connection handlers and runs the exit action,
 * while pausing the app disconnects the client and resuming reconnects it.
 */
using App;
using SimpleJson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Handles match initialization to match ending. Stays alive during the entire match.
/// </summary>
public class MatchHandler : IMatchHandler
{
    private GameLoop _gameLoop;
    private MetagamePlayerCache _playerCache;
    private IGameplayClient _gameplayClient;
    private MetagameShopClient _shopClient;
    private MetagameLeaguesClient _leaguesClient;

    /// <summary>
    /// Set after construction through SetTourMatchRewardHandler. OnMatchEnded calls it without a
    /// null check, so it must be set before the end message arrives.
    /// </summary>
    private MatchRewardHandler _rewardHandler;

    private SceneWireframe _wireframe;
    private GameplayViewController _gameplayViewController;
    private IEndMatchController _endMatchVc;
    private IMainHubPresentRequester _mainHubPresentRequester;
    private ITennisAnalytics _analytics;
    private Rating _rating;

    /// <summary>
    /// Passed to RequestPresentDoubleOfferLoss when the player ends the match with an offer.
    /// </summary>
    private string _tourId;
    private CoroutineWrapper _coroutineWrapper;

    /// <summary>
    /// Run by OnCancelled as its last step, after the connection handlers are removed and both
    /// loading views are dismissed.
    /// </summary>
    private Action _exitAction;
    /// <summary>
    /// Set only in OnMatchEnded. OnApplicationPause reads it to skip the minimized-match event once
    /// the match is over.
    /// </summary>
    private bool _matchEnded;

    public bool MatchEnded => _matchEnded;

    public MatchHandler(GameLoop gameLoop, MetagamePlayerCache playerCache, IGameplayClient gameplayClient, MetagameShopClient shopClient, MetagameLeaguesClient leaguesClient, SceneWireframe wireframe, GameplayViewController gameplayViewController, IEndMatchController endMatchViewController, IMainHubPresentRequester mainHubPresentRequester, ITennisAnalytics analytics, Rating rating, string tourId, CoroutineWrapper coroutineWrapper, Action exitAction)
    {
        _gameLoop = gameLoop;
        _playerCache = playerCache;
        _gameplayClient = gameplayClient;
        _shopClient = shopClient;
        _leaguesClient = leaguesClient;
        _wireframe = wireframe;
        _gameplayViewController = gameplayViewController;
        _endMatchVc = endMatchViewController;
        _mainHubPresentRequester = mainHubPresentRequester;
        _analytics = analytics;
        _rating = rating;
        _tourId = tourId;
        _coroutineWrapper = coroutineWrapper;
        _exitAction = exitAction;

        // These four are registrations by method call. CleanupClientCallbacks removes only the
        // five += handlers below.
        _gameplayClient.OnMatchStarted(OnStartMatch);
        _gameplayClient.OnMatchEnded(OnMatchEnded);
        _gameplayClient.OnMatchCancelled(OnCancelMatch);
        _gameplayClient.OnJoinedMatch(OnJoinedMatch);

        _gameplayClient.OnCancelledHandler += OnCancelled;
        _gameplayClient.OnReconnectedHandler += OnReconnected;
        _gameplayClient.OnConnectErrorHandler += OnConnectError;
        _gameplayClient.OnDisconnectedHandler += OnDisconnect;
        _gameplayClient.OnErrorHandler += OnError;
    }

    public void SetTourMatchRewardHandler(MatchRewardHandler rewardHandler)
    {
        _rewardHandler = rewardHandler;
    }

    public void OnApplicationPause(bool pause)
    {
        // Going to the background always disconnects. The minimized-match event is sent only while
        // the match is still running.
        if (pause)
        {
            _gameplayClient.Disconnect();
            if (!_matchEnded)
            {
                _analytics.UserMinimizedMatch();
            }
        }
        else
        {
            _gameplayClient.Reconnect();
        }
    }

    public void ShowEmojiOnMatchEnd(int publicId, string emojiId)
    {
        _endMatchVc.ShowEmoji(publicId, emojiId);
    }

    public void ShowSpeechOnMatchEnd(int publicId, string speechId)
    {
        _endMatchVc.ShowSpeech(publicId, speechId);
    }

    /// <summary>
    /// Must mirror the += subscriptions in the constructor, or a handler left attached would keep
    /// firing on this instance after it has exited.
    /// </summary>
    private void CleanupClientCallbacks()
    {
        _gameplayClient.OnCancelledHandler -= OnCancelled;
        _gameplayClient.OnReconnectedHandler -= OnReconnected;
        _gameplayClient.OnConnectErrorHandler -= OnConnectError;
        _gameplayClient.OnDisconnectedHandler -= OnDisconnect;
        _gameplayClient.OnErrorHandler -= OnError;
    }

    private void OnStartMatch(NullMessage message)
    {
        // The loading dismissal goes through the coroutine wrapper's DispatchAsync, and the game
        // loop below is started without waiting on it.
        _coroutineWrapper.DispatchAsync(() =>
        {
            _wireframe.DismissLoading("loading");
        });

        Logger.Log(String.Concat("StartMatch!"));
        _gameLoop.Start();
    }

    private void OnCancelMatch(NullMessage message)
    {
        // A cancel message from the match uses the same teardown as the client's cancelled event.
        OnCancelled();
    }

    private void OnJoinedMatch(NullMessage message)
    {
        Logger.Log(String.Concat("Joined match!"));
    }

    private void OnDisconnect()
    {
        Logger.Log("GameplayViewController: Disconnected");
        _analytics.UserDisconnectedFromMatch();
        // Shown under the "match_client" key, which OnReconnected and OnCancelled dismiss.
        _wireframe.PresentLoadingView("match_client");
    }

    private void OnCancelled()
    {
        Logger.Log("GameplayViewcontroller::OnCancelled");
        CleanupClientCallbacks();
        _analytics.MatchCancelled();
        // Both keys are dismissed: "loading" is still up if the cancel comes before OnStartMatch,
        // and "match_client" is up if it comes during a disconnect.
        _wireframe.DismissLoading("match_client");
        _wireframe.DismissLoading("loading");
        _exitAction();
    }

    private void OnReconnected()
    {
        Logger.Log("GameplayViewController::OnReconnected");
        _analytics.UserReconnectedToMatch();
        _wireframe.DismissLoading("match_client");
    }

    private void OnConnectError()
    {
        // The error view's action calls Reconnect again under the same "match_client" key.
        _wireframe.PresentConnectionError("match_client", () =>
        {
            _gameplayClient.Reconnect();
        });
    }

    private void OnError()
    {
        Logger.Log("GameplayViewController: Error");
    }

    private void OnMatchEnded(MatchEndedMessage message)
    {
        Logger.Log(String.Concat("Ended match!"));
        // Set first so that a pause during the end screen no longer counts as minimizing the
        // match.
        _matchEnded = true;
        _endMatchVc.SetupResults(message.result, true);

        _gameplayViewController.PresentViewController(_endMatchVc.GetViewController());

        // Reads the player cache (PublicId, TotalMatches) before HandleReward updates it through
        // UpdatePlayerMetagame.
        MatchEndRequests(message.result);

        _rewardHandler.HandleReward(message);

    }

    private void MatchEndRequests(IDictionary<string, EndMatchPlayerResult> results)
    {
        // Indexes by the local player's public id, and throws KeyNotFoundException if the results
        // lack that key.
        EndMatchPlayerResult playerResult = results[_playerCache.PublicId];

        // Here a win means a positive coin difference, while the reward handler decides a win by
        // comparing scores.
        bool playerWonMatch = playerResult.CoinsDiff > 0;
        bool playerKnockedOut = (playerResult.Offer != null && playerResult.Offer.HasOffer);

        if (playerWonMatch && _rating.ShouldPresentRating())
        {
            _mainHubPresentRequester.RequestPresentRating();
        }

        if (playerKnockedOut) {
            _mainHubPresentRequester.RequestPresentDoubleOfferLoss(_tourId);
        }

        // Every branch ends in ShowTapToContinue: after the league lookup succeeds or fails on a
        // win, or at once otherwise.
        if (playerWonMatch)
        {
            // Clears any pending rank-up request. A new one is made only if the rank actually
            // changed.
            _mainHubPresentRequester.ForgetPresentLeagueRankUpRequest();
            _leaguesClient.GetTopnLeague(2,
                (LeagueRanking ranking) =>
                {
                    // The fetched ranking already includes this match's coins, and the adapter
                    // works out where the player stood before the match.
                    IList<LeaguePlayerEntry> adaptedEntries = AdaptRankingPrePlayerMatch(ranking.Entries, (int)playerResult.CoinsDiff, out int newRanking, out int previousRanking);
                    bool shouldPresentRankingUp = newRanking != previousRanking;
                    if(shouldPresentRankingUp)
                    {
                        // The list handed to the popup has ranks as they were before the match,
                        // with the player's earnings restored to the current value.
                        ranking.Entries = adaptedEntries;
                        _mainHubPresentRequester.RequestPresentLeagueRankUp(ranking, previousRanking, newRanking);
                    }
                    _endMatchVc.ShowTapToContinue();
                },
                () =>
                {
                    Logger.Log("MatchHandler::MatchEndRequests -> Failure on GetTopnLegue");
                    _endMatchVc.ShowTapToContinue();
                });
        }
        else
        {
            _endMatchVc.ShowTapToContinue();
        }

        // On the first match the shop is refreshed, and both the success and failure callbacks
        // ignore the result.
        bool isFirstMatch = _playerCache.TotalMatches == 0;
        if (isFirstMatch)
        {
            _shopClient.RefreshShop((JsonObject data) => { }, (JsonObject data) => { });
        }
    }


    /// <summary>
    /// Takes the player's current rank, lowers the player's earnings by the prize, re-sorts by
    /// earnings and renumbers every entry from 1, then reads the player's rank again and restores
    /// the earnings. For example, the player has 450 at rank 1, A has 400 at rank 2, and the prize
    /// is 100: the player drops to 350, the sort gives A rank 1 and the player rank 2, so previous
    /// is 2 and new is 1. Without a player entry both stay 0. OrderByDescending is stable, so ties
    /// keep their input order.
    /// </summary>
    private IList<LeaguePlayerEntry> AdaptRankingPrePlayerMatch(IList<LeaguePlayerEntry> list, int lastMatchPrize, out int newPosition, out int previousPosition)
    {
        newPosition = 0;
        previousPosition = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            LeaguePlayerEntry entry = list[i];
            if (entry.IsPlayer)
            {
                newPosition = entry.Rank;
                entry.SubtractEarning(lastMatchPrize);
                break;
            }
        }

        IList<LeaguePlayerEntry> orderedList = list.OrderByDescending(o => o.Earnings).ToList();

        for (int i = 0; i < orderedList.Count; ++i)
        {
            LeaguePlayerEntry entry = orderedList[i];
            entry.ChangeRank(i + 1);
            if (entry.IsPlayer)
            {
                previousPosition = entry.Rank;
                entry.AddEarning(lastMatchPrize);
            }
        }
        return orderedList;
    }
}
