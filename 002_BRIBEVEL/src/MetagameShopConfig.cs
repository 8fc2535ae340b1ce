using SimpleJson;
using System.Collections.Generic;
using BRIBEVEL;
using CustomExtensions;
using UnityEngine;

/// <summary>
/// Class to store an instance of information of the shop got from the backends.
/// </summary>
public class MetagameShopConfig : MetagameConfig
{
    private List<string> _productSKUs;

    /// <summary>
    /// Update shop configuration
    /// </summary>
    /// <param name="data">Data.</param>
    public override void UpdateConfig(SimpleJson.JsonObject data)
    {
        // Reset on every update; with no "content" the SKU list is empty rather than null.
        _productSKUs = new List<string>();
        if (data.ContainsKey("hash"))
        {
            hash = data["hash"].ToString();
        }

        if (data.ContainsKey("content"))
        {
            JsonObject content = data["content"] as JsonObject;
            JsonArray skus = content["skus"] as JsonArray;
            foreach (object sku in skus)
            {
                // A non-string entry becomes a null SKU instead of throwing.
                _productSKUs.Add(sku as string);
            }
        }
    }

    public IList<string> GetSKUs()
    {
        return _productSKUs;
    }
}
