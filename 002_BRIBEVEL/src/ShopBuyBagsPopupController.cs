/*
 * Drives the bag purchase popup: the constructor fills cwb with the bag's data and gives it
 * lambdas that call CloseFunction and BuyFunction. The lambdas read those fields only when
 * pressed, so callers may assign them after construction but before any press.
 */
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ShopBuyBagsPopupController : ViewControllerImplementation<BagContentView>
{
    public Action CloseFunction;
    public Action BuyFunction;

    public ShopBuyBagsPopupController(BagContentView viewPrefab, string bagName, string tourName, int totalLoot, int rareNumber, int epicNumber, Sprite bagSprite, int gemsPrice) : base(viewPrefab)
    {
        cwb.SetupShopCallbacks(() =>
        {
            CloseFunction();
        }, () =>
        {
            BuyFunction();
        });

        cwb.SetupForShop(bagName, tourName, totalLoot, rareNumber, epicNumber, bagSprite, gemsPrice);
    }
    
    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }
}
