/*
 * Builds a dictionary of ItemConfig objects keyed by item id from a config payload. It offers
 * lookups over that dictionary by id, by a list of ids or by item type.
 */
using System.Collections.Generic;
using System.Linq;
using SimpleJson;

/// <summary>
/// Contiene los datos de los items.
/// </summary>
public class ItemConfigCollection : MetagameConfig
{
	/// <summary>
	/// Referencias a objetos ItemInfo.
	/// </summary>
    private IDictionary<string, ItemConfig> itemCollection;

    public override void UpdateConfig(SimpleJson.JsonObject data)
    {
        // Each update replaces the whole dictionary, so items missing from the new payload
        // disappear.
        itemCollection = new Dictionary<string, ItemConfig>();
        this.hash = data["hash"].ToString();

        SimpleJson.JsonObject content = data["content"] as SimpleJson.JsonObject;
        foreach (string key in content.Keys)
		{
			SimpleJson.JsonObject jsonObj = content[key] as SimpleJson.JsonObject;
			// Copies the key into the object as "id" because the ItemConfig constructor reads its
			// id from there.
			jsonObj["id"] = key;
			itemCollection.Add(key, new ItemConfig(jsonObj));
		}
    }

    public IList<ItemConfig> GetAllItemsList()
    {
        return itemCollection.Values.ToList();
    }

    public IDictionary<ItemType, IList<ItemConfig>> GetItemsByType()
    {
        IDictionary<ItemType, IList<ItemConfig>> result = new Dictionary<ItemType, IList<ItemConfig>>();
        // Covers the item type values 0 through 7. Each value gets an entry, with an empty list
        // when no item has that type.
        int maxItemTypes = 8;
        for (int i = 0; i < maxItemTypes; i++)
        {
            ItemType	type = (ItemType)i;
            result[type] = GetAllItemsOfType(type).Values.ToList();
        }

        return result;
    }

    public IDictionary<string, ItemConfig> GetAllItemsOfType(ItemType type)
    {
		return itemCollection.Where(kvp => kvp.Value.MetagameInfo.Type == type).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    public IDictionary<string, ItemConfig> GetItemsConfig(IList<string> items)
    {
        IDictionary<string, ItemConfig> itemsConfig = new Dictionary<string, ItemConfig>();
        foreach (string itemID in items)
        {
            // An unknown id throws from GetItemConfig's indexer. A repeated id overwrites its
            // single entry.
            itemsConfig[itemID] = GetItemConfig(itemID);
        }
        return itemsConfig;
    }

    public ItemConfig GetItemConfig(string key)
    {
        return itemCollection[key];
    }
}
