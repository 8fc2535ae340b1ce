/*
 * Turns the server's matchHistory array into BattleLogEntry records seen from the local player's
 * side. The player cache's PublicId decides whether each match was a victory, and the tour config
 * maps each member's tourId to a tour number. UpdateCache replaces the whole list and stamps the
 * local time; Expired reports when that stamp is more than 30 seconds old. Observers are not
 * notified when the history changes.
 */
using CustomExtensions;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class MetagameBattleLogCache :
  MetagameCache<IMetagameBattleLogCacheReadonly>,
  IMetagameBattleLogCacheReadonly
{
  private MetagamePlayerCache _playerCache;
  private MetagameTourConfig _tourConfig;

  private IList<BattleLogEntry> _battleHistory;
  private System.DateTime _lastUpdate;

  public MetagameBattleLogCache(MetagamePlayerCache playerCache, MetagameTourConfig tourConfig)
  {
    _playerCache = playerCache;
    _tourConfig = tourConfig;

    _battleHistory = new List<BattleLogEntry>();
  }

  public IList<BattleLogEntry> GetHistory()
  {
    return _battleHistory;
  }

  public bool Expired()
  {
    // Before the first UpdateCache, _lastUpdate is the default DateTime, so this returns true.
    return _lastUpdate.AddSeconds(30) < System.DateTime.Now;
  }

  public override void UpdateCache(SimpleJson.JsonObject data)
  {
    // Uses the device's local System.DateTime.Now, not a SafeClock.
    _lastUpdate = System.DateTime.Now;
    IList<BattleLogEntry> battleLogList = new List<BattleLogEntry>();

    foreach (SimpleJson.JsonObject entry in data["matchHistory"] as SimpleJson.JsonArray)
    {
      BattleLogEntry battleLogEntry = new BattleLogEntry();

      SimpleJson.JsonArray winnerTeam = entry.Get<SimpleJson.JsonArray>("winnerTeam");

      SimpleJson.JsonArray loserTeam = entry.Get<SimpleJson.JsonArray>("loserTeam");

      battleLogEntry.createdAt = entry.Get<string>("createdAt");
      battleLogEntry.matchReplayUrl = entry.Get<string>("replayUrl");
      // Falls back to the running application's version when the entry carries none.
      battleLogEntry.gameplayVersion = entry.GetWithDefault("gameplayVersion", Application.version);
      battleLogEntry.isValidReplay = entry.Get<bool>("validReplay");
      List<string> forfeiters = new List<string>();
      SimpleJson.JsonArray forfeitersArray = entry.Get<SimpleJson.JsonArray>("forfeiters");
      // Forfeiters are optional; a missing array leaves the list empty, so isForfeit is false.
      if (forfeitersArray != null)
      {
        foreach (string id in forfeitersArray)
        {
          forfeiters.Add(id);
        }
      }

      BattleLogPlayer winnerPlayer = new BattleLogPlayer();
      // Each member overwrites the previous one, so the last team member is the one kept; an empty
      // team leaves a default player with a null id.
      foreach (SimpleJson.JsonObject member in winnerTeam)
      {
        winnerPlayer = GetMember(member);
      }

      BattleLogPlayer loserPlayer = new BattleLogPlayer();
      foreach (SimpleJson.JsonObject member in loserTeam)
      {
        loserPlayer = GetMember(member);
      }

      // Victory means the local PublicId matches the kept winner; otherwise every player field
      // below is taken from the loser side.
      battleLogEntry.victory = _playerCache.PublicId == winnerPlayer.id;
      // The match counts as a forfeit when either kept player appears among the forfeiters.
      battleLogEntry.isForfeit = forfeiters.Contains(winnerPlayer.id) || forfeiters.Contains(loserPlayer.id);

      if (battleLogEntry.victory)
      {
        battleLogEntry.tourNumber = winnerPlayer.tourNumber;
        battleLogEntry.playerTeamScore = entry.Get<int>("winnerPoints");
        battleLogEntry.playerTeamName = winnerPlayer.name;
        battleLogEntry.playerTeamTrophies = winnerPlayer.trophies;
        battleLogEntry.playerDeck = winnerPlayer.deck;
        battleLogEntry.opponentTeamScore = entry.Get<int>("loserPoints");
        battleLogEntry.opponentTeamName = loserPlayer.name;
        battleLogEntry.opponentTeamTrophies = loserPlayer.trophies;
        battleLogEntry.opponentDeck = loserPlayer.deck;
        battleLogEntry.matchCoinsReward = winnerPlayer.coinsReward;
        battleLogEntry.matchTrophiesReward = winnerPlayer.trophiesReward;
      }
      else
      {
        battleLogEntry.tourNumber = loserPlayer.tourNumber;
        battleLogEntry.playerTeamScore = entry.Get<int>("loserPoints");
        battleLogEntry.playerTeamName = loserPlayer.name;
        battleLogEntry.playerTeamTrophies = loserPlayer.trophies;
        battleLogEntry.playerDeck = loserPlayer.deck;
        battleLogEntry.opponentTeamScore = entry.Get<int>("winnerPoints");
        battleLogEntry.opponentTeamName = winnerPlayer.name;
        battleLogEntry.opponentTeamTrophies = winnerPlayer.trophies;
        battleLogEntry.opponentDeck = winnerPlayer.deck;
        battleLogEntry.matchCoinsReward = loserPlayer.coinsReward;
        battleLogEntry.matchTrophiesReward = loserPlayer.trophiesReward;
      }

      battleLogList.Add(battleLogEntry);
    }

    _battleHistory = battleLogList;
  }

  private BattleLogPlayer GetMember(SimpleJson.JsonObject data)
  {
    BattleLogPlayer member = new BattleLogPlayer();
    member.id = data.Get<string>("publicId");
    member.name = data.Get<string>("name");
    member.trophies = data.Get<int>("trophies");
    // The tour number comes from looking up the member's tourId in the tour config.
    member.tourNumber = _tourConfig.GetTourById(data.Get<string>("tourId")).TourNumber;
    member.deck = new List<BattleLogItem>();
    foreach (SimpleJson.JsonObject item in data.Get<SimpleJson.JsonArray>("items"))
    {
      BattleLogItem battleItem = new BattleLogItem();
      battleItem.id = item.Get<string>("id");
      battleItem.level = item.Get<int>("level");

      member.deck.Add(battleItem);
    }

    // The reward object supplies coins from softCurrency and trophies from trophies.
    SimpleJson.JsonObject reward = data.Get<SimpleJson.JsonObject>("reward");
    member.coinsReward = reward.Get<int>("softCurrency");
    member.trophiesReward = reward.Get<int>("trophies");

    return member;
  }
}
