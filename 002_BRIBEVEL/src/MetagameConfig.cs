/*
 * Base class for backend configs: each keeps the payload hash and rebuilds itself from JSON in
 * UpdateConfig.
 */
using SimpleJson;

public abstract class MetagameConfig
{
    public string hash;

    public abstract void UpdateConfig(JsonObject data);
}
