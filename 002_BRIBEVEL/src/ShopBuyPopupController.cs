/*
 * Drives the pack purchase popup. cwb's SetupCallbacks gets lambdas that read CloseFunction and
 * BuyFunction only when pressed, so both may be set after construction, and Setup receives the
 * pack data.
 */
using System;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class ShopBuyPopupController : ViewControllerImplementation<ShopBuyPopupView>
{
    public Action CloseFunction;
    public Action BuyFunction;
    
    public ShopBuyPopupController(ShopBuyPopupView viewPrefab, Sprite packImage, string packTitle, int packReward, bool hasIcon, string packPrice) : base(viewPrefab)
    {
        cwb.SetupCallbacks(() =>
        {
            CloseFunction();
        }, () =>
        {
            BuyFunction();
        });

        cwb.Setup(packImage, packTitle, packReward, packPrice, hasIcon);
    }
    
    public override void Present()
    {
    }

    public override void Dismiss()
    {
    }
}
