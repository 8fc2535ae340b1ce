/// <summary>
/// Shop pack data with rewards and prices; money price and item reward fields can also be set, and
/// the rest are read-only.
/// </summary>
public interface ShopPurchasePackData
{
    string Id { get; }
    string NameKey { get; }
    string SKU { get; }
    string ChestRewardType { get; }
    string PurchaseType { get; }
    int GoldReward { get; }
    int GemsReward { get; }
    int GemsPrice { get; }
    int CoinsPrice { get; }
    string MoneyPrice { get; set; }
    string ItemReward { get; set; }
    int ItemRewardQuantity { get; set; }
}
