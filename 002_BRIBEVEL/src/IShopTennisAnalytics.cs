/// <summary>
/// Shop analytics events. For upgrades, cards, consumables, bags, force-opened bags and gold there
/// is a buy call and a cancel call, and each carries the item id, a gem price and the source
/// location. Only upgrades also carry a gold price, and every cancel adds a reason. The last two
/// calls record the store contents and entering the store.
/// </summary>
public interface IShopTennisAnalytics
{
    void BuyUpgrade(string itemId, int priceGold, int priceGems, string sourceLocation);
    void BuyCard(string itemId, int priceGems, string sourceLocation);
    void BuyConsumable(string itemId, int priceGems, string sourceLocation);
    void BuyBag(string itemId, int priceGems, string sourceLocation);
    void BuyBagForcedOpen(string itemId, int priceGems, string sourceLocation);
    void BuyGold(string itemId, int priceGems, string sourceLocation);
    void CancelBuyUpgrade(string itemId, int priceGold, int priceGems, string reason, string sourceLocation);
    void CancelBuyCard(string itemId, int priceGems, string reason, string sourceLocation);
    void CancelBuyConsumable(string itemId, int priceGems, string reason, string sourceLocation);
    void CancelBuyBag(string itemId, int priceGems, string reason, string sourceLocation);
    void CancelBuyBagForcedOpen(string itemId, int priceGems, string reason, string sourceLocation);
    void CancelBuyGold(string itemId, int priceGems, string reason, string sourceLocation);
    void StoreContents();
    void EnteredStore(string sourceLocation);
}
