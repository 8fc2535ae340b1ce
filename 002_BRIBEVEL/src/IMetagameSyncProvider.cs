/*
 * Account sync provider: login and logout, enabled, logged-in and friend-provider checks, player
 * recovery lookup, and syncing a player id.
 */
using System;

public interface IMetagameSyncProvider {

    MetagameSyncClient.MetagameSyncProviderType Type
    {
        get;
    }

    MetagameSocialPlatform GetSocialPlatform();

    string GetLoggedId();

    /// <summary>
    /// Login reports one of three outcomes through separate success, failure and cancel callbacks.
    /// </summary>
    void Login(Action success, Action failure, Action cancel);

    void Logout();

    bool CanLogout();

    bool IsLogged();

    bool IsEnabled();

    bool IsFriendProvider();

    void GetPlayer(Action<PlayerRecoveryInfo> success, Action<string> failure);

    void SyncPlayer(string playerId, Action success, Action failure);

    void SetEnv(string env);

    string GetProviderName();

    string GetUserName();
}
