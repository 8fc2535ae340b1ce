/*
 * Reads the details needed to rejoin a running match from a matchmaking JSON object, keeping the
 * object itself and picking the tour id for the requesting player's side.
 */
using SimpleJson;
using CustomExtensions;

public class RejoinMatchInfo
{
    public string MatchId { get; private set; }
    public string Ip { get; private set; }
    public int Port { get; private set; }
    public string TourId { get; private set; }
    public JsonObject MatchmakingData { get; private set;}


    public RejoinMatchInfo(JsonObject data, string playerPublicId)
    {
        MatchmakingData = data;
        MatchId = data.Get<string>("matchId");
        Ip = data.Get<string>("ip");
        // The port arrives as a boxed long and is cast down to int.
        Port = (int)((long)data["port"]);
        JsonArray teamA = data.Get<JsonArray>("teamA");
        JsonArray teamB = data.Get<JsonArray>("teamB");
        RejoinMatchInfoPlayer playerA = new RejoinMatchInfoPlayer();
        RejoinMatchInfoPlayer playerB = new RejoinMatchInfoPlayer();

        // Each loop keeps only the last player of its team; an empty team leaves a default player.
        foreach(JsonObject reconnectPlayer in teamA)
        {
            playerA = GetPlayer(reconnectPlayer);
        }

        foreach(JsonObject reconnectPlayer in teamB)
        {
            playerB = GetPlayer(reconnectPlayer);
        }

        // When the team A player's public id differs, team B's tour id is used without checking
        // B's id.
        if(playerA.publicId == playerPublicId)
        {
            TourId = playerA.tourId;
        }else
        {
            TourId = playerB.tourId;
        }
    }

    private RejoinMatchInfoPlayer GetPlayer(JsonObject data)
    {
        var player = new RejoinMatchInfoPlayer()
        {
            publicId = data.Get<string>("publicId"),
            tourId = data.Get<string>("tourId")
        };

        return player;
    }
}
