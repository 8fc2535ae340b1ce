/*
 * Links the local player account to external login providers and checks whether the two agree. The
 * constructor registers a Game Center and a Facebook provider, and every per-provider call goes
 * through Get, which reads the dictionary directly. A provider counts as synced when its logged-in
 * id equals the id the player cache stores for it. SyncAccount asks the provider for its player,
 * then either reports success, hands back a conflicting account, or creates a new link.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MetagameSyncClient {
    public enum MetagameSyncProviderType {
        MetagameSyncProviderNull,
        MetagameSyncProviderFacebook,
        MetagameSyncProviderGooglePlay,
        MetagameSyncProviderGameCenter
    }

    private MetagameClientQueue _queue;  // Not used for now.
    private MetagamePlayerCache _playerCache;
    private IDictionary<MetagameSyncProviderType, IMetagameSyncProvider> _providers;

    public MetagameSyncClient(MetagameClientQueue queue, MetagamePlayerCache playerCache, string env) {
        _queue = queue;
        _playerCache = playerCache;

        _providers = new Dictionary<MetagameSyncProviderType, IMetagameSyncProvider>();
        // Only these two types are registered, so Get for MetagameSyncProviderNull or
        // MetagameSyncProviderGooglePlay throws KeyNotFoundException.
        _providers[MetagameSyncProviderType.MetagameSyncProviderGameCenter] = new MetagameSyncGameCenterProvider(queue, env);
        _providers[MetagameSyncProviderType.MetagameSyncProviderFacebook] = new MetagameSyncFacebookProvider(queue, env);
    }

    public IList<IMetagameSyncProvider> Providers() {
        // ToList returns a new list, so callers get a snapshot of the providers and cannot change
        // the map through it.
        return _providers.Values.ToList();
    }

    public void SetEnv(string env) {
        foreach (IMetagameSyncProvider provider in _providers.Values) {
            provider.SetEnv(env);
        }
    }

    public string GetProviderName(MetagameSyncProviderType provider) {
        return Get(provider).GetProviderName();
    }

    public bool IsEnabled(MetagameSyncProviderType provider) {
        return Get(provider).IsEnabled();
    }

    public bool IsLogged(MetagameSyncProviderType provider) {
        return Get(provider).IsLogged();
    }

    public bool IsSynced(MetagameSyncProviderType provider) {
        return (Get(provider).GetLoggedId() == _playerCache.GetSyncProviderId(provider));
    }

    public void RecoverAccount(MetagameSyncProviderType provider, string publicId, string accessToken) {
        _playerCache.GetPlayer().Save(accessToken, publicId);
    }

    public void Login(MetagameSyncProviderType provider, Action success = null, Action failure = null, Action cancel = null) {
        IMetagameSyncProvider syncProvider = Get(provider);
        // When the provider is already logged in, success runs at once and the provider's own
        // Login is not called.
        if (syncProvider.IsLogged()) {
            if (success != null) {
                success();
            }
        } else {
            syncProvider.Login(success, failure, cancel);
        }
    }

    public void Logout(MetagameSyncProviderType provider) {
        Get(provider).Logout();
    }

    /**
     * Returns player account associated with the given service provider account.
     * Forced with "true" will force to download remote account if not already cached, then returns the cached account.
     */
    public void GetAccount(MetagameSyncProviderType provider, Action<PlayerRecoveryInfo> success = null, Action failure = null, bool forced = false) {
        if (IsLogged(provider)) {
            // With forced false and matching ids, the account is built from the local player cache
            // without asking the provider. Otherwise the provider's remote player is fetched, and
            // its error code is dropped on failure.
            if ((!forced) && IsSynced(provider)) {
                PlayerRecoveryInfo info = new PlayerRecoveryInfo(_playerCache.GetPlayer().PublicId, _playerCache.GetPlayer().AccessToken, _playerCache.Name, _playerCache.Trophies);
                if (success != null) {
                    success(info);
                }
            } else {
                Get(provider).GetPlayer(success, (string code) => {
                    if (failure != null) {
                        failure();
                    }
                }
                );
            }
        } else {
            if (failure != null) {
                failure();
            }
        }
    }

    public void SyncAccount(MetagameSyncProviderType provider, Action<PlayerRecoveryInfo> conflict = null, Action<string> success = null, Action<string> successNewLink = null,
        Action failure = null) {// Asynchronous method
        // 1. gets remote user from the provider
        IMetagameSyncProvider syncProvider = Get(provider);
        syncProvider.GetPlayer((PlayerRecoveryInfo recoverInfo) => {
            // 2. check if already synced
            if (IsSynced(provider)) {
                if (success != null) {
                    success(syncProvider.GetUserName());
                }
            } else {
                if (conflict != null) {
                    // Not synced means the provider already has a different player, so the remote
                    // account is passed to conflict for the caller to resolve.
                    conflict(recoverInfo);
                }
            }
        }, (string code) => {
            // If the provider doesn't have a user -> sync
            if (code.Contains("400")) {
                // A failure whose code contains "400" is read as the provider having no player
                // yet, so the local public id is linked to it. On success the provider's logged-in
                // id is stored in the player cache, so IsSynced compares equal while that id stays
                // the same.
                syncProvider.SyncPlayer(_playerCache.GetPlayer().PublicId, () => {
                    _playerCache.SetSyncProviderId(provider, Get(provider).GetLoggedId());
                    if (successNewLink != null) {
                        successNewLink(syncProvider.GetUserName());
                    }
                }, failure);
            } else {
                if (failure != null) {
                    failure();
                }
            }
        });
    }

    public IMetagameSyncProvider Get(MetagameSyncProviderType type) {
        return _providers[type];
    }
}
