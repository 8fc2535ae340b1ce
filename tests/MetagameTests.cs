/*
 * Two xUnit tests parse JSON server answers with SimpleJson and feed them to the metagame league
 * config and the league and shop caches, then check what those derive. The league test loads the
 * config first, then builds a league cache over it with a clock at the current time, registers an
 * observer, and applies the player's league answer. The shop test clears a PlayerPrefs key first
 * so that no earlier run's seen state leaks in.
 */
using System;
using SimpleJson;
using Xunit;

public class MetagameTests {
  static JsonObject Answer(string json) {
    return (JsonObject)SimpleJson.SimpleJson.DeserializeObject(json);
  }

  // The leagues config and the player's league come as server answers; numbers parse as long
  // and double and are read through CustomExtensions' Get<T> as int and float.
  [Fact]
  public void LeagueCacheKeepsTheLeagueARankAndExpiryFromTheServerAnswer() {
    var config = new MetagameLeaguesConfig();
    config.UpdateConfig(Answer(@"{
      ""hash"": ""h1"",
      ""content"": {
        ""duration"": ""7.00:00:00"",
        ""types"": {
          ""gold"": { ""total"": 50, ""difficulty"": 2, ""rewardMultiplier"": 1.5, ""type"": ""gold"", ""nameKey"": ""league_gold"",
                    ""rewards"": [ { ""start"": 1, ""end"": 3, ""tourId"": ""tour2"", ""chests"": { ""gold"": 2 } } ] },
          ""bronze"": { ""total"": 40, ""difficulty"": 1, ""rewardMultiplier"": 1, ""type"": ""bronze"", ""nameKey"": ""league_bronze"",
                      ""rewards"": [] }
        }
      }
    }"));
    Assert.Equal(TimeSpan.FromDays(7), config.Duration);
    // Bronze comes second in the answer but is expected at index 0, so the list does not follow
    // the answer's order.
    Assert.Equal("bronze", config.LeaguesInfo[0].Type);
    // A rewardMultiplier of 1.5 is expected to come out as 150.
    Assert.Equal(150, config.GetLeagueInfo("gold").RewardMultiplierPercentage);

    long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    // The clock gets now * 1000, the same instant that validUntil below is counted from.
    var cache = new MetagamePlayerLeagueCache(config, new SafeClock(now * 1000));
    int notified = 0;
    cache.AddCacheObserverCallback(c => notified++, true);
    string validUntil = DateTimeOffset.FromUnixTimeSeconds(now + 3600).ToString("yyyy-MM-ddTHH:mm:ssZ");
    cache.UpdateCache(Answer(@"{ ""type"": ""gold"", ""rank"": 7, ""validUntil"": """ + validUntil + @""" }"));

    Assert.Equal(1, notified);
    Assert.Equal("gold", cache.Type);
    Assert.Equal("league_gold", cache.NameKey);
    Assert.Equal(7, cache.PlayerCurrentPosition());
    Assert.Equal(7, cache.PlayerPreviousPosition());
    // validUntil is now + 3600 in whole seconds, so the range allows for the time the test itself
    // takes.
    Assert.InRange(cache.LeagueSecondsLeft(), 3590, 3600);
    Assert.False(cache.LeagueExpired());
  }

  // A second tour offer replaces the first; once the shop tab has shown it, reloading the same
  // offer keeps the tab's "Special offer available!" label off.
  [Fact]
  public void ShopOfferLabelStaysOffAfterANewOfferIsSeenAndReloaded() {
    UnityEngine.PlayerPrefs.DeleteKey("hasSeenArenaOfferKey");
    var cache = new MetagamePlayerShopCache(new SafeClock(0));
    cache.UpdateCache(null);
    cache.AddArenaOffer(new ShopArenaOfferPackData { Id = "tour_2_offer" });
    cache.ArenaOfferSeen();
    cache.AddArenaOffer(new ShopArenaOfferPackData { Id = "tour_3_offer" });
    // tour_3_offer differs from the offer already seen, so the label shows again.
    Assert.True(cache.ShouldShowOfferLabel());
    cache.ArenaOfferSeen();

    cache.UpdateCache(null);
    cache.AddArenaOffer(new ShopArenaOfferPackData { Id = "tour_3_offer" });
    // The reloaded offer is the one already seen, so the label stays off.
    Assert.False(cache.ShouldShowOfferLabel());
    UnityEngine.PlayerPrefs.DeleteKey("hasSeenArenaOfferKey");
    UnityEngine.PlayerPrefs.Save();
  }
}
