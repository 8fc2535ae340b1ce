/*
 * Reports server status to maestro: the terminating flag each update, match ends, matchmaker
 * status, and terminated or terminating signals.
 */
using System;

public interface IGameplayMaestroClient {
    void OnMatchEndedHandler();
    void Update(bool terminating);
    void UpdateMaestroStatus(bool terminating);
    void UpdateMatchmakerStatus();
    void SendTerminatedStatus();
    void SendTerminatingStatus(Action terminatedCallback);
}
