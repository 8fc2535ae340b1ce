using System;

/// <summary>
/// Chooses whether a purchase is paid in coins, topped up with gems, or needs real money.
/// </summary>
public class MetagamePurchaseBroker
{
    private IMetagamePlayerCacheReadonly _playerCache;
    private IMetagamePlayerShopCacheReadonly _playerShopCache;

    private Action _completeWithGems;

    public MetagamePurchaseBroker(IMetagamePlayerCacheReadonly playerCache, IMetagamePlayerShopCacheReadonly playerShopCache)
    {
        this._playerCache = playerCache;
        this._playerShopCache = playerShopCache;
    }

    public bool HasCoins(int price)
    {
        return this._playerCache.Coins >= price;
    }

    public bool HasGems(int price)
    {
        return this._playerCache.Gems >= price;
    }

    /// <summary>
    /// Validadees the item upgrade.
    /// This method should receive the gold price of the upgrade
    /// It will validad if the gold player have can complete the upgrade with Gold or Gems
    /// If none it will proceed with an IAP to fullfil the remaining cost
    /// completeWithGems and completeWithIap parameters are a reference of how many gems left to complete.
    /// </summary>
    /// <param name="goldCost">Gold cost.</param>
    /// <param name="success">Success.</param>
    /// <param name="completeWithGems">Complete with gems.</param>
    /// <param name="completeWithIap">Complete with iap.</param>
    public void ValidadeItemUpgrade(int goldCost, Action success, Action<int> completeWithGems, Action<int> completeWithIap)
    {
        // Callers must pass all three callbacks; none is null-checked.
        if (HasCoins(goldCost))
        {
            success();
        }
        else
        {
            // Only the missing coins are converted: cost 500 with 300 coins converts 200 coins to
            // gems.
            var leftCoinsCost = goldCost - this._playerCache.Coins;
            var fullGemsCost = MetagameUtil.CoinsToGems(_playerShopCache, leftCoinsCost);

            // If the gems cover the shortfall, the full gem cost of that shortfall is reported;
            // otherwise the same figure goes to the IAP path, not just the gems still lacking.
            if (HasGems(fullGemsCost))
            {
                completeWithGems(fullGemsCost);
            } else {
                completeWithIap(fullGemsCost);
            }
        } 
    }

    /// <summary>
    /// Shops the purchase with coins. It receive the price of the coins package
    /// It will first make an attempt to apply that item with coins and if unable
    /// to do so will try to complete that action with gems.
    /// Reference goes the cost of completing the action using gems.
    /// </summary>
    /// <param name="coinsCost">Coins cost.</param>
    /// <param name="success">Success.</param>
    /// <param name="completeWithGems">Complete with gems.</param>
    /// <param name="completeWithIap">Complete with iap.</param>
    public void ShopPurchaseWithCoins(int coinsCost, Action success, Action<int> completeWithGems, Action<int> completeWithIap)
    {
        if (HasCoins(coinsCost))
        {
            success();
        }
        else
        {
            // Same shortfall rule as item upgrades: only coins beyond the current balance are
            // converted to gems.
            var leftCoinsCost = coinsCost - this._playerCache.Coins;
            var fullGemsCost = MetagameUtil.CoinsToGems(_playerShopCache, leftCoinsCost);

            if (HasGems(fullGemsCost))
            {
                completeWithGems(fullGemsCost);
            }
            else
            {
                completeWithIap(fullGemsCost);
            }       
        }
    }

    /// <summary>
    /// Shops the purchase with gems.
    /// </summary>
    /// <param name="packPrice">Pack price.</param>
    /// <param name="success">Success.</param>
    /// <param name="completeWithIap">Complete with iap.</param>
    public void ShopPurchaseWithGems(int packPrice, Action success, Action<int> completeWithIap)
    {
        if (HasGems(packPrice))
        {
            success();
        }
        else
        {
            // Reports only the missing gems: price 100 with 40 gems passes 60.
            completeWithIap(packPrice - this._playerCache.Gems);
        }
    }
}
