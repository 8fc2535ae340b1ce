/*
 * Fetches the metagame config collection through success or failure callbacks and returns a local
 * hash string.
 */
using System;
using SimpleJson;

public interface IMetagameConfigClient
{
    void GetMetagameConfigs(
        Action<MetagameConfigCollection> success,
        Action<string, JsonObject> failure);

    string GetLocalHash();
}
