/*
 * ShopCardsInfo holds one card offer, with its price adjusted for ownership when it is built.
 * ShopCardsViewCell draws the card, tints its frame by rarity and forwards clicks to the
 * registered callback. PurchaseLimitReached switches the cell to a sold-out state, and the visible
 * limit label then makes Clicked ignore presses.
 */
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public struct ShopCardsInfo
{
    public string cellId, packId, cellTitle;
    public int cellPrice;
    public Sprite cellImage;
    public ItemRarity cellRarity;
    public bool owned;
    public bool purchaseLimitReached;
        
    public ShopCardsInfo(string cellId, string packId, string cellTitle,  
        int cellPrice, bool owned, bool purchaseLimitReached, ItemRarity cellRarity, Sprite cellImage)
    {
        this.cellId = cellId;
        this.packId = packId;
        this.cellTitle = cellTitle;
        this.cellImage = cellImage;
        // Unowned cards cost five times the base: a cost of 100 becomes 500, and CreateCard's
        // placeholder price of -1 becomes -5 because it is flagged as not owned.
        this.cellPrice = owned ? cellPrice : cellPrice * 5;
        this.owned = owned;
        this.purchaseLimitReached = purchaseLimitReached;
        this.cellRarity = cellRarity;
    }
}

public class ShopCardsViewCell : MonoBehaviour
{
    [SerializeField] Text _labelCardName;
    [SerializeField] GameObject _labelCardPrice;
    [SerializeField] GameObject _labelPurchaseLimit;
    [SerializeField] Image _cardPriceBg;
    [SerializeField] Image _cardImage, _imageCardFrame;
    [SerializeField] GameObject _newItemIndication;
    CellAction _openCallback;
    ShopCardsInfo _cellInfo;
    
    public delegate void CellAction(ShopCardsInfo cellId);

    public void SetupCallback(CellAction openCallBack)
    {
        _openCallback = openCallBack;
    }
   
    public void Clicked() 
    {
        // The check reads the limit label's active flag rather than the callback. Clicks therefore
        // stay blocked even after SetupCallback replaces the null set in PurchaseLimitReached.
        if(!_labelPurchaseLimit.activeSelf)
            _openCallback.Invoke(_cellInfo);
    }
    
    public void SetupCell(ShopCardsInfo cellInfo)
    {
        _cellInfo = cellInfo;
        _labelCardName.text = cellInfo.cellTitle;
        _labelCardPrice.GetComponent<Text>().text = string.Format("{0:n0}", cellInfo.cellPrice);
        _cardImage.sprite = cellInfo.cellImage;
        _imageCardFrame.color = cellInfo.cellRarity.GetUIBorderColor();
        // The new-item marker shows only for cards the player does not yet own.
        _newItemIndication.SetActive(!cellInfo.owned);
    }

    public void PurchaseLimitReached()
    {
        _cardPriceBg.color = Color.red;
        _labelCardPrice.SetActive(false);
        _labelPurchaseLimit.SetActive(true);
        _openCallback = null;
    }
}
