// Stand-in for the game's backend behind the Pitaya client (Pitaya), its player, bag, item and shop
// routes: the tutorial steps and the name, the match, free, victory and pending bags, item upgrades
// and decks, and the packs of the player's store paid in coins or gems. Each changes the one kept
// player and saves it. Costs, contents, rewards and timers come from the data folder:
//   newPlayer.json          also names the configs below: chestsConfig, tutorialsConfig, itemsConfigs
//   configs/<chests>.json   each bag's unlock time and contents (coins, gems, random cards of a
//                           rarity, fixed cards), the victory and free bags' contents and waits, and
//                           the gems a locked bag costs to open now (forceOpen)
//   configs/<tutorials>.json  for a tutorial and the step it reaches: coins, trophies and a bag to
//                           give, or the bag to open, or the equipped item to upgrade
//   configs/<items>.json    each item's type, rarity, tour and upgrades (copies and coins a level)
//   playerStore.json        the packs on sale, and temporaryPacks: the one-time offers
// Bags' coins, gems and random cards are drawn with a fixed seed, so a run played the same way
// gets the same bags.
// A request the player's state can't meet answers TEN-400 with what was missing.
using System;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

namespace Pitaya
{
    public static partial class LocalBackend
    {
        static readonly Random s_ChestRandom = new Random(1);
        static readonly DateTime NotUnlocking = DateTime.MinValue;

        static JsonObject FinishTutorialStep(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            string id = Text(body, "id");
            if (player == null || id == null)
            {
                return Fail("TEN-400", player == null ? "no player signed in" : "no tutorial id");
            }
            long step = Number(body, "step");
            JsonObject tutorials = Member(player, "tutorials") as JsonObject;
            JsonObject done = Member(tutorials, id) as JsonObject;
            // What reaching this step gives or does, from the tutorials config.
            JsonObject steps = ReadConfig(Text(ReadData("newPlayer.json"), "tutorialsConfig")) ?? new JsonObject();
            JsonObject effect = Member(Member(steps, id) as JsonObject, step.ToString(CultureInfo.InvariantCulture)) as JsonObject;
            if (done != null && Number(done, "step") >= step)
            {
                // A step reached before changes nothing; what it gave is not given twice.
                return effect == null ? Ok(new JsonObject()) : Fail("TEN-400", "tutorial " + id + " is already past step " + step);
            }
            var answer = new JsonObject();
            if (effect != null)
            {
                string failure = null;
                if (effect.ContainsKey("openMatchChest"))
                {
                    // The bag the tutorial's match gave: the first one in the slots.
                    JsonArray slots = Chests(player, "matchChests");
                    int position = slots.FindIndex(slot => Member((JsonObject)slot, "occupied") is bool occupied && occupied);
                    JsonObject reward = position < 0 ? null : OpenMatchChestAt(player, position, Member(body, "useGem") is bool useGem && useGem, out failure);
                    if (reward == null)
                    {
                        return Fail("TEN-400", failure ?? "no bag to open");
                    }
                    answer["reward"] = reward;
                }
                if (Text(effect, "upgradeEquipped") != null)
                {
                    string itemId = EquippedItem(player, Text(effect, "upgradeEquipped"));
                    if (itemId == null || !UpgradeItemOf(player, itemId, false, out failure))
                    {
                        return Fail("TEN-400", failure ?? "nothing equipped to upgrade");
                    }
                }
                if (Text(effect, "chest") != null)
                {
                    // A match won in the tutorial: coins, trophies in the player's tour and a bag.
                    string tour = HighestTour(player);
                    long trophies = Number(effect, "trophies");
                    player["softCurrency"] = Number(player, "softCurrency") + Number(effect, "softCurrency");
                    player["hardCurrency"] = Number(player, "hardCurrency") + Number(effect, "hardCurrency");
                    player["trophies"] = Number(player, "trophies") + trophies;
                    JsonObject tours = (JsonObject)player["tours"];
                    tours[tour] = Number(tours, tour) + trophies;
                    long position = AddChest(player, Text(effect, "chest"), tour);
                    answer["reward"] = new JsonObject
                    {
                        { "softCurrency", Number(effect, "softCurrency") },
                        { "hardCurrency", Number(effect, "hardCurrency") },
                        { "trophies", trophies },
                        { "chest", new JsonObject { { "Position", position }, { "subType", Text(effect, "chest") }, { "tour", tour } } },
                    };
                }
            }
            tutorials[id] = new JsonObject { { "step", step } };
            SaveState();
            return Ok(answer);
        }

        static JsonObject ChangeName(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            string name = Text(body, "name");
            if (player == null || string.IsNullOrWhiteSpace(name))
            {
                return Fail("TEN-400", player == null ? "no player signed in" : "no name given");
            }
            player["name"] = name;
            SaveState();
            return Ok(new JsonObject());
        }

        static JsonObject StartUnlockingMatchChest(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonObject slot = MatchChest(player, body);
            if (slot == null)
            {
                return Fail("TEN-400", "no bag in that slot");
            }
            DateTime now = DateTime.UtcNow;
            foreach (JsonObject other in Chests(player, "matchChests"))
            {
                if (Member(other, "occupied") is bool occupied && occupied && ChestDate(Text(other, "lockedUntil")) > now)
                {
                    return Fail("TEN-400", "another bag is unlocking");
                }
            }
            if (ChestDate(Text(slot, "lockedUntil")) != NotUnlocking)
            {
                return Fail("TEN-400", "the bag is already unlocked");
            }
            JsonObject config = MatchChestConfig(Text(slot, "subType"));
            if (config == null)
            {
                return Fail("TEN-400", "no bag " + Text(slot, "subType") + " in the chests config");
            }
            slot["lockedUntil"] = IsoDate(now.AddSeconds(Number(config, "unlockTime")));
            slot["isNew"] = false;
            SaveState();
            return Ok(new JsonObject { { "lockedUntil", slot["lockedUntil"] } });
        }

        static JsonObject OpenMatchChest(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            if (MatchChest(player, body) == null)
            {
                return Fail("TEN-400", "no bag in that slot");
            }
            string failure;
            JsonObject reward = OpenMatchChestAt(player, (int)Number(body, "position"), Member(body, "forceOpen") is bool force && force, out failure);
            if (reward == null)
            {
                return Fail("TEN-400", failure);
            }
            SaveState();
            return Ok(new JsonObject { { "reward", reward } });
        }

        static JsonObject OpenFreeChest(JsonObject body)
        {
            return OpenTimedChest("freeChests", "free");
        }

        static JsonObject OpenVictoryChest(JsonObject body)
        {
            return OpenTimedChest("victoryChests", "victory");
        }

        static JsonObject OpenPendingChest(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonArray pending = player == null ? null : Chests(player, "pendingChests");
            if (pending == null || pending.Count == 0)
            {
                return Fail("TEN-400", "no pending bag");
            }
            // Pending bags open in the order they came.
            JsonObject chest = (JsonObject)pending[0];
            JsonObject reward = ChestReward(player, MatchChestConfig(Text(chest, "subType")), Text(chest, "tour"));
            if (reward == null)
            {
                return Fail("TEN-400", "no bag " + Text(chest, "subType") + " in the chests config");
            }
            pending.RemoveAt(0);
            SaveState();
            return Ok(new JsonObject { { "reward", reward } });
        }

        static JsonObject MatchChestSeen(JsonObject body)
        {
            JsonObject slot = MatchChest(KeptPlayer(), body);
            if (slot == null)
            {
                return Fail("TEN-400", "no bag in that slot");
            }
            slot["isNew"] = false;
            SaveState();
            return Ok(new JsonObject());
        }

        static JsonObject UpgradeItem(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            string failure = "no player signed in";
            if (player == null || !UpgradeItemOf(player, Text(body, "itemId"), Member(body, "useGem") is bool useGem && useGem, out failure))
            {
                return Fail("TEN-400", failure);
            }
            SaveState();
            return Ok(new JsonObject());
        }

        static JsonObject EquipItem(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            string itemId = Text(body, "itemId");
            JsonObject item = OwnedItem(player, itemId);
            string slot = item == null ? null : DeckSlot(ItemConfigOf(itemId));
            JsonArray decks = player == null ? null : (JsonArray)((JsonObject)player["inventory"])["decks"];
            long position = Number(body, "deck");
            if (slot == null || position < 0 || position >= decks.Count)
            {
                return Fail("TEN-400", item == null ? "item not owned: " + itemId : "no deck " + position + " for " + itemId);
            }
            JsonObject deck = (JsonObject)decks[(int)position];
            string before = Text(deck, slot);
            deck[slot] = itemId;
            item["equipped"] = true;
            JsonObject previous = before == itemId ? null : OwnedItem(player, before);
            if (previous != null)
            {
                // The item taken off stays equipped while another deck holds it.
                previous["equipped"] = decks.Exists(d => Text((JsonObject)d, slot) == before);
            }
            SaveState();
            return Ok(new JsonObject());
        }

        static JsonObject EquipDeck(JsonObject body)
        {
            JsonObject player = KeptPlayer();
            JsonArray decks = player == null ? null : (JsonArray)((JsonObject)player["inventory"])["decks"];
            long position = Number(body, "deck");
            if (decks == null || position < 0 || position >= decks.Count)
            {
                return Fail("TEN-400", "no deck " + position);
            }
            foreach (JsonObject deck in decks)
            {
                deck["equipped"] = Number(deck, "position") == position;
            }
            SaveState();
            return Ok(new JsonObject());
        }

        static JsonObject ItemSeen(JsonObject body)
        {
            JsonObject item = OwnedItem(KeptPlayer(), Text(body, "itemId"));
            if (item == null)
            {
                return Fail("TEN-400", "item not owned: " + Text(body, "itemId"));
            }
            item["new"] = false;
            SaveState();
            return Ok(new JsonObject());
        }

        /// <summary>A pack of the player's store, paid in coins or gems; its reward goes to the player.</summary>
        static JsonObject BuyPack(JsonObject body)
        {
            JsonObject store = ReadData("playerStore.json") ?? new JsonObject();
            JsonObject pack = null;
            foreach (string packs in new[] { "itemPacks", "goldPacks", "chestPacks", "iapPacks", "consumablePacks" })
            {
                pack = pack ?? StorePack(Member(store, packs) as JsonArray, Text(body, "itemID"));
            }
            return BuyStorePack(pack, Text(body, "itemID"), false);
        }

        /// <summary>A one-time offer of playerStore.json's temporaryPacks; the answer holds the pack.</summary>
        static JsonObject BuyTemporaryPack(JsonObject body)
        {
            JsonObject store = ReadData("playerStore.json") ?? new JsonObject();
            return BuyStorePack(StorePack(Member(store, "temporaryPacks") as JsonArray, Text(body, "itemID")), Text(body, "itemID"), true);
        }

        static JsonObject BuyStorePack(JsonObject pack, string packId, bool answerPack)
        {
            JsonObject player = KeptPlayer();
            if (player == null || pack == null)
            {
                return Fail("TEN-400", player == null ? "no player signed in" : "no pack " + packId + " on sale");
            }
            JsonObject buyInfo = Member(pack, "buyInfo") as JsonObject ?? new JsonObject();
            long gems = Number(buyInfo, "hardCurrency");
            long coins = Number(buyInfo, "softCurrency");
            if (Text(buyInfo, "productSku") != null && gems == 0 && coins == 0)
            {
                // Paid with money: the store's receipt would prove it, and the store never gives one.
                return Fail("TEN-400", "pack " + packId + " needs the store's receipt");
            }
            // A pack's price rises with each purchase of the day, up to its limit of purchases.
            JsonObject sold = SoldToday(player);
            long count = Number(sold, packId);
            if (Number(pack, "purchaseCountLimit") > 0 && count >= Number(pack, "purchaseCountLimit"))
            {
                return Fail("TEN-400", "pack " + packId + " is sold out today");
            }
            gems += Number(pack, "priceDeltaPerPurchase") * count;
            if (Number(player, "hardCurrency") < gems || Number(player, "softCurrency") < coins)
            {
                return Fail("TEN-400", "too few gems or coins for " + packId);
            }
            sold[packId] = count + 1;
            JsonObject reward = Member(pack, "reward") as JsonObject ?? new JsonObject();
            player["hardCurrency"] = Number(player, "hardCurrency") - gems + Number(reward, "hardCurrency");
            player["softCurrency"] = Number(player, "softCurrency") - coins + Number(reward, "softCurrency");
            if (Member(reward, "items") is JsonObject items)
            {
                foreach (string itemId in items.Keys)
                {
                    EarnItem(player, itemId, Number(items, itemId));
                }
            }
            if (Member(reward, "chests") is JsonObject chests)
            {
                // A bought bag waits among the pending bags, of the highest tour the player reached.
                foreach (string subType in chests.Keys)
                {
                    for (long i = 0; i < Math.Max(1, Number(chests, subType)); i++)
                    {
                        Chests(player, "pendingChests").Add(NewChest(subType, HighestTour(player)));
                    }
                }
            }
            SaveState();
            return Ok(answerPack ? new JsonObject { { "pack", Copy(pack) } } : new JsonObject());
        }

        /// <summary>The store's item packs as the player finds them today: bought so often, at today's price.</summary>
        static void PriceItemPacks(JsonObject store, JsonObject player)
        {
            JsonObject sold = SoldToday(player);
            foreach (object value in Member(store, "itemPacks") as JsonArray ?? new JsonArray())
            {
                JsonObject info = Member(value as JsonObject, "packInfo") as JsonObject;
                JsonObject buyInfo = Member(info, "buyInfo") as JsonObject;
                if (buyInfo != null)
                {
                    long count = Number(sold, Text(info, "packId") ?? "");
                    ((JsonObject)value)["purchaseCount"] = count;
                    buyInfo["hardCurrency"] = Number(buyInfo, "hardCurrency") + Number(info, "priceDeltaPerPurchase") * count;
                }
            }
        }

        /// <summary>How often each pack was bought today (the store's packs change at midnight UTC).</summary>
        static JsonObject SoldToday(JsonObject player)
        {
            string today = IsoDate(DateTime.UtcNow.Date);
            JsonObject sold = Member(player, "storePurchases") as JsonObject;
            if (sold == null || Text(sold, "day") != today)
            {
                sold = new JsonObject { { "day", today }, { "packs", new JsonObject() } };
                player["storePurchases"] = sold;
            }
            return (JsonObject)sold["packs"];
        }

        static JsonObject StorePack(JsonArray packs, string packId)
        {
            if (packs == null || packId == null)
            {
                return null;
            }
            foreach (object value in packs)
            {
                JsonObject info = value is JsonObject entry ? Member(entry, "packInfo") as JsonObject : null;
                if (info != null && Text(info, "packId") == packId)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the free or victory bag when it is available (and, a victory bag, won often
        /// enough): its reward, and it is unavailable for the config's claimInterval.
        /// </summary>
        static JsonObject OpenTimedChest(string kind, string configKey)
        {
            JsonObject player = KeptPlayer();
            JsonObject configs = ChestsConfig();
            JsonObject config = configs == null ? null : Member(configs, configKey) as JsonObject;
            JsonArray chests = player == null ? null : Chests(player, kind);
            if (config == null || chests == null || chests.Count == 0)
            {
                return Fail("TEN-400", "no " + configKey + " bag");
            }
            DateTime now = DateTime.UtcNow;
            // The one that is available first.
            JsonObject chest = null;
            foreach (JsonObject c in chests)
            {
                if (chest == null || ChestDate(Text(c, "unavailableUntil")) < ChestDate(Text(chest, "unavailableUntil")))
                {
                    chest = c;
                }
            }
            long victories = 0;
            if (Member(chest, "tours") is JsonObject won)
            {
                foreach (string tour in won.Keys)
                {
                    victories += Number(won, tour);
                }
            }
            if (ChestDate(Text(chest, "unavailableUntil")) > now || victories < Number(config, "victoriesToUnlock"))
            {
                return Fail("TEN-400", "the " + configKey + " bag is not available yet");
            }
            JsonObject reward = ChestReward(player, MatchChestConfig(Text(config, "subType")), Text(chest, "tour") ?? HighestTour(player));
            if (reward == null)
            {
                return Fail("TEN-400", "no bag " + Text(config, "subType") + " in the chests config");
            }
            chest["unavailableUntil"] = IsoDate(now.AddSeconds(Number(config, "claimInterval")));
            chest["isNew"] = false;
            if (chest.ContainsKey("tours"))
            {
                chest["tours"] = new JsonObject();
            }
            SaveState();
            return Ok(new JsonObject { { "reward", reward }, { "nextUnavailableUntil", chest["unavailableUntil"] } });
        }

        /// <summary>
        /// Opens the match bag in the slot when it has unlocked, or, with gems, before: the gems
        /// are those the chests config's forceOpen asks for the time left. Null with failure set
        /// when it can't.
        /// </summary>
        static JsonObject OpenMatchChestAt(JsonObject player, int position, bool withGems, out string failure)
        {
            JsonObject slot = (JsonObject)Chests(player, "matchChests")[position];
            JsonObject config = MatchChestConfig(Text(slot, "subType"));
            failure = null;
            if (config == null)
            {
                failure = "no bag " + Text(slot, "subType") + " in the chests config";
                return null;
            }
            DateTime now = DateTime.UtcNow;
            DateTime lockedUntil = ChestDate(Text(slot, "lockedUntil"));
            long gems = 0;
            if (lockedUntil == NotUnlocking || lockedUntil > now)
            {
                if (!withGems)
                {
                    failure = "the bag is locked";
                    return null;
                }
                JsonObject forceOpen = Member(ChestsConfig(), "forceOpen") as JsonObject ?? new JsonObject();
                long seconds = lockedUntil == NotUnlocking ? Number(config, "unlockTime") : (long)(lockedUntil - now).TotalSeconds;
                long perGem = Math.Max(1, Number(forceOpen, "secondsPerGem"));
                gems = Math.Max(Number(forceOpen, "minimumGems"), seconds / perGem);
                if (Number(player, "hardCurrency") < gems)
                {
                    failure = "too few gems: " + gems + " needed";
                    return null;
                }
            }
            player["hardCurrency"] = Number(player, "hardCurrency") - gems;
            JsonObject reward = ChestReward(player, config, Text(slot, "tour"));
            Chests(player, "matchChests")[position] = new JsonObject { { "occupied", false } };
            return reward;
        }

        /// <summary>
        /// A bag's reward as the config gives it for the tour: coins and gems in their ranges, its
        /// fixed cards, and random cards of the tours up to this one, their rarity drawn by the
        /// bag's odds. It goes to the player.
        /// </summary>
        static JsonObject ChestReward(JsonObject player, JsonObject config, string tour)
        {
            JsonObject perTour = config == null ? null : Member(config, "tours") as JsonObject;
            JsonObject prizes = perTour == null ? null : Member(perTour, tour) as JsonObject;
            if (prizes == null)
            {
                return null;
            }
            long coins = Between(Number(prizes, "minSoftCurrency"), Number(prizes, "maxSoftCurrency"));
            long gems = Between(Number(prizes, "minHardCurrency"), Number(prizes, "maxHardCurrency"));
            var cards = new Dictionary<string, long>();
            if (Member(config, "items") is JsonObject fixedCards)
            {
                foreach (string id in fixedCards.Keys)
                {
                    cards[id] = Number(fixedCards, id);
                }
            }
            List<string> tours = TourIds();
            var open = new List<KeyValuePair<string, long>>();
            foreach (KeyValuePair<string, JsonObject> item in AllItemConfigs())
            {
                JsonObject info = Member(item.Value, "metagame") as JsonObject;
                int itemTour = info == null ? -1 : tours.IndexOf(Text(info, "tour"));
                if (itemTour >= 0 && itemTour <= tours.IndexOf(tour))
                {
                    open.Add(new KeyValuePair<string, long>(item.Key, Number(info, "rarity")));
                }
            }
            JsonObject odds = Member(config, "itemProbabilities") as JsonObject ?? new JsonObject();
            for (long i = 0; i < Number(prizes, "numberOfRandomItems") && open.Count > 0; i++)
            {
                double draw = s_ChestRandom.NextDouble();
                long rarity = 0;
                foreach (string key in odds.Keys)
                {
                    // The odds are named by the rarity's id, as the client reads them; an item's rarity is its number.
                    rarity = Array.IndexOf(new[] { "common", "rare", "epic", "semipro", "pro" }, key);
                    draw -= Convert.ToDouble(odds[key], CultureInfo.InvariantCulture);
                    if (draw < 0)
                    {
                        break;
                    }
                }
                List<KeyValuePair<string, long>> ofRarity = open.FindAll(item => item.Value == rarity);
                List<KeyValuePair<string, long>> from = ofRarity.Count > 0 ? ofRarity : open;
                string card = from[s_ChestRandom.Next(from.Count)].Key;
                cards[card] = (cards.ContainsKey(card) ? cards[card] : 0) + 1;
            }

            player["softCurrency"] = Number(player, "softCurrency") + coins;
            player["hardCurrency"] = Number(player, "hardCurrency") + gems;
            var items = new JsonArray();
            foreach (KeyValuePair<string, long> card in cards)
            {
                EarnItem(player, card.Key, card.Value);
                items.Add(new JsonObject { { "itemID", card.Key }, { "quantity", card.Value } });
            }
            return new JsonObject { { "softCurrency", coins }, { "hardCurrency", gems }, { "items", items } };
        }

        /// <summary>
        /// Raises the item a level for the copies and coins its upgrade at this level asks; with
        /// gems, the coins missing are paid in gems at the rate of the store's cheapest gold pack.
        /// </summary>
        static bool UpgradeItemOf(JsonObject player, string itemId, bool withGems, out string failure)
        {
            JsonObject item = OwnedItem(player, itemId);
            JsonObject info = Member(ItemConfigOf(itemId), "metagame") as JsonObject;
            JsonArray upgrades = info == null ? null : Member(info, "upgrades") as JsonArray;
            failure = null;
            if (item == null || upgrades == null)
            {
                failure = "item not owned: " + itemId;
                return false;
            }
            long level = Number(item, "level");
            JsonObject upgrade = level < upgrades.Count ? upgrades[(int)level] as JsonObject : null;
            if (upgrade == null)
            {
                failure = itemId + " is at its highest level";
                return false;
            }
            long copies = Number(upgrade, "quantity");
            long coins = Number(upgrade, "softCost");
            long gems = 0;
            long owned = Number(player, "softCurrency");
            if (withGems && owned < coins)
            {
                gems = (long)Math.Ceiling((coins - owned) / CoinsPerGem());
                coins = owned;
            }
            if (Number(item, "quantity") < copies || owned < coins || Number(player, "hardCurrency") < gems)
            {
                failure = "too few cards, coins or gems to upgrade " + itemId;
                return false;
            }
            item["quantity"] = Number(item, "quantity") - copies;
            item["level"] = level + 1;
            player["softCurrency"] = owned - coins;
            player["hardCurrency"] = Number(player, "hardCurrency") - gems;
            return true;
        }

        static double CoinsPerGem()
        {
            JsonObject store = ReadData("playerStore.json") ?? new JsonObject();
            long gems = long.MaxValue, coins = 1;
            foreach (object value in Member(store, "goldPacks") as JsonArray ?? new JsonArray())
            {
                JsonObject info = Member(value as JsonObject, "packInfo") as JsonObject ?? new JsonObject();
                long price = Number(Member(info, "buyInfo") as JsonObject ?? new JsonObject(), "hardCurrency");
                if (price > 0 && price < gems)
                {
                    gems = price;
                    coins = Number(Member(info, "reward") as JsonObject ?? new JsonObject(), "softCurrency");
                }
            }
            return gems == long.MaxValue ? 1 : Math.Max(1, coins / (double)gems);
        }

        /// <summary>
        /// Cards go into the inventory; a card new to the player takes every deck's slot of its
        /// type that holds nothing.
        /// </summary>
        static void EarnItem(JsonObject player, string itemId, long quantity)
        {
            JsonObject inventory = (JsonObject)player["inventory"];
            JsonObject items = (JsonObject)inventory["items"];
            JsonObject item = OwnedItem(player, itemId);
            if (item != null)
            {
                item["quantity"] = Number(item, "quantity") + quantity;
                return;
            }
            item = new JsonObject { { "id", itemId }, { "quantity", quantity }, { "level", 0L }, { "equipped", false }, { "new", true } };
            items[itemId] = item;
            string slot = DeckSlot(ItemConfigOf(itemId));
            foreach (JsonObject deck in (JsonArray)inventory["decks"])
            {
                if (slot != null && (Text(deck, slot) ?? EmptyId) == EmptyId)
                {
                    deck[slot] = itemId;
                    item["equipped"] = true;
                }
            }
        }

        /// <summary>The item's key in a deck: the deck slot of its type (DeckSlots is in ItemType's order).</summary>
        static string DeckSlot(JsonObject itemConfig)
        {
            JsonObject info = itemConfig == null ? null : Member(itemConfig, "metagame") as JsonObject;
            long type = info == null ? -1 : Number(info, "type");
            return type >= 0 && type < DeckSlots.Length ? DeckSlots[type] : null;
        }

        static string EquippedItem(JsonObject player, string slot)
        {
            foreach (JsonObject deck in (JsonArray)((JsonObject)player["inventory"])["decks"])
            {
                if (Member(deck, "equipped") is bool equipped && equipped)
                {
                    string id = Text(deck, slot);
                    return id == EmptyId ? null : id;
                }
            }
            return null;
        }

        static JsonObject OwnedItem(JsonObject player, string itemId)
        {
            JsonObject items = player == null ? null : Member((JsonObject)player["inventory"], "items") as JsonObject;
            return items != null && itemId != null && items.ContainsKey(itemId) ? Member(items, itemId) as JsonObject : null;
        }

        static JsonObject ItemConfigOf(string itemId)
        {
            foreach (KeyValuePair<string, JsonObject> item in AllItemConfigs())
            {
                if (item.Key == itemId)
                {
                    return item.Value;
                }
            }
            return null;
        }

        static IEnumerable<KeyValuePair<string, JsonObject>> AllItemConfigs()
        {
            JsonArray names = Member(ReadData("newPlayer.json"), "itemsConfigs") as JsonArray ?? new JsonArray();
            foreach (object name in names)
            {
                JsonObject items = ReadConfig(name as string) ?? new JsonObject();
                foreach (string id in items.Keys)
                {
                    if (Member(items, id) is JsonObject item)
                    {
                        yield return new KeyValuePair<string, JsonObject>(id, item);
                    }
                }
            }
        }

        /// <summary>A new bag in the first free match slot (its position), else among the pending bags (-1).</summary>
        static long AddChest(JsonObject player, string subType, string tour)
        {
            JsonArray slots = Chests(player, "matchChests");
            for (int i = 0; i < slots.Count; i++)
            {
                if (!(Member((JsonObject)slots[i], "occupied") is bool occupied && occupied))
                {
                    slots[i] = NewChest(subType, tour);
                    return i;
                }
            }
            Chests(player, "pendingChests").Add(NewChest(subType, tour));
            return -1;
        }

        static JsonObject NewChest(string subType, string tour)
        {
            return new JsonObject { { "occupied", true }, { "tour", tour }, { "subType", subType }, { "lockedUntil", IsoDate(NotUnlocking) }, { "isNew", true } };
        }

        /// <summary>The occupied match slot at the body's position, else null.</summary>
        static JsonObject MatchChest(JsonObject player, JsonObject body)
        {
            JsonArray slots = player == null ? null : Chests(player, "matchChests");
            long position = Number(body, "position");
            JsonObject slot = slots != null && position >= 0 && position < slots.Count ? slots[(int)position] as JsonObject : null;
            return slot != null && Member(slot, "occupied") is bool occupied && occupied ? slot : null;
        }

        static JsonArray Chests(JsonObject player, string kind)
        {
            return SocialArray((JsonObject)player["chests"], kind);
        }

        static JsonObject ChestsConfig()
        {
            return ReadConfig(Text(ReadData("newPlayer.json"), "chestsConfig"));
        }

        static JsonObject MatchChestConfig(string subType)
        {
            JsonObject match = Member(ChestsConfig(), "match") as JsonObject;
            JsonObject subTypes = match == null ? null : Member(match, "subType") as JsonObject;
            return subTypes != null && subType != null && subTypes.ContainsKey(subType) ? Member(subTypes, subType) as JsonObject : null;
        }

        static List<string> TourIds()
        {
            var ids = new List<string>();
            JsonObject tours = ReadConfig(Text(ReadData("newPlayer.json"), "toursConfig"));
            foreach (object tour in Member(tours, "tours") as JsonArray ?? new JsonArray())
            {
                ids.Add(Text(tour as JsonObject, "id"));
            }
            return ids;
        }

        /// <summary>The tour the player plays in: the latest of the tours config it has reached.</summary>
        static string HighestTour(JsonObject player)
        {
            JsonObject reached = (JsonObject)player["tours"];
            string highest = null;
            foreach (string tour in TourIds())
            {
                if (reached.ContainsKey(tour))
                {
                    highest = tour;
                }
            }
            return highest;
        }

        static long Between(long min, long max)
        {
            return max <= min ? min : min + (long)(s_ChestRandom.NextDouble() * (max - min + 1));
        }

        static DateTime ChestDate(string iso)
        {
            DateTime date;
            return iso != null && DateTime.TryParseExact(iso, "yyyy'-'MM'-'dd'T'HH':'mm':'ssK", CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date) ? date : NotUnlocking;
        }

        static object Member(JsonObject json, string key)
        {
            object value;
            return json != null && key != null && json.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>The player the client signed in as: the backend keeps one, so it is every connected client's.</summary>
        static JsonObject KeptPlayer()
        {
            ReadState();
            return s_State != null ? Member(s_State, "player") as JsonObject : null;
        }
    }
}
