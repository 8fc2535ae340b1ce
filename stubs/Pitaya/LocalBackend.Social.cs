// Stand-in for the game's backend behind the Pitaya client (Pitaya), part of LocalBackend: the
// leagues, rankings, battle log, friends, ads and accounts routes. The other players are those of
// players.json in the data folder (names, trophies, league, the league's earnings, a Facebook id);
// the player is ranked among them, by trophies in the global and friends rankings and by the coins
// earned this league week in its league. League zones, rewards and length come from the leagues
// config; the coins a watched video gives from the ads config.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SimpleJson;

namespace Pitaya
{
    public static partial class LocalBackend
    {
        /// <summary>
        /// Appends one finished match to the player's history (player.matchHistory, oldest first)
        /// and saves; matchHandler.matchHistory answers it. An entry has the shape of the client's
        /// matchHistory answer item:
        ///   { "createdAt": "2024-05-01T10:00:00Z", "replayUrl": "the replay's address",
        ///     "gameplayVersion": "the Application.version it was played with", "validReplay": true,
        ///     "winnerPoints": 2, "loserPoints": 1, "forfeiters": [ publicId, ... ],
        ///     "winnerTeam": [ member ], "loserTeam": [ member ] }
        /// where a member is
        ///   { "publicId", "name", "trophies", "tourId", "items": [ { "id", "level" }, ... ],
        ///     "reward": { "softCurrency", "trophies" } }.
        /// The player's reward.softCurrency in the entries of the running league week are its
        /// league earnings.
        /// </summary>
        internal static void RecordMatch(JsonObject entry)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return;
            }
            SocialArray(player, "matchHistory").Add(entry);
            SaveState();
        }

        static JsonObject NoPlayer()
        {
            return Fail("TEN-404", "player not found");
        }

        // Leagues -------------------------------------------------------------------------------

        static JsonObject GetTopnLeague(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonObject leagues = LeaguesConfig();
            if (player == null)
            {
                return NoPlayer();
            }
            JsonObject league = SocialObject(player, "league");
            JsonObject info = LeagueType(leagues, Text(league, "type"));
            if (info == null)
            {
                return Fail("TEN-500", "the leagues config has no league " + Text(league, "type"));
            }
            JsonArray ranking = LeagueStanding(player, leagues, info);
            league["rank"] = PlayerRank(player, ranking);
            SaveState();
            return Ok(new JsonObject { { "players", ranking }, { "up", Number(info, "up") }, { "down", Number(info, "down") } });
        }

        /// <summary>
        /// Once the league week has ended: the player's final place gives its rewards (pending bags)
        /// and moves it up a league in the promotion zone, down in the demotion zone, and a new
        /// week starts. Answers the new league, every pending bag and last week's ranking.
        /// </summary>
        static JsonObject ChangeLeague(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonObject leagues = LeaguesConfig();
            if (player == null)
            {
                return NoPlayer();
            }
            JsonObject league = SocialObject(player, "league");
            JsonObject info = LeagueType(leagues, Text(league, "type"));
            if (info == null)
            {
                return Fail("TEN-500", "the leagues config has no league " + Text(league, "type"));
            }
            DateTime now = DateTime.UtcNow;
            if (ParseDate(Text(league, "validUntil")) > now)
            {
                return Fail("TEN-400", "the league week has not ended");
            }

            JsonArray ranking = LeagueStanding(player, leagues, info);
            long position = PlayerRank(player, ranking);
            long up = Number(info, "up");
            long down = Number(info, "down");
            List<JsonObject> order = SocialObject(leagues, "types").Values.OfType<JsonObject>().OrderBy(t => Number(t, "difficulty")).ToList();
            int index = order.FindIndex(t => Text(t, "type") == Text(info, "type"));
            if (position <= up && index + 1 < order.Count)
            {
                index++;
            }
            else if (position > ranking.Count - down && index > 0)
            {
                index--;
            }

            JsonArray pending = SocialArray(SocialObject(player, "chests"), "pendingChests");
            foreach (JsonObject reward in SocialArray(info, "rewards").OfType<JsonObject>())
            {
                if (Number(reward, "start") > position || position > Number(reward, "end"))
                {
                    continue;
                }
                JsonObject bags = SocialObject(reward, "chests");
                foreach (string subType in bags.Keys)
                {
                    for (long i = 0; i < Number(bags, subType); i++)
                    {
                        pending.Add(new JsonObject
                        {
                            { "occupied", true }, { "tour", Text(reward, "tourId") }, { "subType", subType },
                            { "lockedUntil", IsoDate(now) }, { "isNew", true },
                        });
                    }
                }
            }

            league["type"] = Text(order[index], "type");
            league["validUntil"] = IsoDate(now + TimeSpan.Parse(Text(leagues, "duration"), CultureInfo.InvariantCulture));
            league["rank"] = PlayerRank(player, LeagueStanding(player, leagues, order[index]));
            SaveState();
            return Ok(new JsonObject
            {
                { "playerLeague", Copy(league) },
                { "pendingChests", SimpleJson.SimpleJson.DeserializeObject(pending.ToString()) },
                { "players", ranking },
                { "up", up },
                { "down", down },
            });
        }

        static JsonObject LeaguesConfig()
        {
            JsonObject start = ReadData("newPlayer.json");
            return ReadConfig(Text(start, "leaguesConfig")) ?? new JsonObject();
        }

        static JsonObject LeagueType(JsonObject leagues, string type)
        {
            return SocialObject(leagues, "types").Values.OfType<JsonObject>().FirstOrDefault(t => Text(t, "type") == type);
        }

        /// <summary>
        /// The league's first "total" players, the player among the others of that league, by
        /// earnings: { publicId, name, rank, earnings }.
        /// </summary>
        static JsonArray LeagueStanding(JsonObject player, JsonObject leagues, JsonObject info)
        {
            string type = Text(info, "type");
            var players = OtherPlayers().Where(p => Text(p, "league") == type)
                .Select(p => new JsonObject { { "publicId", Text(p, "publicId") }, { "name", Text(p, "name") }, { "earnings", Number(p, "earnings") } })
                .ToList();
            if (Text(SocialObject(player, "league"), "type") == type)
            {
                players.Add(new JsonObject { { "publicId", Text(player, "publicId") }, { "name", Text(player, "name") }, { "earnings", LeagueEarnings(player, leagues) } });
            }
            return Ranked(players, "earnings", Number(info, "total"));
        }

        /// <summary>The coins the player's matches of the running league week gave.</summary>
        static long LeagueEarnings(JsonObject player, JsonObject leagues)
        {
            JsonObject league = SocialObject(player, "league");
            DateTime weekStart = ParseDate(Text(league, "validUntil")) - TimeSpan.Parse(Text(leagues, "duration"), CultureInfo.InvariantCulture);
            long earnings = 0;
            foreach (JsonObject match in MatchHistory(player))
            {
                if (ParseDate(Text(match, "createdAt")) < weekStart)
                {
                    continue;
                }
                foreach (string team in new[] { "winnerTeam", "loserTeam" })
                {
                    foreach (JsonObject member in SocialArray(match, team).OfType<JsonObject>())
                    {
                        if (Text(member, "publicId") == Text(player, "publicId"))
                        {
                            earnings += Number(SocialObject(member, "reward"), "softCurrency");
                        }
                    }
                }
            }
            return earnings;
        }

        // Rankings ------------------------------------------------------------------------------

        static JsonObject GetTopnGlobal(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return NoPlayer();
            }
            return Ok(new JsonObject { { "players", Ranked(TrophyEntries(OtherPlayers(), player), "trophies", Number(PlayersData(), "globalTop")) } });
        }

        /// <summary>The "aroundPlayer" players above and below the player in the global ranking.</summary>
        static JsonObject GetPlayersAroundPlayerGlobal(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return NoPlayer();
            }
            JsonArray ranking = Ranked(TrophyEntries(OtherPlayers(), player), "trophies", 0);
            int at = (int)PlayerRank(player, ranking) - 1;
            int around = (int)Number(PlayersData(), "aroundPlayer");
            int first = Math.Max(0, at - around);
            var players = new JsonArray();
            players.AddRange(ranking.Skip(first).Take(at + around + 1 - first));
            return Ok(new JsonObject { { "players", players } });
        }

        /// <summary>
        /// The player's friends among the other players, by their Facebook ids: all ids come with
        /// each page, the page picks "friendsPageSize" of them; ranks run over all the friends
        /// (and the player, when its linked Facebook id is among them).
        /// </summary>
        static JsonObject FacebookLeaderboard(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return NoPlayer();
            }
            List<string> ids = SocialArray(body, "providerUserIds").OfType<string>().ToList();
            long size = Math.Max(1, Number(PlayersData(), "friendsPageSize"));
            var page = new HashSet<string>(ids.Skip((int)(Number(body, "page") * size)).Take((int)size));
            List<JsonObject> friends = OtherPlayers().Where(p => ids.Contains(Text(p, "providerUserId"))).ToList();
            string facebookId = Text(SocialObject(player, "accounts"), "facebook");
            var onPage = new HashSet<string>(friends.Where(p => page.Contains(Text(p, "providerUserId"))).Select(p => Text(p, "publicId")));
            if (facebookId != null && page.Contains(facebookId))
            {
                onPage.Add(Text(player, "publicId"));
            }
            var players = new JsonArray();
            players.AddRange(Ranked(TrophyEntries(friends, facebookId != null && ids.Contains(facebookId) ? player : null), "trophies", 0)
                .OfType<JsonObject>().Where(e => onPage.Contains(Text(e, "publicId"))));
            return Ok(new JsonObject { { "players", players } });
        }

        /// <summary>{ publicId, name, trophies } of these players and of the player, if given.</summary>
        static List<JsonObject> TrophyEntries(IEnumerable<JsonObject> others, JsonObject player)
        {
            var entries = others.Select(p => new JsonObject
            {
                { "publicId", Text(p, "publicId") }, { "name", Text(p, "name") }, { "trophies", Number(p, "trophies") },
            }).ToList();
            if (player != null)
            {
                entries.Add(new JsonObject { { "publicId", Text(player, "publicId") }, { "name", Text(player, "name") }, { "trophies", Number(player, "trophies") } });
            }
            return entries;
        }

        /// <summary>The entries by score, highest first (ties by public id), ranked from 1; the first count, or all when count is 0.</summary>
        static JsonArray Ranked(List<JsonObject> entries, string score, long count)
        {
            var ranked = new JsonArray();
            foreach (JsonObject entry in entries.OrderByDescending(e => Number(e, score)).ThenBy(e => Text(e, "publicId"), StringComparer.Ordinal))
            {
                if (count > 0 && ranked.Count >= count)
                {
                    break;
                }
                entry["rank"] = (long)ranked.Count + 1;
                ranked.Add(entry);
            }
            return ranked;
        }

        static long PlayerRank(JsonObject player, JsonArray ranking)
        {
            JsonObject entry = ranking.OfType<JsonObject>().FirstOrDefault(e => Text(e, "publicId") == Text(player, "publicId"));
            return entry != null ? Number(entry, "rank") : ranking.Count + 1;
        }

        static JsonObject PlayersData()
        {
            return ReadData("players.json") ?? new JsonObject();
        }

        static IEnumerable<JsonObject> OtherPlayers()
        {
            JsonObject data = PlayersData();
            return SocialArray(data, "players").OfType<JsonObject>();
        }

        // Battle log ----------------------------------------------------------------------------

        /// <summary>The player's past matches, newest first.</summary>
        static JsonObject GetMatchHistory(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return NoPlayer();
            }
            var history = new JsonArray();
            history.AddRange(MatchHistory(player).Reverse().Select(Copy));
            return Ok(new JsonObject { { "matchHistory", history } });
        }

        static IEnumerable<JsonObject> MatchHistory(JsonObject player)
        {
            return SocialArray(player, "matchHistory").OfType<JsonObject>();
        }

        // Friends -------------------------------------------------------------------------------

        /// <summary>An invitation from the player (team A) to another player (team B), kept in player.friendMatches.</summary>
        static JsonObject CreateFriendMatch(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return NoPlayer();
            }
            JsonObject friend = OtherPlayers().FirstOrDefault(p => Text(p, "publicId") == Text(body, "friendPublicId"));
            if (friend == null)
            {
                return Fail("TEN-404", "no player " + Text(body, "friendPublicId"));
            }
            var match = new JsonObject
            {
                { "friendMatchId", Guid.NewGuid().ToString() },
                { "tourId", Text(body, "tour") },
                { "teamA", new JsonArray { new JsonObject { { "publicId", Text(player, "publicId") }, { "name", Text(player, "name") } } } },
                { "teamB", new JsonArray { new JsonObject { { "publicId", Text(friend, "publicId") }, { "name", Text(friend, "name") } } } },
            };
            FriendMatches(player).Add(match);
            SaveState();
            return Ok(Copy(match));
        }

        static JsonObject CancelFriendMatch(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonObject match = player == null ? null : HeldFriendMatch(player, Text(body, "matchId"));
            if (match == null)
            {
                return player == null ? NoPlayer() : Fail("TEN-404", "no friend match " + Text(body, "matchId"));
            }
            FriendMatches(player).Remove(match);
            SaveState();
            return Ok(new JsonObject { { "matchId", Text(match, "friendMatchId") } });
        }

        /// <summary>Joins a held invitation; it waits for its other side, which this backend never has online.</summary>
        static JsonObject FriendMatchJoin(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonObject match = player == null ? null : HeldFriendMatch(player, Text(body, "matchId"));
            if (match == null)
            {
                return player == null ? NoPlayer() : Fail("TEN-404", "no friend match " + Text(body, "matchId"));
            }
            return Ok(Copy(match));
        }

        static JsonArray FriendMatches(JsonObject player)
        {
            return SocialArray(player, "friendMatches");
        }

        static JsonObject HeldFriendMatch(JsonObject player, string matchId)
        {
            return FriendMatches(player).OfType<JsonObject>().FirstOrDefault(m => matchId != null && Text(m, "friendMatchId") == matchId);
        }

        // Ads and accounts ----------------------------------------------------------------------

        /// <summary>A watched video gives the coins of the ads config.</summary>
        static JsonObject VideoWatched(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (player == null)
            {
                return NoPlayer();
            }
            JsonObject ads = ReadConfig("ads");
            if (ads == null)
            {
                return Fail("TEN-500", "the backend has no ads config");
            }
            long delta = Number(SocialObject(ads, "videoWatched"), "softCurrency");
            player["softCurrency"] = Number(player, "softCurrency") + delta;
            SaveState();
            return Ok(new JsonObject { { "softCurrencyDelta", delta } });
        }

        /// <summary>The credentials of the player linked to this sign-in account (accounts.facebook or .gamecenter).</summary>
        static Handler PlayerCredentials(string provider)
        {
            return body =>
            {
                JsonObject player = KeptPlayer();
                if (player == null)
                {
                    return NoPlayer();
                }
                string id = Text(body, "providerUserId");
                if (string.IsNullOrEmpty(id) || id != Text(SocialObject(player, "accounts"), provider))
                {
                    return Fail("TEN-400", "no player is linked to this " + provider + " account");
                }
                return Ok(new JsonObject
                {
                    { "playerPublicId", Text(player, "publicId") }, { "playerAccessToken", Text(player, "accessToken") },
                    { "name", Text(player, "name") }, { "trophies", Number(player, "trophies") },
                });
            };
        }

        static Handler LinkAccount(string provider)
        {
            return body =>
            {
                JsonObject player = KeptPlayer();
                if (player == null)
                {
                    return NoPlayer();
                }
                string id = Text(body, "providerUserId");
                if (string.IsNullOrEmpty(id))
                {
                    return Fail("TEN-400", "no " + provider + " account given");
                }
                SocialObject(player, "accounts")[provider] = id;
                SaveState();
                return Ok(new JsonObject());
            };
        }

        /// <summary>The object under key, put there empty if there was none.</summary>
        static JsonObject SocialObject(JsonObject json, string key)
        {
            object value;
            if (!json.TryGetValue(key, out value) || !(value is JsonObject))
            {
                value = new JsonObject();
                json[key] = value;
            }
            return (JsonObject)value;
        }

        /// <summary>The array under key, put there empty if there was none.</summary>
        static JsonArray SocialArray(JsonObject json, string key)
        {
            object value;
            if (!json.TryGetValue(key, out value) || !(value is JsonArray))
            {
                value = new JsonArray();
                json[key] = value;
            }
            return (JsonArray)value;
        }

        static DateTime ParseDate(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date) ? date : DateTime.MinValue;
        }
    }
}
