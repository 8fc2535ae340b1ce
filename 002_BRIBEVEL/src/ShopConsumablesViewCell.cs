/*
 * ShopConsumableInfo describes a consumable offer. ShopConsumableViewCell renders it in one of two
 * layouts chosen by cellQuantity, and forwards clicks with the stored info to the callback from
 * SetupCallback.
 */
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public struct ShopConsumableInfo
{
    public string cellId, packId, cellTitle;
    public int cellQuantity, cellPrice;
    public Sprite cellImage;
        
    /// <summary>
    /// packId comes before cellId in this parameter list, the reverse of the field declaration
    /// order.
    /// </summary>
    public ShopConsumableInfo(string packId, string cellId, string cellTitle, Sprite cellImage, int cellQuantity, int cellPrice)
    {
        this.packId = packId;
        this.cellId = cellId;
        this.cellTitle = cellTitle;
        this.cellImage = cellImage;
        this.cellQuantity = cellQuantity; 
        this.cellPrice = cellPrice; 
    }
}

public class ShopConsumableViewCell : MonoBehaviour
{
    [SerializeField] Text _labelCellName, _labelCellQuantity, _labelCellValue, _labelBuy;
    [SerializeField] Image _imageCell, _imageCellBackground, _imageGems;
    [SerializeField] Sprite _normalBackground, _quantityBackground;
    CellAction _openCallback;
    ShopConsumableInfo _cellInfo;
    
    public delegate void CellAction(ShopConsumableInfo cellInfo);

    public void SetupCallback(CellAction openCallBack)
    {
        _openCallback = openCallBack;
    }
   
    public void Clicked() 
    {
        // No null check is made here, so SetupCallback must have run before the cell is clicked.
        _openCallback.Invoke(_cellInfo);
    }
    
    public void SetupCell(ShopConsumableInfo cellInfo)
    {
        _cellInfo = cellInfo;
        _imageCell.sprite = cellInfo.cellImage;
        // A negative quantity selects the plain layout: the given title, the Buy label, no price
        // or gem icon, an empty quantity text and the normal background, followed by an early
        // return.
        if (cellInfo.cellQuantity < 0)
        {
            _labelCellName.text = cellInfo.cellTitle;
            _labelBuy.gameObject.SetActive(true);
            _labelCellValue.gameObject.SetActive(false);
            _labelCellQuantity.text = "";
            _imageCellBackground.sprite = _normalBackground;
            _imageGems.gameObject.SetActive(false);
            return;
        }
        
        _labelBuy.gameObject.SetActive(false);
        _labelCellValue.gameObject.SetActive(true);
        // With a quantity, the localized shop_strings_cell_title text replaces cellTitle. For
        // quantity 5 the cell shows "+5", with the price in n0 format beside the gem icon on the
        // quantity background.
        _labelCellName.text = LocalizationManager.Instance.GetLocalizedString("shop_strings_cell_title", cellInfo.cellQuantity);
        _labelCellValue.text = string.Format("{0:n0}", cellInfo.cellPrice);
        _labelCellQuantity.text = string.Format("+{0}",cellInfo.cellQuantity);
        _imageCellBackground.sprite = _quantityBackground;
        _imageGems.gameObject.SetActive(true);
    }
}
