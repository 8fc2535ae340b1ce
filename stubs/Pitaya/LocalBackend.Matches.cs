// Stand-in for the game's backend behind the Pitaya client (Pitaya), its matchmaking part: a match
// server binds its session, a player's findMatch (or rematch) has that server create a bot match
// for the player (push game.gameHandler.createBotMatch), the server's matchCreated sends the player
// matchFound with the server's address (which authenticate answers as the match to rejoin until the
// result arrives; a search not yet found ends with its cancel or with the player's link), and the
// server's matchEnded applies the result to the player and keeps the match for the battle log. Its data (beside newPlayer.json):
//   matchmaking.json   the match server's address and port, the slowdown factor, the bots and the
//                      cycle of bags a won match gives
// Trophies, coins and the registration fee come from the tours config.
using System;
using System.Collections.Generic;
using SimpleJson;

namespace Pitaya
{
    public static partial class LocalBackend
    {
        class Match
        {
            public PitayaClient Client;
            public string Tour;
            public int Room;
            public JsonObject Bot;
            public JsonObject Created;
            // What matchFound told the player (and authenticate tells it until the match's result arrives).
            public JsonObject Found;
        }

        // The client whose request is being answered.
        static PitayaClient s_Caller;
        // The session of the match server, bound with game.gameHandler.bindUnitySession.
        static PitayaClient s_MatchServer;
        // Matches asked of the match server and not yet ended or cancelled, by match id.
        static readonly Dictionary<string, Match> s_Matches = new Dictionary<string, Match>();
        // The player's last match (its tour and bot), for a rematch.
        static Match s_LastMatch;

        static JsonObject BindUnitySession(JsonObject body)
        {
            s_MatchServer = s_Caller;
            return Ok(new JsonObject());
        }

        static JsonObject FindMatch(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            string tour = Text(body, "tour");
            if (player == null)
            {
                return Fail("TEN-404", "player not found");
            }
            if (tour == null || !((JsonObject)player["tours"]).ContainsKey(tour))
            {
                return Fail("TEN-400", "tour not unlocked: " + tour);
            }
            return CreateBotMatch(player, tour, null);
        }

        /// <summary>The bot of the last match accepts at once; the rematch is a new match with it.</summary>
        static JsonObject Rematch(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null || s_LastMatch == null)
            {
                return Fail("TEN-404", "no match to play again");
            }
            JsonObject answer = CreateBotMatch(player, s_LastMatch.Tour, s_LastMatch.Bot);
            if (Text(answer, "code") == "200")
            {
                s_Caller.Push("metagame.matchmakingHandler.rematchAccepted", new JsonObject { { "code", "200" } }.ToString());
            }
            return answer;
        }

        /// <summary>The caller's matches not yet found are dropped; the server cancels them when nobody joins.</summary>
        static JsonObject CancelMatchmaking(JsonObject body)
        {
            DropSearches(s_Caller);
            return Ok(new JsonObject());
        }

        /// <summary>The client's matches not yet found are dropped: its search is abandoned (cancelled, or its link dropped).</summary>
        static void DropSearches(PitayaClient client)
        {
            foreach (KeyValuePair<string, Match> match in new List<KeyValuePair<string, Match>>(s_Matches))
            {
                if (match.Value.Client == client && match.Value.Found == null)
                {
                    s_Matches.Remove(match.Key);
                }
            }
        }

        static JsonObject CreateBotMatch(JsonObject player, string tour, JsonObject bot)
        {
            if (s_MatchServer == null || !s_Clients.Contains(s_MatchServer))
            {
                return Fail("TEN-503", "no match server");
            }
            JsonObject settings = ReadData("matchmaking.json");
            JsonArray bots = settings != null ? settings["bots"] as JsonArray : null;
            if (bot == null && bots != null && bots.Count > 0)
            {
                bot = (JsonObject)bots[new Random().Next(bots.Count)];
            }
            if (bot == null)
            {
                return Fail("TEN-500", "the backend has no bots in matchmaking.json");
            }

            JsonObject me = Member(Text(player, "publicId"), Text(player, "name"), tour, Number(player, "trophies"), DeckItems(player));
            me["accessToken"] = Text(player, "accessToken");
            JsonObject opponent = Member(EmptyId, Text(bot, "name"), tour, Number(player, "trophies"), BotItems(bot));
            opponent["accessToken"] = Guid.NewGuid().ToString();

            var match = new Match { Client = s_Caller, Tour = tour, Bot = bot, Room = 0 };
            while (new List<Match>(s_Matches.Values).Exists(m => m.Room == match.Room))
            {
                match.Room++;
            }
            string matchId = Guid.NewGuid().ToString();
            match.Created = new JsonObject
            {
                { "matchId", matchId },
                { "roomIndex", (long)match.Room },
                { "slowdownFactor", settings["slowdownFactor"] },
                { "teamA", new JsonArray { me } },
                { "teamB", new JsonArray { opponent } },
                { "botPublicIds", new JsonArray { EmptyId } },
                { "botSpec", new JsonObject { { EmptyId, new JsonObject { { "decisionTypes", bot["decisionTypes"] }, { "physics", bot["physics"] } } } } },
            };
            s_Matches[matchId] = match;
            s_LastMatch = match;
            s_MatchServer.Push("game.gameHandler.createBotMatch", match.Created.ToString());
            return Ok(new JsonObject());
        }

        /// <summary>The match is ready on the server: its player hears where to play it.</summary>
        static JsonObject MatchCreated(JsonObject body)
        {
            Match match;
            string matchId = Text(body, "matchId");
            if (matchId != null && s_Matches.TryGetValue(matchId, out match) && match.Found == null)
            {
                JsonObject server = (JsonObject)ReadData("matchmaking.json")["matchServer"];
                JsonObject found = Copy(match.Created);
                found.Remove("roomIndex");
                found.Remove("botPublicIds");
                foreach (string team in new[] { "teamA", "teamB" })
                {
                    ((JsonObject)((JsonArray)found[team])[0]).Remove("accessToken");
                }
                found["code"] = "200";
                found["msg"] = "";
                found["ip"] = server["host"];
                found["port"] = server["port"];
                match.Found = found;
                match.Client.Push("metagame.matchmakingHandler.matchFound", found.ToString());
            }
            return Ok(new JsonObject());
        }

        /// <summary>The player's match found and not yet ended, as matchFound gave it (a game started again rejoins it); else empty.</summary>
        static JsonObject RunningMatch(JsonObject player)
        {
            foreach (Match match in s_Matches.Values)
            {
                if (match.Found != null && Text((JsonObject)((JsonArray)match.Found["teamA"])[0], "publicId") == Text(player, "publicId"))
                {
                    return Copy(match.Found);
                }
            }
            return new JsonObject();
        }

        static JsonObject MatchCancelled(JsonObject body)
        {
            s_Matches.Remove(Text(body, "matchId") ?? "");
            return Ok(new JsonObject());
        }

        /// <summary>
        /// Applies the result to the player (trophies and coins of the tour, wins or losses, a match
        /// bag into a free slot on a win), keeps the match for the battle log and answers with each
        /// player's result, as the match server's end handler reads it.
        /// </summary>
        static JsonObject MatchEnded(JsonObject body)
        {
            Match match;
            string matchId = Text(body, "matchId") ?? "";
            if (!s_Matches.TryGetValue(matchId, out match))
            {
                return FriendMatchEnded(body);
            }
            s_Matches.Remove(matchId);
            JsonObject player = KeptPlayer();
            var forfeiters = body.ContainsKey("forfeiterPublicIds") ? body["forfeiterPublicIds"] as JsonArray : null;
            forfeiters = forfeiters ?? new JsonArray();
            var players = new JsonObject();
            var log = Copy(match.Created);
            foreach (string team in new[] { "teamA", "teamB" })
            {
                JsonObject member = (JsonObject)((JsonArray)log[team])[0];
                member.Remove("accessToken");
                string id = Text(member, "publicId");
                JsonObject result = player != null && id == Text(player, "publicId")
                    ? ApplyResult(player, match.Tour, id == Text(body, "winnerPublicId"), forfeiters.Contains(id))
                    : Unchanged(id, forfeiters.Contains(id));
                players[id] = result;
                member["reward"] = new JsonObject { { "softCurrency", result["softCurrencyDelta"] }, { "trophies", result["trophiesDelta"] } };
                log[id == Text(body, "winnerPublicId") ? "winnerTeam" : "loserTeam"] = new JsonArray { member };
            }
            if (player != null)
            {
                string replay = Text(body, "replayUrl");
                RecordMatch(new JsonObject
                {
                    { "matchId", matchId },
                    { "createdAt", IsoDate(DateTime.UtcNow) },
                    { "replayUrl", replay },
                    { "validReplay", !string.IsNullOrEmpty(replay) },
                    { "gameplayVersion", Text(body, "gameplayVersion") },
                    { "winnerPoints", Number(body, "winnerPoints") },
                    { "loserPoints", Number(body, "loserPoints") },
                    { "forfeiters", forfeiters },
                    { "winnerTeam", log["winnerTeam"] },
                    { "loserTeam", log["loserTeam"] },
                });
                SaveState();
            }
            return Ok(new JsonObject { { "players", players } });
        }

        /// <summary>A friend match changes nothing: each player's result holds its current values.</summary>
        static JsonObject FriendMatchEnded(JsonObject body)
        {
            var forfeiters = body.ContainsKey("forfeiterPublicIds") ? body["forfeiterPublicIds"] as JsonArray : null;
            var players = new JsonObject();
            foreach (string id in new[] { Text(body, "winnerPublicId"), Text(body, "loserPublicId") })
            {
                if (id != null)
                {
                    players[id] = Unchanged(id, forfeiters != null && forfeiters.Contains(id));
                }
            }
            return Ok(new JsonObject { { "players", players } });
        }

        static JsonObject ApplyResult(JsonObject player, string tour, bool won, bool forfeited)
        {
            JsonObject tours = ReadConfig(Text(ReadData("newPlayer.json"), "toursConfig"));
            JsonObject info = null;
            foreach (JsonObject t in (JsonArray)tours["tours"])
            {
                info = Text(t, "id") == tour ? t : info;
            }
            JsonObject playerTours = (JsonObject)player["tours"];
            long before = Number(playerTours, tour);
            // A tour gives its winner's trophies and takes its loser's (as the tour cell shows them).
            long after = Math.Max(0, before + (won ? 1 : -1) * Number((JsonObject)info[won ? "winner" : "loser"], "trophy"));
            if (Number(info, "maxTrophies") > 0)
            {
                after = Math.Min(after, Number(info, "maxTrophies"));
            }
            playerTours[tour] = after;
            long trophies = Math.Max(0, Number(player, "trophies") + after - before);
            player["trophies"] = trophies;
            long coins = Number(player, "softCurrency");
            long coinsDelta = Math.Max(-coins, (won ? Number((JsonObject)info["winner"], "softCurrency") : 0) - Number((JsonObject)info["registrationFee"], "value"));
            player["softCurrency"] = coins + coinsDelta;
            string count = won ? "numberOfWins" : "numberOfLosses";
            player[count] = Number(player, count) + 1;
            // The tours the new trophies reach are unlocked.
            foreach (JsonObject t in (JsonArray)tours["tours"])
            {
                if (Number(t, "trophiesToUnlock") <= trophies && !playerTours.ContainsKey(Text(t, "id")))
                {
                    playerTours[Text(t, "id")] = 0L;
                }
            }

            JsonObject bag = null;
            JsonObject chests = (JsonObject)player["chests"];
            if (won)
            {
                foreach (JsonObject victory in (JsonArray)chests["victoryChests"])
                {
                    JsonObject counts = (JsonObject)victory["tours"];
                    counts[tour] = Number(counts, tour) + 1;
                }
                JsonArray slots = (JsonArray)chests["matchChests"];
                JsonArray cycle = (JsonArray)ReadData("matchmaking.json")["matchChests"];
                int free = slots.FindIndex(slot => !(bool)((JsonObject)slot)["occupied"]);
                if (free >= 0 && cycle.Count > 0)
                {
                    string subType = (string)cycle[(int)((Number(player, "numberOfWins") - 1) % cycle.Count)];
                    slots[free] = new JsonObject
                    {
                        { "occupied", true }, { "tour", tour }, { "subType", subType }, { "isNew", true },
                        // Not yet unlocking: the player starts it.
                        { "lockedUntil", IsoDate(DateTime.MinValue) },
                    };
                    bag = new JsonObject { { "position", (long)free }, { "subType", subType }, { "tourId", tour } };
                }
            }
            return new JsonObject
            {
                { "trophiesDelta", after - before },
                { "softCurrencyDelta", coinsDelta },
                { "trophies", trophies },
                { "softCurrency", coins + coinsDelta },
                { "tourId", tour },
                { "forfeited", forfeited },
                { "matchChest", bag },
                { "doubleDefeatPack", null },
                { "newTourPack", null },
            };
        }

        static JsonObject Unchanged(string publicId, bool forfeited)
        {
            JsonObject player = KeptPlayer();
            bool mine = player != null && publicId == Text(player, "publicId");
            return new JsonObject
            {
                { "trophiesDelta", 0L },
                { "softCurrencyDelta", 0L },
                { "trophies", mine ? Number(player, "trophies") : 0L },
                { "softCurrency", mine ? Number(player, "softCurrency") : 0L },
                { "tourId", "" },
                { "forfeited", forfeited },
                { "matchChest", null },
                { "doubleDefeatPack", null },
                { "newTourPack", null },
            };
        }

        static JsonObject Member(string publicId, string name, string tour, long trophies, JsonArray items)
        {
            return new JsonObject
            {
                { "publicId", publicId }, { "name", name }, { "tourId", tour }, { "trophies", trophies }, { "items", items },
            };
        }

        /// <summary>The cards of the deck in use, with their levels.</summary>
        static JsonArray DeckItems(JsonObject player)
        {
            var items = new JsonArray();
            JsonObject inventory = (JsonObject)player["inventory"];
            JsonObject owned = (JsonObject)inventory["items"];
            foreach (JsonObject deck in (JsonArray)inventory["decks"])
            {
                if (deck.ContainsKey("equipped") && (bool)deck["equipped"])
                {
                    foreach (string slot in DeckSlots)
                    {
                        string id = Text(deck, slot);
                        if (id != null && id != EmptyId && owned.ContainsKey(id))
                        {
                            items.Add(new JsonObject { { "id", id }, { "level", Number((JsonObject)owned[id], "level") } });
                        }
                    }
                }
            }
            return items;
        }

        static JsonArray BotItems(JsonObject bot)
        {
            var items = new JsonArray();
            JsonObject deck = (JsonObject)bot["deck"];
            foreach (string slot in DeckSlots)
            {
                if (Text(deck, slot) != null)
                {
                    items.Add(new JsonObject { { "id", Text(deck, slot) }, { "level", Number(bot, "level") } });
                }
            }
            return items;
        }
    }
}
