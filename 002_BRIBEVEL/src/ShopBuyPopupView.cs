/*
 * Backs the pack purchase popup: Setup fills image, title, reward and price, and SetupCallbacks
 * stores the actions that the two button handlers run. Neither handler checks for null, so
 * SetupCallbacks must come before any press.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShopBuyPopupView : RegularView
{
    [SerializeField] Image _packImage;
    [SerializeField] Text _packTitle;
    [SerializeField] Text _packReward;
    [SerializeField] Text _packPrice;
    [SerializeField] Image _currencyImage;

    Action _closeFunction;
    Action _buyFunction;

    public void Setup(Sprite packImage, string packTitle, int packReward, string packPrice, bool hasIcon)
    {
        _packImage.sprite = packImage;
        _packTitle.text = packTitle;
        _packReward.text = string.Format("{0:n0}", packReward);
        _packPrice.text = packPrice;
        _currencyImage.enabled = hasIcon;

        if (!hasIcon)
        {
            Transform packPriceTransform = _packPrice.transform;
            // Scaling by (0,1) zeroes x and keeps y. The Vector3-to-Vector2 round trip also sets z
            // to 0, so (40, -12, 0) becomes (0, -12, 0).
            packPriceTransform.localPosition = Vector2.Scale(packPriceTransform.localPosition, new Vector2(0,1));
        }
    }

    public void SetupCallbacks(Action closeFunction, Action buyFunction)
    {
        _closeFunction = closeFunction;
        _buyFunction = buyFunction;
    }

    public void BuyBtnClicked()
    {
        _buyFunction();
    }
    
    public void CloseBtnCLicked()
    {
        _closeFunction();
    }
}
