/*
 * Registers this game server as a room with an HTTP matchmaker. RegisterIntoMatchmaker builds a
 * JSON room description with a fixed id, game and room type, and PUTs it to a path built from
 * those values. It reports success only for status 200; every other status goes to the failure
 * callback with that code.
 */
using BestHTTP;
using SimpleJson;
using System;
using System.Text;

public class MatchmakerClient
{
    string _matchmakerUrl;

    public MatchmakerClient(string matchmakerUrl)
    {
        _matchmakerUrl = matchmakerUrl;
    }

    public void RegisterIntoMatchmaker(string host, int port, Action success, Action<int> failure)
    {
        var metadata = new JsonObject();
        // The host metadata joins host and port as "host:port"; the server id is sent empty.
        metadata["host"] = string.Format("{0}:{1}", host, port);
        metadata["pitaya_server_id"] = "";

        JsonObject data = new JsonObject();
        data["id"] = "dev-room";
        data["gameId"] = "tennis";
        data["roomType"] = "default";
        data["metadata"] = metadata;

        string requestBody = data.ToString();
        // With the values above, this path is games/tennis/rooms/default/room/registerRoom.
        string path = string.Format("games/{0}/rooms/{1}/room/registerRoom", data["gameId"], data["roomType"]);
        var request = CreateRequest(_matchmakerUrl, path, HTTPMethods.Put, System.Text.Encoding.UTF8.GetBytes(requestBody));
        request.Callback = (HTTPRequest originalRequest, HTTPResponse response) => {
            // A null response keeps the 0 default, so it reaches the failure callback.
            int statusCode = 0;
            JsonObject responseObject = new JsonObject();

            if (response != null)
            {
                statusCode = response.StatusCode;
                string responseBody = Encoding.UTF8.GetString(response.Data, 0, response.Data.Length);
                // A body that fails to parse is ignored; only the status code decides the outcome.
                try
                {
                    responseObject = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(responseBody);
                }
                catch (Exception)
                {
                }
            }

            if (statusCode == 200)
            {
                if (success != null)
                    success();
            }
            else
            {
                if (failure != null)
                    failure(statusCode);
            }
        };

        request.Send();
    }

    private HTTPRequest CreateRequest(string url, string path, HTTPMethods method, byte[] content = null)
    {
        // The base url and path are joined with a single slash, so the url should not end in one.
        HTTPRequest request = new HTTPRequest(new Uri(string.Format("{0}/{1}", url, path)));
        request.MethodType = method;
        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        request.RawData = content;
        return request;
    }
}
