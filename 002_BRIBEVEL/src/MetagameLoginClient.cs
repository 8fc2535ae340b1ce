/*
 * Makes the two sign-in calls to the metagame server: creating a new player, or authenticating an
 * existing one with its access token. Both send the app version, and both read the server time and
 * the player object from a successful response. On error, both pass only the code and the
 * response's "payload" object, or null when it is absent, to failure.
 */
using System;
using CustomExtensions;
using SimpleJson;

public class MetagameLoginClient {

    private MetagameClient _client;

    public MetagameLoginClient(MetagameClient client) {
        _client = client;
    }

    public void CreatePlayer(Action<JsonObject, long> success, Action<string, JsonObject> failure) {
        
        JsonObject parameters = new JsonObject();
        parameters["clientVersion"] = UnityEngine.Application.version;
        var name = StringFormatter.SanitizeDeviceName(StringFormatter.WithoutEmojis(UnityEngine.SystemInfo.deviceName));
        // The device name has emojis removed and is sanitized, then names of three characters or
        // fewer are dropped. For example, "Abc" becomes null, "Pixel" is kept as is, and a
        // 20-character name is cut to its first 16 characters.
        parameters["name"] = name.Length > 3 ? name.Substring(0, Math.Min(name.Length, 16)) : null;
        // An empty or null region id is sent as null.
        parameters["locale"] = !string.IsNullOrEmpty(BRIBEVEL.Region.Id) ? BRIBEVEL.Region.Id : null;        

        _client.Request(
            "metagame.playerHandler.create",
            parameters,
            data => {
                long timestampUtc = data.Get<long>("time");
                var playerData = data["player"] as JsonObject;
                
                if (success != null) {
                    success(playerData, timestampUtc);
                }
            },
            (error, code, data) => {
                JsonObject payload = null;
                if (data.ContainsKey("payload")) {
                    payload = data["payload"] as JsonObject;
                }

                if (failure != null) {
                    failure(code, payload);
                }
            }
        );
    }

    public void AuthenticatePlayer(string accessToken, Action<JsonObject, JsonObject, long> success, Action<string, JsonObject> failure) {

		JsonObject parameters = new JsonObject();
		parameters["clientVersion"] = UnityEngine.Application.version;

        // An empty token is left out of the request entirely.
        if (accessToken.Length > 0) {
			parameters["AccessToken"] = accessToken;
		}

		_client.Request(
			"metagame.playerHandler.authenticate",
			parameters,
			data => {
                long timestampUtc = data.Get<long>("time");
				var playerData = data["player"] as JsonObject;
				// Null when the response has no match object; the loader treats that as nothing to
				// rejoin.
				var matchData = data["match"] as JsonObject;

				if (success != null) {
					success(playerData, matchData, timestampUtc);
				}
			},
			(error, code, data) => {
                JsonObject payload = null;
                if (data.ContainsKey("payload")) {
                    payload = data["payload"] as JsonObject;
                }

                if (failure != null) {
                    failure(code, payload);
                }
			}
		);
	}
}
