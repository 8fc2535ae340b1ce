// Stand-in for the game's backend behind the Pitaya client (Pitaya): a small server inside the
// stand-in that answers the client's requests for one player. It serves the configs from its data
// folder, creates and authenticates the player and keeps the player's state (profile, currencies,
// inventory, bags, tutorial progress, league) in a file, so a later start finds the same player.
// Its data folder (DataPath, by default Backend/ under Application.dataPath) holds:
//   configs/<name>.json   the content of each config the client downloads by name
//   newPlayer.json        what a new player starts with (currencies, starting cards, bag slots)
//   playerStore.json      the player's store (packs on sale)
// A route it does not serve answers with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using SimpleJson;
using UnityEngine;

namespace Pitaya
{
    public static partial class LocalBackend
    {
        const string EmptyId = "00000000-0000-0000-0000-000000000000";
        static readonly string[] DeckSlots = { "character", "racquet", "shoe", "grip", "coach", "trainer", "exercise", "string" };

        static string s_DataPath;
        static string s_StatePath;
        // { "accessToken", "publicId", "player" }; null until a player was created.
        static JsonObject s_State;
        static bool s_StateRead;
        static readonly List<PitayaClient> s_Clients = new List<PitayaClient>();

        delegate JsonObject Handler(JsonObject body);

        static readonly Dictionary<string, Handler> s_Routes = new Dictionary<string, Handler>
        {
            { "metagame.playerHandler.healthCheck", body => Ok(new JsonObject()) },
            { "metagame.playerHandler.create", CreatePlayer },
            { "metagame.playerHandler.authenticate", Authenticate },
            { "metagame.gemStoreHandler.getPlayerStore", GetPlayerStore },
            { "metagame.metagameHandler.get", GetConfigs },
            // A match server binds its session before it takes matches.
            { "game.gameHandler.bindUnitySession", BindUnitySession },
            // Leagues, rankings, battle log, friends, ads, accounts.
            { "metagame.leagueHandler.getTopnLeague", GetTopnLeague },
            { "metagame.leagueHandler.changeLeague", ChangeLeague },
            { "metagame.rankingHandler.getTopnGlobal", GetTopnGlobal },
            { "metagame.rankingHandler.getPlayersAroundPlayerGlobal", GetPlayersAroundPlayerGlobal },
            { "metagame.matchHandler.matchHistory", GetMatchHistory },
            { "metagame.friendsHandler.createFriendMatch", CreateFriendMatch },
            { "metagame.friendsHandler.cancelFriendMatch", CancelFriendMatch },
            { "metagame.friendsHandler.friendMatchJoin", FriendMatchJoin },
            { "metagame.friendsHandler.facebookLeaderboard", FacebookLeaderboard },
            { "metagame.gameAdsHandler.videoWatched", VideoWatched },
            { "metagame.accountsHandler.getPlayerCredentialsWithFacebook", PlayerCredentials("facebook") },
            { "metagame.accountsHandler.getPlayerCredentialsWithGameCenter", PlayerCredentials("gamecenter") },
            { "metagame.accountsHandler.linkFacebookAccount", LinkAccount("facebook") },
            { "metagame.accountsHandler.linkGameCenterAccount", LinkAccount("gamecenter") },
            // Player, bags, items, shop.
            { "metagame.playerHandler.finishTutorialStep", FinishTutorialStep },
            { "metagame.playerHandler.changeName", ChangeName },
            { "metagame.chestHandler.startUnlockingMatchChest", StartUnlockingMatchChest },
            { "metagame.chestHandler.openMatchChest", OpenMatchChest },
            { "metagame.chestHandler.openFreeChest", OpenFreeChest },
            { "metagame.chestHandler.openVictoryChest", OpenVictoryChest },
            { "metagame.chestHandler.openPendingChest", OpenPendingChest },
            { "metagame.chestHandler.matchChestSeen", MatchChestSeen },
            { "metagame.itemHandler.upgradeItem", UpgradeItem },
            { "metagame.itemHandler.equipItem", EquipItem },
            { "metagame.itemHandler.equipDeck", EquipDeck },
            { "metagame.itemHandler.itemSeen", ItemSeen },
            { "metagame.gemStoreHandler.buyPack", BuyPack },
            { "metagame.gemStoreHandler.buyTemporaryPack", BuyTemporaryPack },
            // Matchmaking and match servers.
            { "metagame.matchmakingHandler.findMatch", FindMatch },
            { "metagame.matchmakingHandler.rematch", Rematch },
            { "metagame.matchmakingHandler.cancelMatchmaking", CancelMatchmaking },
            { "metagame.matchmakingHandler.cancelRematch", CancelMatchmaking },
            { "game.gameHandler.matchCreated", MatchCreated },
            { "game.gameHandler.matchEnded", MatchEnded },
            { "game.gameHandler.friendMatchEnded", FriendMatchEnded },
            { "game.gameHandler.matchCancelled", MatchCancelled },
        };

        /// <summary>The backend's data folder; Backend/ under Application.dataPath unless set.</summary>
        public static string DataPath
        {
            get { return s_DataPath ?? Path.Combine(Application.dataPath, "Backend"); }
            set { s_DataPath = value; }
        }

        /// <summary>The file the player's state is kept in; backend/player.json under Application.persistentDataPath unless set.</summary>
        public static string StatePath
        {
            get { return s_StatePath ?? Path.Combine(Application.persistentDataPath, "backend", "player.json"); }
            set { s_StatePath = value; s_StateRead = false; s_State = null; }
        }

        /// <summary>Forgets the player (and deletes its file): the next client creates a new one.</summary>
        public static void Reset()
        {
            s_State = null;
            s_StateRead = true;
            if (File.Exists(StatePath))
            {
                File.Delete(StatePath);
            }
        }

        /// <summary>The backend runs on this machine: it serves the names of this machine alone.</summary>
        internal static bool Serves(string host)
        {
            // Only this machine's own names and its loopback addresses reach a backend in this
            // stub, so a client that connects to any other host gets ERROR. The real Pitaya client
            // instead opens a socket to whatever host and port it is given.
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }
            host = host.Trim().TrimEnd('.');
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            IPAddress address;
            return IPAddress.TryParse(host.Trim('[', ']'), out address) && IPAddress.IsLoopback(address);
        }

        internal static void Attach(PitayaClient client)
        {
            if (!s_Clients.Contains(client))
            {
                s_Clients.Add(client);
            }
        }

        internal static void Detach(PitayaClient client)
        {
            s_Clients.Remove(client);
            DropSearches(client);
        }

        /// <summary>Sends a push on route to every connected client.</summary>
        internal static void Push(string route, JsonObject message)
        {
            foreach (PitayaClient client in s_Clients.ToArray())
            {
                client.Push(route, message.ToString());
            }
        }

        /// <summary>The answer's text, or null with error set when the route is not served.</summary>
        internal static string Answer(PitayaClient client, string route, string msg, out PitayaError error)
        {
            error = null;
            Handler handler;
            if (!s_Routes.TryGetValue(route, out handler))
            {
                error = new PitayaError("PIT-404", "route not found: " + route);
                return null;
            }
            JsonObject body;
            try
            {
                body = string.IsNullOrEmpty(msg) ? new JsonObject() : SimpleJson.SimpleJson.DeserializeObject(msg) as JsonObject;
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                body = null;
            }
            if (body == null)
            {
                error = new PitayaError("PIT-400", "the request is not a JSON object");
                return null;
            }
            s_Caller = client;
            return handler(body).ToString();
        }

        static JsonObject CreatePlayer(JsonObject body)
        {
            JsonObject start = ReadData("newPlayer.json");
            if (start == null)
            {
                return Fail("TEN-500", "the backend has no newPlayer.json");
            }
            string name = body.ContainsKey("name") && body["name"] is string ? (string)body["name"] : null;
            JsonObject player = NewPlayer(start, string.IsNullOrEmpty(name) ? "Player" : name);
            if (player == null)
            {
                return Fail("TEN-500", "newPlayer.json names a config the backend does not have");
            }
            player["accessToken"] = Guid.NewGuid().ToString();
            player["publicId"] = Guid.NewGuid().ToString();
            s_State = new JsonObject { { "player", player } };
            s_StateRead = true;
            SaveState();

            return Ok(new JsonObject { { "time", NowMs() }, { "player", Copy(player) } });
        }

        static JsonObject Authenticate(JsonObject body)
        {
            JsonObject player = FindPlayer(body);
            if (player == null)
            {
                return Fail("TEN-404", "player not found");
            }
            // The player's match still running on the match server, to rejoin (empty when none).
            return Ok(new JsonObject { { "time", NowMs() }, { "player", Copy(player) }, { "match", RunningMatch(player) } });
        }

        static JsonObject GetPlayerStore(JsonObject body)
        {
            // Asked with no token (the shop's refresh), the store is the signed-in session's player's.
            JsonObject player = body.ContainsKey("AccessToken") ? FindPlayer(body) : KeptPlayer();
            if (player == null)
            {
                return Fail("TEN-404", "player not found");
            }
            JsonObject store = ReadData("playerStore.json") ?? new JsonObject();
            PriceItemPacks(store, player);
            foreach (string packs in new[] { "itemPacks", "goldPacks", "chestPacks", "iapPacks", "consumablePacks" })
            {
                if (!(store.ContainsKey(packs) && store[packs] is JsonArray))
                {
                    store[packs] = new JsonArray();
                }
            }
            // The packs on sale change each day, at midnight UTC.
            store["itemPacksValidUntil"] = IsoDate(DateTime.UtcNow.Date.AddDays(1));
            return Ok(store);
        }

        /// <summary>
        /// Each config asked for comes back with code 200 and its content and hash, or with 304 when
        /// the client already holds that hash, or 404 when the backend has no such config.
        /// </summary>
        static JsonObject GetConfigs(JsonObject body)
        {
            JsonObject asked = body.ContainsKey("files") ? body["files"] as JsonObject : null;
            if (asked == null)
            {
                return Fail("TEN-400", "no files asked for");
            }
            var files = new JsonObject();
            foreach (string name in asked.Keys)
            {
                string path = ConfigFile(name);
                if (path == null)
                {
                    files[name] = new JsonObject { { "code", "TEN-404" }, { "msg", "no config " + name } };
                    continue;
                }
                byte[] bytes = File.ReadAllBytes(path);
                string hash = Hash(bytes);
                if (asked[name] as string == hash)
                {
                    files[name] = new JsonObject { { "code", "304" }, { "msg", "not modified" } };
                    continue;
                }
                files[name] = new JsonObject
                {
                    { "code", "200" },
                    { "msg", "ok" },
                    { "hash", hash },
                    { "content", SimpleJson.SimpleJson.DeserializeObject(Encoding.UTF8.GetString(bytes)) },
                };
            }
            return Ok(new JsonObject { { "files", files } });
        }

        /// <summary>
        /// A new player as newPlayer.json describes: its currencies, its starting cards in each of the
        /// three decks (the first one in use), empty match bag slots, the first tour of the tours
        /// config unlocked with its victory and free bags, and the first league of the leagues config.
        /// </summary>
        static JsonObject NewPlayer(JsonObject start, string name)
        {
            JsonObject tours = ReadConfig(Text(start, "toursConfig"));
            JsonObject leagues = ReadConfig(Text(start, "leaguesConfig"));
            JsonArray tourList = tours != null ? tours["tours"] as JsonArray : null;
            JsonObject leagueTypes = leagues != null ? leagues["types"] as JsonObject : null;
            if (tourList == null || tourList.Count == 0 || leagueTypes == null)
            {
                return null;
            }
            string tour = (string)((JsonObject)tourList[0])["id"];
            // A new player starts in the easiest league.
            string league = null;
            long easiest = long.MaxValue;
            foreach (object value in leagueTypes.Values)
            {
                JsonObject info = value as JsonObject;
                if (info != null && Text(info, "type") != null && Number(info, "difficulty") < easiest)
                {
                    easiest = Number(info, "difficulty");
                    league = Text(info, "type");
                }
            }
            if (league == null)
            {
                return null;
            }
            DateTime now = DateTime.UtcNow;

            var items = new JsonObject();
            var deck = start["deck"] as JsonObject ?? new JsonObject();
            foreach (string slot in DeckSlots)
            {
                string id = Text(deck, slot);
                if (id != null)
                {
                    items[id] = new JsonObject { { "id", id }, { "quantity", 1L }, { "level", 0L }, { "equipped", true }, { "new", false } };
                }
            }
            var decks = new JsonArray();
            for (long position = 0; position < 3; position++)
            {
                var d = new JsonObject { { "position", position }, { "equipped", position == 0 } };
                foreach (string slot in DeckSlots)
                {
                    d[slot] = Text(deck, slot) ?? EmptyId;
                }
                decks.Add(d);
            }

            var matchChests = new JsonArray();
            long slots = start.ContainsKey("matchChestSlots") ? Convert.ToInt64(start["matchChestSlots"]) : 4;
            for (long i = 0; i < slots; i++)
            {
                matchChests.Add(new JsonObject { { "occupied", false } });
            }

            return new JsonObject
            {
                { "name", name },
                { "softCurrency", Number(start, "softCurrency") },
                { "hardCurrency", Number(start, "hardCurrency") },
                { "trophies", 0L },
                { "numberOfWins", 0L },
                { "numberOfLosses", 0L },
                { "tours", new JsonObject { { tour, 0L } } },
                { "accounts", new JsonObject() },
                { "inventory", new JsonObject { { "items", items }, { "decks", decks } } },
                { "chests", new JsonObject
                    {
                        { "matchChests", matchChests },
                        { "victoryChests", new JsonArray { new JsonObject { { "tour", tour }, { "unavailableUntil", IsoDate(now) }, { "isNew", false }, { "tours", new JsonObject() } } } },
                        { "freeChests", new JsonArray { new JsonObject { { "tour", tour }, { "unavailableUntil", IsoDate(now) }, { "isNew", true } } } },
                        { "pendingChests", new JsonArray() },
                    }
                },
                { "tutorials", new JsonObject() },
                { "league", new JsonObject
                    {
                        { "type", league },
                        { "rank", 1L },
                        { "validUntil", IsoDate(now + TimeSpan.Parse(Text(leagues, "duration") ?? "7.00:00:00")) },
                    }
                },
                { "friendMatches", new JsonArray() },
            };
        }

        /// <summary>The kept player when the request carries its access token, else null.</summary>
        static JsonObject FindPlayer(JsonObject body)
        {
            ReadState();
            string token = Text(body, "AccessToken");
            JsonObject player = s_State != null ? s_State["player"] as JsonObject : null;
            return player != null && token != null && token == Text(player, "accessToken") ? player : null;
        }

        static void ReadState()
        {
            if (s_StateRead)
            {
                return;
            }
            s_StateRead = true;
            s_State = File.Exists(StatePath) ? SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(StatePath)) as JsonObject : null;
        }

        static void SaveState()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StatePath));
            File.WriteAllText(StatePath, s_State.ToString());
        }

        static string ConfigFile(string name)
        {
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith("."))
            {
                return null;
            }
            string path = Path.Combine(DataPath, "configs", name + ".json");
            return File.Exists(path) ? path : null;
        }

        static JsonObject ReadConfig(string name)
        {
            string path = ConfigFile(name);
            return path == null ? null : SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path)) as JsonObject;
        }

        static JsonObject ReadData(string file)
        {
            string path = Path.Combine(DataPath, file);
            return File.Exists(path) ? SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path)) as JsonObject : null;
        }

        static JsonObject Ok(JsonObject payload)
        {
            return new JsonObject { { "code", "200" }, { "payload", payload } };
        }

        static JsonObject Fail(string code, string msg)
        {
            return new JsonObject { { "code", code }, { "msg", msg } };
        }

        static JsonObject Copy(JsonObject value)
        {
            return (JsonObject)SimpleJson.SimpleJson.DeserializeObject(value.ToString());
        }

        static string Text(JsonObject json, string key)
        {
            object value;
            return json != null && json.TryGetValue(key, out value) ? value as string : null;
        }

        static long Number(JsonObject json, string key)
        {
            object value;
            return json.TryGetValue(key, out value) && value != null ? Convert.ToInt64(value) : 0L;
        }

        static long NowMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        static string IsoDate(DateTime utc)
        {
            return utc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", System.Globalization.CultureInfo.InvariantCulture);
        }

        static string Hash(byte[] bytes)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
