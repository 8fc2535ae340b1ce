/*
 * Parses a bag's reward from JSON into soft and hard currency amounts and a list of item prizes,
 * each a BagItemPrize holding an item key and a quantity.
 */
using System.Collections.Generic;
using SimpleJson;
using CustomExtensions;

public class BagItemPrize
{
    private string key;
    private int quantity;

    public int Quantity => quantity;
    public string Key => key;

    public BagItemPrize(string keyP,int quantityP)
    {
        key = keyP;
        quantity = quantityP;
    }
}

public class MetagameBagPrize
{
	private int _softCurrency;
    private int _hardCurrency;
    private List<BagItemPrize> _items;

    public int SoftCurrency => _softCurrency;
    public int HardCurrency => _hardCurrency;
    public List<BagItemPrize> Items => _items;

    public MetagameBagPrize(JsonObject rootJson)
    {
        _items = new List<BagItemPrize>();

        JsonObject rewardJson = rootJson["reward"] as JsonObject;

        _softCurrency = rewardJson.Get<int>("softCurrency");
        _hardCurrency = rewardJson.Get<int>("hardCurrency");

        // A reward of currency alone has no items field.
        if (!rewardJson.ContainsKey("items"))
        {
            return;
        }

        // Items may arrive as an array or as an object whose values are the item entries. Both
        // branches build the same BagItemPrize list, in array order or in the object's value
        // order.
        if ((rewardJson["items"] as JsonArray) != null)
        {
            JsonArray itemsJson = rewardJson["items"] as JsonArray;

            foreach (JsonObject itemJson in itemsJson)
            {
                // Array entries carry the key as "itemID", while object entries below read
                // "itemId".
                string itemKey = itemJson.Get<string>("itemID");
                int itemQuantity = itemJson.Get<int>("quantity");

                _items.Add(new BagItemPrize(itemKey, itemQuantity));
            }
        }
        else
        {
            JsonObject itemsJson = (rewardJson["items"] as JsonObject);

            // Only the values are walked, so the object's own keys are ignored.
            foreach (JsonObject itemJson in itemsJson.Values)
            {
                string itemKey = itemJson.Get<string>("itemId");
                int itemQuantity = itemJson.Get<int>("quantity");

                _items.Add(new BagItemPrize(itemKey, itemQuantity));
            }
        }
    }
}
