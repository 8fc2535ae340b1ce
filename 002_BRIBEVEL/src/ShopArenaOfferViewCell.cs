/*
 * Holds the data for one reward cell in an arena offer and displays it: a title, a pack image and
 * an optional currency icon. The icon is switched on only when the data carries a sprite for it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public struct PromotionCellInfo
{
    public string cellName;
    public Sprite cellImage;
    /// <summary>
    /// Null for rewards that have no currency icon, such as the bag cell.
    /// </summary>
    public Sprite cellCurrencyImage;

    public PromotionCellInfo(string cellName, Sprite cellImage, Sprite cellCurrencyImage) {
        this.cellName = cellName;
        this.cellImage = cellImage;
        this.cellCurrencyImage = cellCurrencyImage;
    }
}

public class ShopArenaOfferViewCell : MonoBehaviour
{
    [SerializeField]
    private Text _packTitle;

    [SerializeField]
    private Image _packImage;

    [SerializeField]
    private Image _currencyImage;

    private Action _callBack;

    public void SetupCell(PromotionCellInfo cellInfo) {
        _packTitle.text = cellInfo.cellName;
        _packImage.sprite = cellInfo.cellImage;
        // With no currency sprite, the icon keeps whatever active state the prefab gave it.
        if (null != cellInfo.cellCurrencyImage) {
            _currencyImage.gameObject.SetActive(true);
            _currencyImage.sprite = cellInfo.cellCurrencyImage;

            // Little adjust
            RectTransform currencyRectTransform = _packTitle.rectTransform;
            // Despite the variable name, this moves the title 15 units left in world space to make
            // room for the icon. The shift is applied on every SetupCall, so calling it again
            // moves the title further.
            currencyRectTransform.position = currencyRectTransform.position + new Vector3(-15,0,0);
        }
    }    
}
