/*
 * Extends the generic shop pack with an arena offer's tour id, offer value and expiry time. It can
 * be built from server pack JSON plus an expiry date string, or from a match-end offer message.
 */
using System;
using CustomExtensions;
using SimpleJson;

public class ShopArenaOfferPackData : ShopPurchaseGenericPackData
{
    public string TourId;
    public int OfferValue;
    public long TimeWhenOfferExpires;

    public ShopArenaOfferPackData(){}

    /// <summary>
    /// The base constructor parses the common pack fields from packInfo before the arena fields are
    /// filled in here.
    /// </summary>
    public ShopArenaOfferPackData(JsonObject packInfo, string dateExpire) : base(packInfo)
    {
        // The arena fields come from the pack's metadata object, which is used here without a null
        // check.
        var metadata = packInfo.Get<JsonObject>("metadata");

        TourId = metadata.Get<string>("tour");
        OfferValue = metadata.Get<int>("offerValue");
        // Double quotes are removed from the date text before MetagameUtil.SecondsSinceStringDate
        // converts it.
        TimeWhenOfferExpires = MetagameUtil.SecondsSinceStringDate(dateExpire.Replace("\"", string.Empty));
    }

    /// <summary>
    /// Copies the message's fields one by one instead of parsing JSON.
    /// </summary>
    public ShopArenaOfferPackData(MatchEndArenaOfferMessage message)
    {
        Id = message.Id;
        NameKey = message.Name;
        SKU = message.SKU;
        ChestRewardType = message.ChestRewardType;
        PurchaseType = message.PurchaseType;
        GoldReward = message.GoldReward;
        GemsReward = message.GemsReward;
        GemsPrice = message.GemsPrice;
        CoinsPrice = message.GemsPrice;
        TourId = message.TourID;
        OfferValue = message.OfferValue;TimeWhenOfferExpires = MetagameUtil.SecondsSinceStringDate(message.DateString.Replace("\"", string.Empty));
    }
}
