/*
 * ShopBagsInfo carries one bag offer's display and loot data. ShopBagsViewCell shows that data,
 * and when Clicked runs it hands the stored copy back through the callback set by SetupCallback.
 * Both SetupCell and SetupCallback must run before a click, because Clicked invokes the callback
 * without a null check.
 */
using UnityEngine;
using UnityEngine.UI;

public struct ShopBagsInfo
{
    public string cellId, cellTitle, cellDescription, tourName;
    public Sprite cellImage;
    /// <summary>
    /// As filled by ShopBagsViewController, rareNumber and epicNumber are truncated item counts out
    /// of totalLoot, not probabilities.
    /// </summary>
    public int cellPrice, totalLoot, rareNumber, epicNumber;
        
    public ShopBagsInfo(string cellId, string cellTitle, string cellDescription, Sprite cellImage, 
        int cellPrice, string tourName, int totalLoot, int rareNumber, int epicNumber)
    {
        this.cellId = cellId;
        this.cellTitle = cellTitle;
        this.cellDescription = cellDescription;
        this.cellImage = cellImage;
        this.cellPrice = cellPrice;
        this.totalLoot = totalLoot;
        this.rareNumber = rareNumber;
        this.epicNumber = epicNumber;
        this.tourName = tourName;
    }
}

public class ShopBagsViewCell : MonoBehaviour
{
    [SerializeField] Text _labelBagName, _labelBagDescription, _labelBagValue;
    [SerializeField] Image _image;
    CellAction _openCallback;
    ShopBagsInfo _cellInfo;

    public delegate void CellAction(ShopBagsInfo cellId);

    public void SetupCallback(CellAction openCallBack)
    {
        _openCallback = openCallBack;
    }
   
    public void Clicked() 
    {
        _openCallback.Invoke(_cellInfo);
    }
    
    public void SetupCell(ShopBagsInfo cellInfo)
    {
        _cellInfo = cellInfo;
        _image.sprite = cellInfo.cellImage;
        _labelBagName.text = cellInfo.cellTitle;
        _labelBagDescription.text = cellInfo.cellDescription;
        // The n0 format adds the culture's group separators and no decimals, so 12500 shows as
        // "12,500" under an English culture.
        _labelBagValue.text = string.Format("{0:n0}", cellInfo.cellPrice);
    }
}
