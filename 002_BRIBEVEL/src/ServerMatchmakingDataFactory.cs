using System.Collections.Generic;

using SimpleJson;
using CustomExtensions;

/// <summary>
/// Turns the backend's create-match payload into the server's matchmaking data: both players with
/// their access tokens, and the bots, whose physics come from the payload's bot spec instead of
/// their items.
/// </summary>
public class ServerMatchmakingDataFactory {
  private ItemConfigCollection _itemsConfig;
  private CharacterCurveParameters _characterCurveParameters;

  public ServerMatchmakingDataFactory(ItemConfigCollection itemsConfig, CharacterCurveParameters characterCurveParameters) {
    _itemsConfig = itemsConfig;
    _characterCurveParameters = characterCurveParameters;
  }

  public ServerMatchmakingData CreateMatchmakingData(JsonObject data) {
    string matchId = data.Get<string>("matchId");
    int roomIndex = data.GetWithDefault<int>("roomIndex", 0);
    float slowdownFactor = data.Get<float>("slowdownFactor");
    // Example: slowdownFactor 2 gives timeScaleFactor 0.5. A slowdownFactor of 0 gives positive
    // infinity.
    float timeScaleFactor = 1.0f / slowdownFactor;

    JsonObject botSpec = BotSpec(data);

    // Only the first entry of each team is read.
    PlayerServerMatchmakingProfile p1 = CreateProfile((JsonObject)((JsonArray)data["teamA"])[0], Team.A, botSpec);
    PlayerServerMatchmakingProfile p2 = CreateProfile((JsonObject)((JsonArray)data["teamB"])[0], Team.B, botSpec);

    var botProfiles = new List<BotProfile>();
    foreach (KeyValuePair<string, object> bot in botSpec) {
      // Without decisionTypes, both decision types fall back to 0.
      var decisionTypes = ((JsonObject)bot.Value).GetWithDefault<JsonObject>("decisionTypes", new JsonObject());
      botProfiles.Add(new BotProfile(bot.Key,
        (BotProfile.StrokeDecisionType)decisionTypes.GetWithDefault<int>("strokeDecisionType", 0),
        (BotProfile.MoveDecisionType)decisionTypes.GetWithDefault<int>("moveDecisionType", 0)));
    }

    // The tour is the first player's.
    string tourId = ((JsonObject)((JsonArray)data["teamA"])[0]).GetWithDefault<string>("tourId", data.GetWithDefault<string>("tourId", null));

    return new ServerMatchmakingData(matchId, tourId, timeScaleFactor, p1, p2, botProfiles, roomIndex);
  }

  /// <summary>
  /// The bot spec comes either as an object or as a JSON string of one, keyed by bot public id.
  /// </summary>
  private JsonObject BotSpec(JsonObject data) {
    object spec;
    if (!data.TryGetValue("botSpec", out spec) || spec == null) {
      return new JsonObject();
    }
    if (spec is string) {
      return SimpleJson.SimpleJson.DeserializeObject((string)spec) as JsonObject;
    }
    return (JsonObject)spec;
  }

  private PlayerServerMatchmakingProfile CreateProfile(JsonObject player, Team team, JsonObject botSpec) {
    string playerId = player.Get<string>("publicId");
    // Without an access token, the player's public id serves as the token.
    string accessToken = player.GetWithDefault<string>("accessToken", playerId);
    string playerName = player.Get<string>("name");
    int playerTrophies = player.Get<int>("trophies");
    List<ServerItem> equippedItems = GetEquippedItemsFromJson(player);

    // The physics are first built from the player's items. A player listed in the bot spec then
    // has them overridden by the spec's physics.
    PhysicsAttributes physics = new PhysicsAggregator(_itemsConfig).AggregateItems(equippedItems);
    object bot;
    if (botSpec.TryGetValue(playerId, out bot)) {
      physics.OverrideAttributes(((JsonObject)bot).Get<JsonObject>("physics"));
    }

    return new PlayerServerMatchmakingProfile(playerId, accessToken, playerName, playerTrophies, team, physics, equippedItems);
  }

  private List<ServerItem> GetEquippedItemsFromJson(JsonObject player) {
    // Without an items array, the player has no items, and physics aggregate from an empty list.
    var items = player.GetWithDefault<JsonArray>("items", new JsonArray());
    var serverItems = new List<ServerItem>(items.Count);

    foreach (JsonObject item in items) {
      serverItems.Add(new ServerItem(
        item.Get<string>("id"),
        item.Get<int>("level")
      ));
    }

    return serverItems;
  }
}
