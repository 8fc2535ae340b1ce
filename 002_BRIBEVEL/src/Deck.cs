/*
 * Wraps a player's equipped items, keyed by item type, together with the item configuration. It
 * can list the equipped item ids or compute a single power score from the items' aggregated
 * physics attributes.
 */
using System.Collections.Generic;
using UnityEngine;

public class Deck
{
    private ItemConfigCollection _itemsConfig;
    private IDictionary<ItemType, PlayerItemInfo> _items;

    public IDictionary<ItemType, PlayerItemInfo> Items
    {
        get { return _items; }
    }

    public Deck( IDictionary<ItemType, PlayerItemInfo> items, ItemConfigCollection itemsConfig)
    {
        _items = items;
        _itemsConfig = itemsConfig;
    }

    /// <summary>
    /// The ids come out in the dictionary's value enumeration order, one per equipped type.
    /// </summary>
    public string[] ItemIds()
    {
        string[] serverIds = new string[_items.Count];
        int i = 0;
        foreach ( PlayerItemInfo itemInfo in _items.Values)
        {
            serverIds[i] = itemInfo.ItemId;
            i++;
        }
        return serverIds;
    }

    public int GetDeckPower()
    {
        int cumulativePower = 0;
        
        // Items are first merged into one PhysicsItemInfo and then parsed into named attributes;
        // each attribute's StartValue adds to the score.
        PhysicsItemInfo aggregatedItems = new PhysicsAggregator(_itemsConfig).AggregatePhysicsItems( _items);
        IList<ItemAttributeData> itemAttributeData = new ItemAttributeParser().Parse( aggregatedItems);
        foreach (ItemAttributeData attributeData in itemAttributeData)
        {
            if(!attributeData.Name.Equals("VOLLEY"))
            {
                cumulativePower += (int)attributeData.StartValue;
            }
            else
            {
                // The cast binds before the division, so the value is truncated and then
                // integer-halved. Example: attributes 10.7, 8 and VOLLEY 7 sum to 10 + 8 + 3 = 21,
                // and 21 / 2 returns 10.
                cumulativePower += (int)attributeData.StartValue/2;
            }
        }

        return cumulativePower / 2;
    }
}
