/*
 * Parses the backend's league payload into a league duration and one LeagueInfoHolder per league
 * type. Each holder carries reward bands that map a start–end range to a tour id and to chest
 * counts per subtype. The leagues are exposed both as a list ordered by difficulty and as a map
 * keyed by each league's own type field. UpdateConfig must run before these getters are used.
 */
using System;
using System.Collections.Generic;
using CustomExtensions;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Class to store the information of the leagues got from the backends.
/// </summary>
public class MetagameLeaguesConfig : MetagameConfig
{
    TimeSpan _leaguesDuration;
    IList<LeagueInfoHolder> _leaguesInfo;
    IDictionary<string, LeagueInfoHolder> _leaguesInfoByType;

    public TimeSpan Duration
    {
        get { return _leaguesDuration; }
    }

    public IList<LeagueInfoHolder> LeaguesInfo
    {
        get { return _leaguesInfo; }
    }

    public LeagueInfoHolder GetLeagueInfo(string type)
    {
        // Uses the dictionary indexer, so an unknown type throws KeyNotFoundException instead of
        // returning null.
        return _leaguesInfoByType[type];
    }

    public override void UpdateConfig(JsonObject data)
    {
        List<LeagueInfoHolder> leaguesInfoList = new List<LeagueInfoHolder>();
        // The map is rebuilt on every call; the list is replaced only at the end of the content
        // branch.
        _leaguesInfoByType = new Dictionary<string, LeagueInfoHolder>();
        if (data.ContainsKey("hash"))
        {
            hash = data["hash"].ToString();
        }

        if (data.ContainsKey("content"))
        {
            JsonObject content = data["content"] as JsonObject;

            // TimeSpan.Parse takes a string such as "7.00:00:00" for seven days and throws on a
            // malformed value.
            _leaguesDuration = TimeSpan.Parse(content.Get<string>("duration"));

            JsonObject leaguesInfoJson = content["types"] as JsonObject;
            foreach (string leagueType in leaguesInfoJson.Keys)
            {
                JsonObject leagueInfoJson = leaguesInfoJson[leagueType] as JsonObject;
                int total = leagueInfoJson.Get<int>("total");
                int difficulty = leagueInfoJson.Get<int>("difficulty");
                float rewardMultiplier = leagueInfoJson.Get<float>("rewardMultiplier");
                string type = leagueInfoJson.Get<string>("type");
                string nameKey = leagueInfoJson.Get<string>("nameKey");

                JsonArray rewardArray = leagueInfoJson.Get<JsonArray>("rewards");
                List<LeagueRewardInfo> rewards = new List<LeagueRewardInfo>(rewardArray.Count);

                foreach (var rewardObject in rewardArray)
                {
                    JsonObject rewardJson = rewardObject as JsonObject;
                    int start = rewardJson.Get<int>("start");
                    int end = rewardJson.Get<int>("end");
                    string tourId = rewardJson.Get<string>("tourId");
                    JsonObject chestsJson = rewardJson.Get<JsonObject>("chests");
                    Dictionary<string, int> chests = new Dictionary<string, int>();
                    foreach (var subtype in chestsJson.Keys)
                    {
                        chests.Add(subtype, chestsJson.Get<int>(subtype));
                    }

                    rewards.Add(new LeagueRewardInfo(start, end, tourId, chests));
                }

                LeagueInfoHolder leagueInfo = new LeagueInfoHolder(total, difficulty, rewardMultiplier, type,
                    nameKey, rewards);
                leaguesInfoList.Add(leagueInfo);
                // Keyed by the type field inside each entry, not by the JSON key being iterated.
                // If two entries share a type, the later one wins in the map while both stay in
                // the list.
                _leaguesInfoByType[leagueInfo.Type] = leagueInfo;
            }

            // Sorts ascending by difficulty, so difficulties 3, 1, 2 become 1, 2, 3. List.Sort is
            // unstable, so leagues with equal difficulty have no guaranteed order.
            leaguesInfoList.Sort((LeagueInfoHolder a, LeagueInfoHolder b) => { return a.Difficulty.CompareTo(b.Difficulty); });
            _leaguesInfo = leaguesInfoList;
        }
    }
}
