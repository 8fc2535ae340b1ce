/*
 * Turns the server's match-result JSON into a MatchEndedMessage and uploads replays. Parse walks
 * the match's metagame ids and looks up each player's entry under "players". For each player it
 * builds one EndMatchPlayerResult with trophy and currency deltas and totals, that player's score,
 * an optional chest prize, and optional purchase offers read by the two ParseEndOfferMessage
 * overloads. A player whose id equals Guid.Empty gets a zero-filled payload instead of a server
 * entry.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using FastTouch.FastTouch.Matches;
using JetBrains.Annotations;
using SimpleJson;
using UnityEngine;

public class OnlineMatchServerEndHandler : IMatchServerEndMatchHandler
{
    private readonly MatchData _matchData;
    /// <summary>
    /// These are the keys read from each player's result object. The zero-filled payload is written
    /// with the same keys, so both paths share the single constructor call below.
    /// </summary>
    private readonly string TrophiesDeltaJsonKey = "trophiesDelta";
    private readonly string SoftCurrencyDeltaJsonKey = "softCurrencyDelta";
    private readonly string TrophiesAbsoluteJsonKey = "trophies";
    private readonly string SoftCurrencyAbsoluteJsonKey = "softCurrency";
    private readonly string TourIdJsonKey = "tourId";

    public OnlineMatchServerEndHandler(MatchData matchData)
    {
        _matchData = matchData;
    }

    /// <summary>
    /// Serialises the replay and uploads it under the match id plus ".tcr", returning whatever the
    /// uploader returns.
    /// </summary>
    public string UploadReplay(string matchId, Replay replay) 
    { 
        return ReplayUploader.Upload(matchId + ".tcr", ReplaySerializer.Serialize(replay));
    }
    
    public MatchEndedMessage Parse(JsonObject matchResultPayload, IDictionary<Team, int> scores) {

        var rankedMatchResult = new List<EndMatchPlayerResult>();
        var playersPayloadResult = matchResultPayload["players"] as SimpleJson.JsonObject;
        

        // Each pair's key indexes Profiles() to find the team whose score is reported, and its
        // value is the player id. Results keep the order of MetagameIds.
        foreach (var pair in _matchData.MetagameIds()) {
            string playerID = pair.Value;
            var prize = new EndMatchPrize();
            var offerMessage = new MatchEndOfferMessage();
            var arenaOfferMessage = new MatchEndArenaOfferMessage();
            // A player id that does not match P1 resolves to P2's profile, which supplies the
            // name.
            var profile = _matchData.P1.PlayerId.Equals(playerID) ? _matchData.P1 : _matchData.P2;
            JsonObject playerResultPayload = new JsonObject();

            // A player id equal to Guid.Empty has no server entry. Its payload is filled with
            // zeros, an empty tour id and no forfeit, so the reads below find every key.
            if (playerID.Equals(Guid.Empty.ToString())) {
                
                // These values are stored as long because the constructor call below unboxes them
                // with (long) casts, which throw on any other boxed numeric type.
                playerResultPayload[TrophiesDeltaJsonKey] = 0L;
                playerResultPayload[SoftCurrencyDeltaJsonKey] = 0L;
                playerResultPayload[TrophiesAbsoluteJsonKey] = 0L;
                playerResultPayload[SoftCurrencyAbsoluteJsonKey] = 0L;
                playerResultPayload[TourIdJsonKey] = "";
                playerResultPayload["forfeited"] = false;
            }
            else {
                playerResultPayload = playersPayloadResult[playerID] as SimpleJson.JsonObject;
                // Without a matchChest object, the default EndMatchPrize created above is kept.
                var chest = playerResultPayload["matchChest"] as SimpleJson.JsonObject;
                if (chest != null) {
                    prize = new EndMatchPrize();
                    prize.BagSlot = chest.Get<short>("position");
                    prize.BagType = chest.Get<string>("subType");
                    prize.TourId = chest.Get<string>("tourId");
                }

                var offerPayload = playerResultPayload["doubleDefeatPack"] as SimpleJson.JsonObject;
                if (offerPayload != null) {
                    offerMessage = ParseEndOfferMessage(offerPayload);
                }
                
                var arenaOfferPayload = playerResultPayload["newTourPack"] as SimpleJson.JsonObject;
                if (arenaOfferPayload != null) {

                    // The expiry string is passed through unparsed as the arena offer's end date.
                    var expiration = playerResultPayload["newTourPackValidUntil"] as string;
                    arenaOfferMessage = ParseEndOfferMessage(arenaOfferPayload, expiration);
                }
            }
            
            // Payload values are passed in key order: trophy delta, coin delta, trophy total, then
            // coin total. The score is cast to short.
            var playerResult = new EndMatchPlayerResult(
                playerID,
                profile.Name,
                (long)playerResultPayload[TrophiesDeltaJsonKey],
                (long)playerResultPayload[SoftCurrencyDeltaJsonKey],
                (long)playerResultPayload[TrophiesAbsoluteJsonKey],
                (long)playerResultPayload[SoftCurrencyAbsoluteJsonKey],
                (short)scores[_matchData.Profiles()[pair.Key].Team],
                playerResultPayload[TourIdJsonKey].ToString(),
                prize,
                offerMessage,
                arenaOfferMessage,
                playerResultPayload.Get<bool>("forfeited"));
            
            rankedMatchResult.Add(playerResult);
        }

        return new MatchEndedMessage(rankedMatchResult.ToArray());
    }
    
    [CanBeNull]
    private MatchEndOfferMessage ParseEndOfferMessage(JsonObject pack) {

        var buyInfo = pack.Get<JsonObject>("buyInfo");
        var reward = pack.Get<JsonObject>("reward");
        // A missing chests object is replaced by an empty one, so the loop below then runs zero
        // times.
        var chests = reward.GetWithDefault < JsonObject> ("chests", new JsonObject ());
        // The metadata field is a JSON-encoded string that is deserialised separately, and a
        // result that is not a JsonObject makes this cast throw.
        var metadata = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(pack.Get<string>("metadata"));
        var packId = pack.Get<string>("packId");
        var name = pack.Get<string>("name");
        var type = pack.Get<string>("type");
        var productSku = buyInfo.GetWithDefault<string>("productSku", "");
        int requiredMoney = buyInfo.GetWithDefault<int>("hardCurrency", 0);
        int requiredSoftMoney = buyInfo.GetWithDefault<int>("softCurrency", 0);
        
        int softCoins = reward.GetWithDefault<int>("hardCurrency", 0);
        int trophies = reward.GetWithDefault<int>("softCurrency", 0);
        string chest = "";

        foreach (string sa in chests.Keys) {
            chest = sa;
        }

        var offerTour = "";
        int offerUpgValue = 5;
        if (metadata != null) {
            offerTour = metadata.GetWithDefault<string>("tour", "");
            offerUpgValue = metadata.GetWithDefault<int>("offerValue", 5);
        }

        return new MatchEndOfferMessage(
            packId,
            name,
            productSku,
            chest,
            type,
            trophies,
            softCoins,
            requiredMoney,
            requiredSoftMoney);
    }
    
    [CanBeNull]
    private MatchEndArenaOfferMessage ParseEndOfferMessage(JsonObject pack, string endDate) {

        var buyInfo = pack.Get<JsonObject>("buyInfo");
        var reward = pack.Get<JsonObject>("reward");
        var chests = reward.GetWithDefault < JsonObject> ("chests", new JsonObject ());
        var metadata = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(pack.Get<string>("metadata"));
        var packId = pack.Get<string>("packId");
        var name = pack.Get<string>("name");
        var type = pack.Get<string>("type");
        var productSku = buyInfo.GetWithDefault<string>("productSku", "");
        int requiredMoney = buyInfo.GetWithDefault<int>("hardCurrency", 0);
        int requiredSoftMoney = buyInfo.GetWithDefault<int>("softCurrency", 0);
        
        int softCoins = reward.GetWithDefault<int>("hardCurrency", 0);
        int trophies = reward.GetWithDefault<int>("softCurrency", 0);
        string chest = "";

        foreach (string sa in chests.Keys) {
            chest = sa;
        }

        var offerTour = "";
        int offerUpgValue = 5;
        if (metadata != null) {
            offerTour = metadata.GetWithDefault<string>("tour", "");
            offerUpgValue = metadata.GetWithDefault<int>("offerValue", 5);
        }
        
        return new MatchEndArenaOfferMessage(
            packId,
            name,
            productSku,
            chest,
            type,
            trophies,
            softCoins,
            requiredMoney,
            requiredSoftMoney,
            offerTour,
            offerUpgValue,
            endDate);
    }
    
}
