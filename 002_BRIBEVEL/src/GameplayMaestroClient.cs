/*
 * Reports this game server's state to Maestro through the static MaestroClient.
 * NullGameplayMaestroClient does nothing except run the terminating callback at once. The caller
 * calls Update repeatedly, and once the interval has passed it pings, reports a status and
 * publishes match counts. The status depends on the terminating flag and the router's match count:
 * Ready with the Pitaya server id below capacity, Occupied at capacity, Terminating while matches
 * remain, and Terminated plus the stored callback and Application.Quit once none remain.
 * OnMatchEndedHandler repeats this check with the last flag, so shutdown can happen when the final
 * match ends.
 */
using System;
using System.Collections.Concurrent;

using Pitaya;

using UnityEngine;

public class NullGameplayMaestroClient : IGameplayMaestroClient {
  public void OnMatchEndedHandler() { }

  public void Update(bool terminating) { }


  public void UpdateMaestroStatus(bool terminating) { }

  public void UpdateMatchmakerStatus() { }

  public void SendTerminatedStatus() { }

  /// <summary>
  /// Nothing is waited on here, so the callback runs immediately; a null callback is skipped.
  /// </summary>
  public void SendTerminatingStatus(Action terminatedCallback) {
    if (terminatedCallback != null) {
      terminatedCallback();
    }
  }
}

public class GameplayMaestroClient : IGameplayMaestroClient {
  public int MaestroUpdateInterval { set { _maestroUpdateInterval = value; } }

  /// <summary>
  /// Seconds between periodic reports in Update; zero makes every Update report.
  /// </summary>
  private int _maestroUpdateInterval = 10;
  private GameplayMatchRouter _router;
  private GameplayMatchMapState _mapState;
  private Action _terminatedCallback;

  /// <summary>
  /// Starts at DateTime.MinValue, so the first Update always reports.
  /// </summary>
  private DateTime _lastMaestroUpdate;
  private int _maxNumberOfMatches;
  private bool _terminating = false;
  private string _pitayaServerID;

  public GameplayMaestroClient(string maestroUrl, GameplayMatchRouter router, GameplayMatchMapState mapState, string serverID, int maxNumberOfMatches, MaestroClient.OnTerminating onTerminatingFunction) {
    MaestroClient.Initialize(maestroUrl, null, null, false, 30.0f, onTerminatingFunction);
    _router = router;
    _mapState = mapState;
    _pitayaServerID = serverID;
    _maxNumberOfMatches = maxNumberOfMatches;
  }

  public void OnMatchEndedHandler() {
    UpdateMaestroStatus(_terminating);
  }

  public void SendStatusTerminated() {
    MaestroClient.UpdateStatus(MaestroClient.Status.Terminated);
  }

  public void Update(bool terminating) {
    var currentTime = DateTime.UtcNow;
    if ((currentTime - _lastMaestroUpdate).TotalSeconds >= _maestroUpdateInterval) {
      PingMaestro();
      UpdateMaestroStatus(terminating);
      UpdateMatchmakerStatus();
      _lastMaestroUpdate = currentTime;
    }
  }

  public void UpdateMaestroStatus(bool terminating) {
    // Every call overwrites the stored flag, so a later Update(false) clears a terminating state
    // set by SendTerminatingStatus.
    _terminating = terminating;
    Logger.Log("UpdateMaestroStatus - terminating: " + terminating);
    if (_terminating) {
      if (_router.GetMatchesCount() == 0) {
        Logger.Log("Application.Quit() called on UpdateMaestroStatus");
        MaestroClient.UpdateStatus(MaestroClient.Status.Terminated);
        if (_terminatedCallback != null) {
          // The field is cleared before the callback runs, so a re-entrant status update during
          // the callback cannot run it a second time.
          var callback = _terminatedCallback;
          _terminatedCallback = null;
          callback();
        }
        Application.Quit();
      } else {
        Logger.Log("UpdateMaestroStatus - Waiting matches to finish");
        MaestroClient.UpdateStatus(MaestroClient.Status.Terminating);
      }
    } else {
      // Example: with a limit of 4, four running matches report Occupied and three report Ready.
      if (_router.GetMatchesCount() >= _maxNumberOfMatches) {
        MaestroClient.UpdateStatus(MaestroClient.Status.Occupied);
      } else {
        var status = new SimpleJson.JsonObject();
        status["pitaya_server_id"] = _pitayaServerID;
        MaestroClient.UpdateStatus(MaestroClient.Status.Ready, status.ToString());
      }
    }
  }

  public void SendTerminatedStatus() {
    Logger.Log(string.Format("GameplayMaestroClient: {0}", MaestroClient.Status.Terminated));
    MaestroClient.UpdateStatus(MaestroClient.Status.Terminated);
  }

  public void SendTerminatingStatus(Action terminatedCallback) {
    _terminating = true;
    // Stored and invoked once no matches remain.
    _terminatedCallback = terminatedCallback;
    Logger.Log(string.Format("GameplayMaestroClient: {0}", MaestroClient.Status.Terminating));
    MaestroClient.UpdateStatus(MaestroClient.Status.Terminating);
  }

  public void UpdateMatchmakerStatus() {
    var eventData = new SimpleJson.JsonObject();
    // This key is written before the map-state entries, so a map-state key with the same name
    // would replace it.
    eventData["max_matches"] = _maxNumberOfMatches.ToString();
    foreach (var pair in _mapState.GetMapState()) {
      eventData[pair.Key] = pair.Value;
    }
    MaestroClient.RoomEvent("updateActiveMatches", eventData.ToString());
  }

  private void PingMaestro() {
    MaestroClient.Ping();
  }
}
