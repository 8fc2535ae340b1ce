/*
 * Describes one bag kind through read-only properties: its type and subtype, the seconds needed to
 * open it, a probability for each rarity and a prize distribution for each tour id.
 */
using System.Collections.Generic;

public class MetagameBagConfig
{
    private long _secondsToOpen;

    private string _subType;
    private string _type;
    private Dictionary<string, float> _rarityToProbability;
    private Dictionary<string, MetagameBagPrizeDistribution> _prizePerTour;

    public string Type => _type;

    public string SubType => _subType;

    public long SecondsToOpen => _secondsToOpen;

    public Dictionary<string, MetagameBagPrizeDistribution> PrizePerTour => _prizePerTour;

    public Dictionary<string, float> RarityToProbability => _rarityToProbability;

    /// <summary>
    /// The two dictionaries are kept by reference, not copied, so later changes the caller makes
    /// show through PrizePerTour and RarityToProbability.
    /// </summary>
    public MetagameBagConfig(string type, string subtype, long unlockTime, Dictionary<string, float> itemDistribution, Dictionary<string, MetagameBagPrizeDistribution> prizePerTour)
    {
        _type = type;
        _subType = subtype;
        _secondsToOpen = unlockTime;
        _prizePerTour = prizePerTour;
        _rarityToProbability = itemDistribution;
    }
}
