/*
 * Holds the per-tour currency ranges and item count for a bag, read from a config JSON object:
 * soft currency sets the Gold bounds, hard currency sets the Gems bounds, and a separate field
 * gives the number of random items.
 */
using CustomExtensions;
using SimpleJson;

public struct MetagameBagPrizeDistribution
{
    public int MaxGold { get; }

    public int MinGold { get; }

    public int MinGems { get; }

    public int MaxGems { get; }

    public int NumberOfRandomItems { get; }

    public MetagameBagPrizeDistribution(JsonObject config)
    {
        MinGold = config.Get<int>("minSoftCurrency");
        MaxGold = config.Get<int>("maxSoftCurrency");
        MinGems = config.Get<int>("minHardCurrency");
        MaxGems = config.Get<int>("maxHardCurrency");

        NumberOfRandomItems = config.Get<int>("numberOfRandomItems");
    }
}
