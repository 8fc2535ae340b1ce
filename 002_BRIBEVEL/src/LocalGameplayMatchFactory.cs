/*
 * Builds the MatchmakingData for a match from server JSON, from a BasicMatchData, or from one
 * local player's caches. The JSON and cache paths turn each player's equipped items into a
 * ServerItem list, and a PhysicsAggregator folds that list into PhysicsAttributes, using the item
 * configs given at construction. Both overloads that return MatchmakingData keep only the first
 * profile of each team.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SimpleJson;
using CustomExtensions;

public class LocalGameplayMatchFactory {
  private ItemConfigCollection _itemsConfig;
  private CharacterCurveParameters _characterCurveParameters;

  public LocalGameplayMatchFactory(ItemConfigCollection itemsConfig, CharacterCurveParameters characterCurveParameters) {
    _itemsConfig = itemsConfig;
    _characterCurveParameters = characterCurveParameters;
  }

  /// <summary>
  /// Reads matchId, slowdownFactor and the two team arrays from the server JSON. The time scale is
  /// the reciprocal of the slowdown: 2 gives 0.5, and 0 gives float infinity. A team array that
  /// yields no profiles makes the [0] index throw ArgumentOutOfRangeException.
  /// </summary>
  public MatchmakingData CreateMatchmakingData(string tourId, JsonObject data) {
    string matchId = data["matchId"] as string;

    float slowdownFactor = data.Get<float>("slowdownFactor");
    float timeScaleFactor = 1.0f / slowdownFactor;
    JsonArray teamA = data["teamA"] as JsonArray;
    JsonArray teamB = data["teamB"] as JsonArray;

    Logger.Log(string.Format("CreateMatchmakingData with slowdownFactor: {0} and timeScaleFactor: {1}",  slowdownFactor, timeScaleFactor));

    List <PlayerMatchmakingProfile> teamAProfiles = CreateProfiles(teamA, Team.A, data);
    List <PlayerMatchmakingProfile> teamBProfiles = CreateProfiles(teamB, Team.B, data);

    return new MatchmakingData(matchId, tourId, timeScaleFactor, teamAProfiles[0], teamBProfiles[0]);
  }

  /// <summary>
  /// Copies each profile's equipped items into a new list and reuses its attributes as they are,
  /// without recomputing physics. Any team other than Team.A is sorted into team B.
  /// </summary>
  public MatchmakingData CreateMatchmakingData(BasicMatchData matchData)
  {
    IList<PlayerMatchmakingProfile> teamAProfiles = new List<PlayerMatchmakingProfile>();
    IList<PlayerMatchmakingProfile> teamBProfiles = new List<PlayerMatchmakingProfile>();

    foreach (BasicGameplayProfile p in matchData.profiles)
    {
      PlayerMatchmakingProfile matchmakingProfile = new PlayerMatchmakingProfile(
        p.playerId, p.name, p.trophies, p.team, p.attributes, new List<ServerItem>(p.equippedItems));
      if (p.team == Team.A)
      {
        teamAProfiles.Add(matchmakingProfile);
      }
      else
      {
        teamBProfiles.Add(matchmakingProfile);
      }
    }

    return new MatchmakingData(matchData.matchId, matchData.tourId, matchData.timeScale, teamAProfiles[0], teamBProfiles[0]);
  }

  /// <summary>
  /// Wraps each deck item as a JSON object with id and level, so it goes through the same parsing
  /// path as server data. The item order follows the Deck dictionary, and AggregateItems takes the
  /// first CHARACTER item it meets.
  /// </summary>
  public PlayerMatchmakingProfile CreateProfile(IMetagamePlayerCacheReadonly playerCache, IPlayerInventoryCacheReadonly inventoryCache, Team team){

    var items = new JsonArray();
    foreach (KeyValuePair<ItemType, PlayerItemInfo> equippedItem in inventoryCache.Deck.Items) {
      var item = new JsonObject();
      item.Add("id", equippedItem.Value.ItemId);
      item.Add("level", equippedItem.Value.Level);
      items.Add(item);
    }

    PhysicsAttributes physics =  CreatePhysicsForPlayer(GetEquippedItemsFromJson(items));
    List<ServerItem> equippedItems = GetEquippedItemsFromJson(items);

    return new PlayerMatchmakingProfile(playerCache.PublicId, playerCache.Name, playerCache.Trophies, Team.A, physics, equippedItems);
  }

  /// <summary>
  /// Each player object needs publicId, name and trophies. Its items list is parsed twice: once to
  /// compute physics and once to keep in the profile.
  /// </summary>
  private List<PlayerMatchmakingProfile> CreateProfiles(JsonArray players, Team team, JsonObject data) {
    var profiles = new List <PlayerMatchmakingProfile>();

    foreach (JsonObject player in players) {
      string playerId = player.Get<string>("publicId");
      string playerName = player.Get<string>("name");
      int playerTrophies = player.Get<int>("trophies");

      PhysicsAttributes physics = CreatePhysicsForPlayer(GetEquippedItemsFromJson(player));
      List<ServerItem> equippedItems = GetEquippedItemsFromJson(player);

      PlayerMatchmakingProfile profile =
        new PlayerMatchmakingProfile(playerId, playerName, playerTrophies, team, physics, equippedItems);

      profiles.Add(profile);
    }

    return profiles;
  }

  private bool IsBot(JsonObject player) {
    string playerId = player.Get<string>("publicId");

    Guid emptyGuid = new Guid();

    return (playerId.Equals(emptyGuid.ToString()));
  }

  /// <summary>
  /// A missing "items" key falls back to an empty array, so the player gets an empty item list.
  /// </summary>
  private List<ServerItem> GetEquippedItemsFromJson(JsonObject player) {
    var items = player.GetWithDefault<JsonArray>("items", new JsonArray());
    return GetEquippedItemsFromJson(items);
  }

  private List<ServerItem> GetEquippedItemsFromJson(JsonArray items) {
    var serverItems = new List<ServerItem>(items.Count);

    foreach(JsonObject item in items) {
      serverItems.Add(new ServerItem(
        item.Get<string>("id"),
        item.Get<int>("level")
      ));
    }

    return serverItems;
  }

  /// <summary>
  /// A fresh aggregator is built on every call, and ToList hands it its own copy of the list.
  /// </summary>
  private PhysicsAttributes CreatePhysicsForPlayer(List<ServerItem> serverItems) {
    var physicsAggregator = new PhysicsAggregator(_itemsConfig);

    return physicsAggregator.AggregateItems(serverItems.ToList<ServerItem>());
  }
}
