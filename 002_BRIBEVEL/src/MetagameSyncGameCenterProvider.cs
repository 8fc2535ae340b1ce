/*
 * Game Center counterpart of the account provider. It authenticates through its own Game Center
 * social platform, then sends the local user id and a platform token to the server to recover or
 * link a player. Each server call waits for the token and goes through the client queue's
 * RequestOffQueue. The provider reports itself disabled, unable to log out and not a friend
 * provider.
 */
using System;
using CustomExtensions;
using SimpleJson;

public class MetagameSyncGameCenterProvider : IMetagameSyncProvider
{
    private MetagameClientQueue queue;
    private string env;
    private MetagameGameCenterSocialPlatform platform;
    
    /// <summary>
    /// Fixed provider kind, the same for every instance.
    /// </summary>
    public MetagameSyncClient.MetagameSyncProviderType Type { get { return MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderGameCenter; } }
	
    public MetagameSyncGameCenterProvider(MetagameClientQueue queue, string env)
    {
        this.queue = queue;
        this.env = env;
        
        // The platform is created per provider; IsLogged, GetUserName and GetLoggedId all read its
        // localUser.
        this.platform = new MetagameGameCenterSocialPlatform();
    }
    
    public MetagameSocialPlatform GetSocialPlatform()
    {
        return this.platform;
    }
    
    public void SetEnv(string env)
    {
        this.env = env;
    }
    
    /// <summary>
    /// Returns an empty string, not null, while the local user is not authenticated.
    /// </summary>
    public String GetLoggedId()
    { 
        var status = "";

        if (IsLogged ()) {
            status = platform.localUser.id;
        }

        return status;
    }

    public string GetProviderName()
    {
        return "Game Center";
    }

    /// <summary>
    /// The authenticate callback gives only a success flag, so cancel is never called and any
    /// unsuccessful attempt goes to failure. success and failure are called without null checks.
    /// </summary>
    public void Login(Action success, Action failure, Action cancel)
    {
        platform.localUser.Authenticate((succeeded) =>
        {
            if (succeeded)
            {
                success();
            }
            else {
                failure();
            }
        });
    }

    /// <summary>
    /// Has no body, matching CanLogout returning false.
    /// </summary>
    public void Logout()
    {

    }

    public bool CanLogout()
    {
        return false;
    }

    public string GetUserName()
    {
        return platform.localUser.userName;
    }

    public bool IsLogged()
    {
        return platform.localUser.authenticated;
    }

    /// <summary>
    /// Reports the provider as disabled; nothing in this class checks this value before logging in
    /// or calling the server.
    /// </summary>
    public bool IsEnabled()
    {
        return false;
    }

    public bool IsFriendProvider()
    {
        return false;
    }

    /// <summary>
    /// Requests a token, then sends the user id and token to the Game Center credentials handler.
    /// The reply's playerPublicId, playerAccessToken, name and trophies become a
    /// PlayerRecoveryInfo. A failure passes only the error code, and either callback may be null.
    /// </summary>
    public void GetPlayer(Action<PlayerRecoveryInfo> success, Action<string> failure)
    {
        platform.RequestToken(token =>
        {
            // The body delegate builds the JSON only when invoked, reading localUser.id at that
            // moment.
            Func<JsonObject> body = () =>
            {
                JsonObject data = new JsonObject();

                data["providerUserId"] = platform.localUser.id;
                data["providerUserToken"] = token;

                return data;
            };

            queue.RequestOffQueue("metagame.accountsHandler.getPlayerCredentialsWithGameCenter", body, (data) =>
            {
                string publicId = data.Get<string>("playerPublicId");
                string accessToken = data.Get<string>("playerAccessToken");
                string name = data.Get<string>("name");
                int trophies = data.Get<int>("trophies");

                var info = new PlayerRecoveryInfo(publicId, accessToken, name, trophies);
                if (success != null) success(info);

            },
                               (code, data) =>
                               {
                if (failure != null) failure(code);
            });
        });
    }

    /// <summary>
    /// Same token-then-request flow as GetPlayer, sent to the Game Center link handler. The body
    /// holds only the provider user id and token, and neither callback receives server data.
    /// </summary>
    public void SyncPlayer(string playerId, Action success, Action failure)
    {
        platform.RequestToken(token =>
        {
            Func<JsonObject> body = () =>
                           {
                JsonObject data = new JsonObject();

                data["providerUserId"] = platform.localUser.id;
                data["providerUserToken"] = token;

                return data;
            };

            queue.RequestOffQueue("metagame.accountsHandler.linkGameCenterAccount", body, (data) =>
                           {
                if (success != null) success();

            },
                                  (code, data) =>
                                  {
                if (failure != null) failure();
            });

        });
    }
}
