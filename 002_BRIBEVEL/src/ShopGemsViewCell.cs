/*
 * One gem pack tile. SetupCell copies a ShopGemsInfo into the labels, image and flag objects and
 * keeps that info. Clicked hands the stored info back through the callback set by SetupCallback,
 * and SetDisabled shows the disabled background and blocks the button.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIBEVEL.Modules;

public class ShopGemsViewCell : MonoBehaviour
{
    public delegate void CellAction(ShopGemsInfo cellId);

    [SerializeField]
    private Text _labelGemPackName;

    [SerializeField]
    private Text _labelGemPackQnt;

    [SerializeField]
    private Text _labelGemPackPrice;

    [SerializeField]
    private Image _image;

    [SerializeField]
    private GameObject _specialOffer;

    [SerializeField]
    private GameObject _enoughGems;
    

    [SerializeField]
    private Button _cellButton;
    [SerializeField]
    private GameObject _disabledBg;
    
    private CellAction _openCallback;
    private ShopGemsInfo _cellInfo;

    public void SetupCallback(CellAction openCallBack)
    {
        _openCallback = openCallBack;
    }

    public void Clicked()
    {
        _openCallback.Invoke(_cellInfo);
    }

    public void SetupCell(ShopGemsInfo cellInfo)
    {
        _cellInfo = cellInfo;
        _image.sprite = cellInfo.cellImage;
        _labelGemPackName.text = cellInfo.cellTitle;
        // Formats the reward with group separators and no decimals; under a comma-grouping
        // culture, 12500 becomes 12,500.
        _labelGemPackQnt.text = string.Format("{0:n0}", cellInfo.cellReward);
        _labelGemPackPrice.text = cellInfo.cellPrice;

        // Scale is set only for small cells; a big cell keeps whatever scale its transform already
        // has.
        if (!cellInfo.cellIsBig)
        {
            GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1f);
        }

        // Each flag object is shown or hidden on every setup, so a reused cell reflects the
        // current info.
        _specialOffer.SetActive(cellInfo.cellIsPromotional);
        _enoughGems.SetActive(cellInfo.cellIsEnough);

    }
    
    public void SetDisabled(bool disabled)
    {
        _disabledBg.SetActive(disabled);
        _cellButton.interactable = !disabled;
    }
}
