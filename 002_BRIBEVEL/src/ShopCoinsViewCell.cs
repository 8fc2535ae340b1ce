/*
 * ShopCoinsInfo carries a coin pack's name, gold reward, image and gem price. ShopCoinsViewCell
 * shows these and, when Clicked runs, returns the stored copy to the callback from SetupCallback,
 * which must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public struct ShopCoinsInfo
{
    public string cellId, cellTitle;
    public int cellReward;
    public Sprite cellImage;
    public int cellPrice;
        
    public ShopCoinsInfo(string cellId, string cellTitle, int cellReward, Sprite cellImage, int cellPrice)
    {
        this.cellId = cellId;
        this.cellTitle = cellTitle;
        this.cellReward = cellReward;
        this.cellImage = cellImage;
        this.cellPrice = cellPrice;
    }
}

public class ShopCoinsViewCell : MonoBehaviour
{
    [SerializeField] Text _labelCoinPackName, _labelCoinPackValue, _labelCoinPackGems;
    [SerializeField] Image _image;
    CellAction _openCallback;
    ShopCoinsInfo _cellInfo;
    
    public delegate void CellAction(ShopCoinsInfo cellId);

    public void SetupCallback(CellAction openCallBack)
    {
        _openCallback = openCallBack;
    }
   
    public void Clicked() 
    {
        _openCallback.Invoke(_cellInfo);
    }
    
    public void SetupCell(ShopCoinsInfo cellInfo)
    {
        _cellInfo = cellInfo;
        _image.sprite = cellInfo.cellImage;
        _labelCoinPackName.text = cellInfo.cellTitle;
        _labelCoinPackValue.text = string.Format("{0:n0}", cellInfo.cellReward);
        // Reward and price both use the n0 format, so 1500 reads "1,500" under an English culture.
        _labelCoinPackGems.text = string.Format("{0:n0}", cellInfo.cellPrice);
    }
}
