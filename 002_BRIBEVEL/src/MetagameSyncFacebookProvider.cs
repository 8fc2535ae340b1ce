/*
 * Links the player's server account to Facebook and recovers it from Facebook. Login and identity
 * come from the platform's local user. GetPlayer and SyncPlayer each request a token from the
 * platform first. Only then do they send the local user id and that token as a JSON body to a
 * named server handler through the client queue's RequestOffQueue. The provider reports itself as
 * enabled, able to log out and a friend provider.
 */
using System;
using CustomExtensions;
using Facebook.Unity;
using SimpleJson;

public class MetagameSyncFacebookProvider : IMetagameSyncProvider
{
    /// <summary>
    /// Client queue used for both server calls.
    /// </summary>
    private MetagameClientQueue queue;
    private string env;
    private MetagameFacebookSocialPlatform platform;
    
    /// <summary>
    /// Fixed provider kind, the same for every instance.
    /// </summary>
    public MetagameSyncClient.MetagameSyncProviderType Type { get { return MetagameSyncClient.MetagameSyncProviderType.MetagameSyncProviderFacebook; } }

    public MetagameSyncFacebookProvider(MetagameClientQueue queue, string env)
    {
        this.queue = queue;
        this.env = env;

        // Each provider creates its own Facebook social platform, and every login check reads that
        // platform's localUser.
        this.platform = new MetagameFacebookSocialPlatform();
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

        if (IsLogged())
        {
            status = platform.localUser.id;
        }

        return status;
    }

    public string GetProviderName()
    {
        return "Facebook";
    }

    /// <summary>
    /// A failed result whose message contains "cancelled" goes to cancel, which may be null. Any
    /// other failure goes to failure. success and failure are called without a null check, so both
    /// must be supplied.
    /// </summary>
    public void Login(Action success, Action failure, Action cancel)
    {
        platform.localUser.Authenticate((succeeded, message) =>
        {
            if (succeeded)
            {
                success();
            }
            else if (message.Contains("cancelled"))
            {
                if (cancel != null) cancel();
            }
            else
            {
                failure();
            }
        });
    }

    public void Logout()
    {
        // Logs out through the Facebook SDK directly, not through the platform wrapper.
        FB.LogOut();
    }

    public bool CanLogout()
    {
        return true;
    }

    public string GetUserName()
    {
        return platform.localUser.userName;
    }

    public bool IsLogged()
    {
        return platform.localUser.authenticated;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public bool IsFriendProvider()
    {
        return true;
    }

    /// <summary>
    /// The server request is sent only inside the token callback. On success the reply's
    /// playerPublicId, playerAccessToken, name and trophies become a PlayerRecoveryInfo. On failure
    /// only the error code reaches the caller. Either callback may be null.
    /// </summary>
    public void GetPlayer(Action<PlayerRecoveryInfo> success, Action<string> failure)
    {
        platform.RequestToken(token =>
        {
            // The body is a delegate, so the JSON object and the localUser.id it holds are read
            // only when it is invoked.
            Func<JsonObject> body = () =>
            {
                JsonObject data = new JsonObject();

                data["providerUserId"] = platform.localUser.id;
                data["providerUserToken"] = token;

                return data;
            };

            queue.RequestOffQueue("metagame.accountsHandler.getPlayerCredentialsWithFacebook", body, (data) =>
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
    /// Same token-then-request flow as GetPlayer, sent to the link handler. The body holds only the
    /// provider user id and token, and success receives no server data.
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

            queue.RequestOffQueue("metagame.accountsHandler.linkFacebookAccount", body, (data) =>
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
