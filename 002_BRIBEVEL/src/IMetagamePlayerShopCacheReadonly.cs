/*
 * Observable read-only shop cache: store items, catalogues keyed by string for each pack kind,
 * coins per gem, expiration date and arena offer state.
 */
using System;
using System.Collections.Generic;

public interface IMetagamePlayerShopCacheReadonly : IMetagameCacheDelegate<IMetagamePlayerShopCacheReadonly>
{
    List<PlayerStoreItem> ShopItems { get; }
    Dictionary<string, ShopPurchasePackData> ShopCoins { get; }
    Dictionary<string, ShopPurchasePackData> ShopBags { get; }
    Dictionary<string, ShopPurchasePackData> ShopGems { get; }
    Dictionary<string, ShopPurchasePackData> GemsPromotions { get; }
    Dictionary<string, ShopPurchasePackData> ShopConsumable { get; }
    Dictionary<string, ShopArenaOfferPackData> ArenaPromotions { get; }

    /// <summary>
    /// GetSKU maps an id to a SKU, and GetIAPPrice takes that SKU rather than the id.
    /// </summary>
    string GetSKU(string id);
    float CoinsPerGem { get; }
    DateTime ExpirationDate { get; }
    string GetIAPPrice(string SKU);
    bool ShouldShowOfferLabel();
    void ArenaOfferSeen();
    bool HasArenaOffer();
    ShopArenaOfferPackData GetArenaOffer();
}
