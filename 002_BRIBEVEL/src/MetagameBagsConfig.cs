/*
 * Parses the backend's loot bag payload into one MetagameBagConfig per match subtype, plus a
 * victory bag setting and a free bag setting, and answers lookups by subtype. UpdateConfig must
 * run before the getters. Each call rebuilds the match list and the victory config, so a new
 * payload replaces the old one rather than merging with it. For each match subtype, two private
 * helpers read the prize probabilities and the per-tour prize distributions, and both results are
 * passed into that subtype's config.
 */
using CustomExtensions;
using SimpleJson;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Class to store the information of the loot bags got from the backend.
/// </summary>
public class MetagameBagsConfig : MetagameConfig
{
    /// <summary>
    /// Match bags in the order their subtypes are enumerated from content.match.subType; both
    /// lookups scan this list linearly and return the first entry whose subtype matches.
    /// </summary>
    private List<MetagameBagConfig> _bagConfigs;
    private VictoryBagConfig _victoryBagConfig;
    private FreeBagConfig _freeBagConfig;

    public override void UpdateConfig(JsonObject data)
    {
        _bagConfigs = new List<MetagameBagConfig>();
        _victoryBagConfig = new VictoryBagConfig();
        // The hash is stored even when no content is sent, in which case the match list stays
        // empty after the reset above.
        if (data.ContainsKey("hash"))
        {
            hash = data["hash"].ToString();
        }

        if (data.ContainsKey("content"))
        {
            JsonObject content = data["content"] as JsonObject;

            //match
            JsonObject match = content["match"] as JsonObject;
            JsonObject subTypes = match["subType"] as JsonObject;

            foreach (string subType in subTypes.Keys)
            {
                JsonObject bagData = subTypes[subType] as JsonObject;

                long unlockTime = bagData.Get<long>("unlockTime");
                Dictionary<string, float> bagPrizeProbabilities =
                    GetBagPrizeProbabilities(bagData);
                Dictionary<string, MetagameBagPrizeDistribution> bagPrizeDistributions =
                    GetBagPrizeDistributions(bagData);

                _bagConfigs.Add(new MetagameBagConfig("match", subType, unlockTime, bagPrizeProbabilities,
                    bagPrizeDistributions));
            }

            //victory
            JsonObject victoryJson = content["victory"] as JsonObject;
            // The victory and free settings are read only inside the content branch; without
            // content, the victory config stays a freshly constructed default.
            _victoryBagConfig.VictoriesToUnlock = victoryJson.Get<int>("victoriesToUnlock");

            //free
            JsonObject freeJson = content["free"] as JsonObject;
            _freeBagConfig.ClaimInterval = freeJson.Get<int>("claimInterval");
        }
    }

    public MetagameBagConfig GetMatchBagConfigWithType(string type)
    {
        foreach (MetagameBagConfig bagConfig in _bagConfigs)
        {
            if (bagConfig.SubType.Equals(type))
            {
                return bagConfig;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns 0 when no match bag has this subtype, which a caller cannot tell apart from a bag
    /// with a zero opening time.
    /// </summary>
    public long GetTotalSecondsToOpen(string subtype)
    {
        foreach (MetagameBagConfig bagConfig in _bagConfigs)
        {
            if (bagConfig.SubType.Equals(subtype))
            {
                return bagConfig.SecondsToOpen;
            }
        }

        return 0;
    }

    /// <summary>
    /// Gets the victory bag config.
    /// </summary>
    /// <returns>The victory bag config.</returns>
    public VictoryBagConfig GetVictoryBagConfig()
    {
        return _victoryBagConfig;
    }

    /// <summary>
    /// Gets the free bag config.
    /// </summary>
    /// <returns>The free bag config.</returns>
    public FreeBagConfig GetFreeBagConfig()
    {
        return _freeBagConfig;
    }

    private Dictionary<string, float> GetBagPrizeProbabilities(JsonObject subtypeJson)
    {
        Dictionary<string, float> bagPrizeProbabilities = new Dictionary<string, float>();
        // Each key of itemProbabilities becomes a prize key with its float value; for example,
        // {"coins":0.7,"gems":0.3} gives two entries. Values are copied as given, not normalised.
        JsonObject bagPrizeProbabilitiesJson = subtypeJson.Get<JsonObject>("itemProbabilities");

        foreach (string prizeKey in bagPrizeProbabilitiesJson.Keys)
        {
            float prizeProbability = bagPrizeProbabilitiesJson.Get<float>(prizeKey);
            bagPrizeProbabilities[prizeKey] = prizeProbability;
        }

        return bagPrizeProbabilities;
    }

    private Dictionary<string, MetagameBagPrizeDistribution> GetBagPrizeDistributions(JsonObject subtypeJson)
    {
        Dictionary<string, MetagameBagPrizeDistribution> bagPrizeDistributions =
            new Dictionary<string, MetagameBagPrizeDistribution>();
        // Unlike itemProbabilities, tours is optional: a missing key yields an empty object and so
        // an empty distribution map.
        JsonObject bagPrizeDistributionsJson = subtypeJson.GetWithDefault<JsonObject>("tours", new JsonObject());

        foreach (string tourKey in bagPrizeDistributionsJson.Keys)
        {
            bagPrizeDistributions[tourKey] =
                new MetagameBagPrizeDistribution(bagPrizeDistributionsJson.Get<JsonObject>(tourKey));
        }

        return bagPrizeDistributions;
    }
}
