/*
 * Holds one shop pack: its id, name key, purchase type, prices and rewards. The JSON constructor
 * reads the top-level fields, then the buyInfo prices and the reward currencies, falling back to
 * defaults when an entry is missing. It then takes a chest type and an item reward from the
 * optional chests and items maps.
 */
using CustomExtensions;
using SimpleJson;

public class ShopPurchaseGenericPackData : ShopPurchasePackData
{
    public string Id { get; set; }
    public string NameKey { get; set; }
    public string SKU { get; set; }
    public string ChestRewardType { get; set; }
    public string PurchaseType { get; set; }

    public int GoldReward { get; set; }
    public int GemsReward { get; set; }

    public int GemsPrice { get; set; }
    public int CoinsPrice { get; set; }
    public string MoneyPrice { get; set; }

    public string ItemReward { get; set; }
    public int ItemRewardQuantity { get; set; }

    public ShopPurchaseGenericPackData()
    {
    }

    /// <summary>
    /// buyInfo and reward are used without null checks, so both must be present. chests and items
    /// may be absent.
    /// </summary>
    public ShopPurchaseGenericPackData(JsonObject packInfo)
    {
        var buyInfo = packInfo.Get<JsonObject>("buyInfo");

        var reward = packInfo.Get<JsonObject>("reward");
        var rewardChests = reward.Get<JsonObject>("chests");
        var rewardItems = reward.Get<JsonObject>("items");

        Id = packInfo.Get<string>("packId");
        NameKey = packInfo.Get<string>("name");
        PurchaseType = packInfo.Get<string>("type");

        // A missing SKU gives an empty string, and missing prices or currency rewards give 0.
        SKU = buyInfo.GetWithDefault<string>("productSku", "");
        GemsPrice = buyInfo.GetWithDefault<int>("hardCurrency", 0);
        CoinsPrice = buyInfo.GetWithDefault<int>("softCurrency", 0);

        GemsReward = reward.GetWithDefault<int>("hardCurrency", 0);
        GoldReward = reward.GetWithDefault<int>("softCurrency", 0);

        // Every key overwrites the last, so only the final chest type enumerated is kept.
        if (rewardChests != null)
        {
            foreach (string chestType in rewardChests.Keys)
            {
                ChestRewardType = chestType;
            }
        }

        // With items {"a": 2, "b": 5} enumerated in that order, ItemReward ends as "b" and
        // ItemRewardQuantity as 5.
        if (rewardItems != null)
        {
            foreach (string key in rewardItems.Keys)
            {
                ItemReward = key;
                ItemRewardQuantity = rewardItems.GetWithDefault<int>(key, 0);
            }
        }
    }
}
