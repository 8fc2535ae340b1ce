/*
 * Satisfies IMatchmakingClient without a matchmaking server. RequestMatch builds two hard-coded
 * JSON documents and asks the local match handler to create a match from the first one. Once the
 * handler calls back, it turns the second document into MatchmakingData and a gameplay client. The
 * first document (createData) describes the match to create. The second (data) has the shape of
 * the matchFound reply that MatchmakingClient parses, with code, msg, ip and port. Both carry the
 * same matchId and team rosters, so change them together. The cancel and rematch-subscribe methods
 * report success at once instead of waiting on any route.
 */
using Maestro;
using SimpleJson;
using System;
using UnityEngine;
using UnityEngine.Networking;

public class LocalMatchmakingClient : IMatchmakingClient {

    /// <summary>
    /// Builds the gameplay client from the match id, ip and port read out of the reply document.
    /// </summary>
    private MetagameClientFactory _clientFactory;
    /// <summary>
    /// Receives the create document through ForceCreateMatch, and its callback is what lets the
    /// success path run.
    /// </summary>
    private LocalGameplayMatchHandlerClient _handlerClient;
    /// <summary>
    /// Converts the reply document plus the caller's tourId into MatchmakingData.
    /// </summary>
    private LocalGameplayMatchFactory _gameplayMatchFactory;
    /// <summary>
    /// Runs the success path through DispatchAsync once the local match has been created.
    /// </summary>
    private CoroutineWrapper _coroutineWrapper;

    /// <summary>
    /// Only stores the collaborators; nothing is created or subscribed until RequestMatch.
    /// </summary>
    public LocalMatchmakingClient(
        MetagameClientFactory clientFactory,
        LocalGameplayMatchHandlerClient handlerClient,
        LocalGameplayMatchFactory gameplayMatchFactory,
        CoroutineWrapper coroutineWrapper
    ) {
        _clientFactory = clientFactory;
        _handlerClient = handlerClient;
        _gameplayMatchFactory = gameplayMatchFactory;
        _coroutineWrapper = coroutineWrapper;
    }

    /// <summary>
    /// Resolves the request without a network round trip. afterRequest fires before the match is
    /// built, and success fires only after ForceCreateMatch calls back. tourId only reaches
    /// CreateMatchmakingData, while every tourId inside the JSON stays Tour1.
    /// </summary>
    public void RequestMatch(
        Action<MatchmakingData, IGameplayClient> success,
        Action<int> afterRequest,
        Action<string, string> failure,
        string tourId,
        bool forceGems
    ) {
        // The same value is spliced into both documents as raw JSON text through float-to-string
        // conversion, so 1 appears as "slowdownFactor":1. Non-integer values would be formatted by
        // the current culture.
        float slowdownFactor = 1;

        // Called synchronously, before the local match exists, with the same constant 1000 that
        // MatchmakingClient passes once its findMatch request is acknowledged.
        afterRequest?.Invoke(1000);

        // Create document for ForceCreateMatch. It holds a room index, both teams with the same
        // five level-0 items each, a per-player accessToken, the matchId, and botPublicIds listing
        // the same id as teamB's publicId. botSpec is keyed by that id and is a JSON string with
        // escaped quotes, not a nested object as in the reply document. The as cast yields null if
        // the parsed value is not a JsonObject.
        JsonObject createData = SimpleJson.SimpleJson.DeserializeObject("{" +
            @"""roomIndex"":1," +
            @"""slowdownFactor"":" + slowdownFactor + ","+
            @"""teamA"":" +
            @"[{" +
                @"""publicId"":""26833054-04cf-4c1d-8d8d-673fcf285eaa""," +
                @"""tourId"":""Tour1""," +
                @"""name"":""guest10000""," +
                @"""accessToken"":""ACCESS_TOKEN_PLACEHOLDER""," +
                @"""numberOfMatches"":0," +
                @"""trophies"":0," +
                @"""items"":" +
                @"[{" +
                    @"""id"":""33cdfa58-11a7-472b-a409-c3ce53375b7c""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""53172691-7421-4652-81ea-b91be4bd8fe5""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""37f7510d-42fc-473c-b90d-60f4cf59480b""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""291dfd81-73e7-4a1a-964a-3c664fb196da""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""1d15278b-5da0-4a3c-b7a2-9cf44a65af43""," +
                    @"""level"":0" +
                @"}]" +
            @"}]," +
            @"""teamB"":" +
            @"[{" +
                @"""publicId"":""00000000-0000-0000-0000-000000000000""," +
                @"""tourId"":""Tour1""," +
                @"""name"":""Opponent""," +
                @"""accessToken"":""00000000-0000-0000-0000-000000000000""," +
                @"""numberOfMatches"":0," +
                @"""trophies"":0," +
                @"""items"":" +
                @"[{" +
                    @"""id"":""33cdfa58-11a7-472b-a409-c3ce53375b7c""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""53172691-7421-4652-81ea-b91be4bd8fe5""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""37f7510d-42fc-473c-b90d-60f4cf59480b""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""291dfd81-73e7-4a1a-964a-3c664fb196da""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""1d15278b-5da0-4a3c-b7a2-9cf44a65af43""," +
                    @"""level"":0" +
                @"}]" +
            @"}]," +
            @"""matchId"":""c39c75dc-628a-4b0d-9d00-99401b90dc06""," +
            @"""botPublicIds"":" +
            @"[" +
                @"""00000000-0000-0000-0000-000000000000""" +
            @"]," +
            @"""botSpec"":" +
            @"""{\""00000000-0000-0000-0000-000000000000\"":{\""decisionTypes\"":{\""moveDecisionType\"":0,\""strokeDecisionType\"":1},\""physics\"":{\""backhandAccuracy\"":0.6,\""backhandPower\"":0.95,\""fronthandAccuracy\"":0.6,\""fronthandPower\"":0.95,\""height\"":1.8,\""maxRecoverTime\"":0.6,\""maxShotSpeed\"":50,\""minRecoverTime\"":0.4,\""reach\"":1,\""responseTime\"":0.3,\""serveAccuracy\"":100,\""servePower\"":0.95,\""speed\"":4,\""stamina\"":150,\""volleyAccuracy\"":0.6,\""volleyPower\"":0.95}}}""" +
        "}") as JsonObject;

        // Reply document in the shape MatchmakingClient's matchFound handler reads: code, msg, ip
        // and port, plus rosters, tourId, matchId and botSpec as a nested object. ip is quoted
        // around ServerDefines.localhost, while listenPort is inserted unquoted, so it must format
        // as a JSON number for the port cast below to work.
        JsonObject data = SimpleJson.SimpleJson.DeserializeObject("{" +
            @"""code"":""TEN-200""," +
            @"""msg"":""""," +
            @"""slowdownFactor"":" + slowdownFactor+ ","+
            @"""ip"":""" + ServerDefines.localhost + @"""," +
            @"""port"":" + ServerDefines.listenPort + "," +
            @"""teamA"":" +
            @"[{" +
                @"""publicId"":""26833054-04cf-4c1d-8d8d-673fcf285eaa""," +
                @"""name"":""guest10000""," +
                @"""numberOfMatches"":0," +
                @"""tourId"":""Tour1""," +
                @"""trophies"":0," +
                @"""items"":" +
                @"[{" +
                    @"""id"":""33cdfa58-11a7-472b-a409-c3ce53375b7c""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""53172691-7421-4652-81ea-b91be4bd8fe5""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""37f7510d-42fc-473c-b90d-60f4cf59480b""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""291dfd81-73e7-4a1a-964a-3c664fb196da""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""1d15278b-5da0-4a3c-b7a2-9cf44a65af43""," +
                    @"""level"":0" +
                @"}]" +
            @"}]," +
            @"""teamB"":" +
            @"[{" +
                @"""publicId"":""00000000-0000-0000-0000-000000000000""," +
                @"""name"":""Opponent""," +
                @"""numberOfMatches"":0," +
                @"""tourId"":""Tour1""," +
                @"""trophies"":0," +
                @"""items"":" +
                @"[{" +
                    @"""id"":""33cdfa58-11a7-472b-a409-c3ce53375b7c""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""53172691-7421-4652-81ea-b91be4bd8fe5""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""37f7510d-42fc-473c-b90d-60f4cf59480b""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""291dfd81-73e7-4a1a-964a-3c664fb196da""," +
                    @"""level"":0" +
                @"}," +
                @"{" +
                    @"""id"":""1d15278b-5da0-4a3c-b7a2-9cf44a65af43""," +
                    @"""level"":0" +
                @"}]" +
            @"}]," +
            @"""tourId"":""Tour1""," +
            @"""matchId"":""c39c75dc-628a-4b0d-9d00-99401b90dc06""," +
            @"""botSpec"":" +
            @"{""00000000-0000-0000-0000-000000000000"":{""decisionTypes"":{""moveDecisionType"":0,""strokeDecisionType"":1},""physics"":{""backhandAccuracy"":0.6,""backhandPower"":0.95,""fronthandAccuracy"":0.6,""fronthandPower"":0.95,""height"":1.8,""maxRecoverTime"":0.6,""maxShotSpeed"":50,""minRecoverTime"":0.4,""reach"":1,""responseTime"":0.3,""serveAccuracy"":100,""servePower"":0.95,""speed"":4,""stamina"":150,""volleyAccuracy"":0.6,""volleyPower"":0.95}}}" +
        "}") as JsonObject;

        // Success is held back until the local handler invokes this callback; until then the
        // caller has only had afterRequest.
        _handlerClient.ForceCreateMatch(createData, () => {
            // Reading data and building the clients happen inside DispatchAsync rather than
            // directly in the handler's callback.
            _coroutineWrapper.DispatchAsync(() => {
                string ip = data["ip"] as string;
                // Whole JSON numbers come back as a boxed long, so the value is unboxed to long
                // first and then narrowed; a direct (int) unbox of a long would throw
                // InvalidCastException.
                int port = (int)(long)data["port"];
                // The caller's tourId is used here, not the Tour1 written into the documents.
                var matchmakingData = _gameplayMatchFactory.CreateMatchmakingData(tourId, data);

                // The gameplay client targets the ip and port from data and the MatchId taken from
                // the new MatchmakingData.
                success?.Invoke(matchmakingData, _clientFactory.CreateGameplayClient(
                    matchmakingData.MatchId, ip, port));
            });
        });
    }

    public void RequestRematch(Action<MatchmakingData, IGameplayClient> onMatchFound,
        Action<string, string> failure,
        string tourId,
        bool forceGems) {
 
    }

    /// <summary>
    /// With no queued search to cancel, success is called immediately.
    /// </summary>
    public void CancelMatch(Action success, Action<string> failure) {
        success();
    }

    /// <summary>
    /// Same as CancelMatch: success runs synchronously.
    /// </summary>
    public void CancelRematch(Action success, Action<string> failure) {
        success();
    }

    public void UnsubscribeFromRoutes() {
   
    }

    /// <summary>
    /// Reports an opponent rematch as soon as the caller subscribes, where MatchmakingClient waits
    /// for the rematchAccepted route.
    /// </summary>
    public void SubscribeToOpponentRematch(Action success) {
        success();
    }

    public void UnsubscribeFromOpponentRematch() {
       
    }

    /// <summary>
    /// Reports a cancel at once with string.Empty, where MatchmakingClient passes the
    /// cancellerPublicId from the route payload.
    /// </summary>
    public void SubscribeToOpponentRematchCancel(Action<string> success) {
        success(string.Empty);
    }

    public void UnsubscribeFromOpponentRematchCancel() {

    }
}
