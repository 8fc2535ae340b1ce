/*
 * Shows an arena offer pack: description, name, price and multiplier texts, a set of reward cells
 * built from PromotionCellInfo, and a spinning loading indicator for a pending purchase. Setup
 * creates the cells without a parent. SetParent must be called afterwards to move them into the
 * grid. Cell clicks go to the single action from SetupCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UI;
using DG.Tweening;

public class ShopArenaOfferView : RegularView
{   
    [SerializeField]
    private Text _OfferDescription;

    [SerializeField]
    private Text _PackName;

    [SerializeField]
    private GameObject _CellsHolder;    

    [SerializeField]
    private Text _PackPrice; 

    [SerializeField]
    private Text _TimesValue;

    [SerializeField]
    private GameObject _cellPrefab;
 
    private List<GameObject> _instancesList;

    private Action _callback;

    [SerializeField]
    private RectTransform _rectLoadingPurchase;

    [SerializeField]
    private Image _imageBallSpin;

    [SerializeField]
    private Sprite _coinSprite;

    [SerializeField]
    private Sprite _gemSprite;

    /// <summary>
    /// Exposed so the controller can pass these as currency icons when it builds cell data before
    /// Setup.
    /// </summary>
    public Sprite CoinSprite { get { return _coinSprite; } }

    public Sprite GemSprite { get { return _gemSprite; } }

    public void Setup(string offerDescription, string packName, string packPrice, string timesValue, List<PromotionCellInfo> cellsInfo)
    {
        _OfferDescription.text = offerDescription;
        _PackName.text = packName;
        _PackPrice.text = packPrice;
        _TimesValue.text = timesValue;        

        // Replaced on each Setup; earlier cell objects are not destroyed here.
        _instancesList = new List<GameObject>();    

        foreach (PromotionCellInfo cellInfo in cellsInfo) 
        {            
            // Instantiated without a parent, so cells stay outside the grid until SetParent runs.
            GameObject promoCell = GameObject.Instantiate(_cellPrefab);            
            ShopArenaOfferViewCell offerView = promoCell.GetComponent<ShopArenaOfferViewCell>();
            offerView.SetupCell(cellInfo);
            _instancesList.Add(promoCell);            
        }
    }

    public List<GameObject> GetCellList()
    {
        return _instancesList;
    }

    public void SetParent()
    {
        // Requires a GridLayoutGroup on the holder; that component's transform is the holder's
        // own.
        LayoutGroup layoutGroup = _CellsHolder.GetComponent<GridLayoutGroup>();

        foreach (GameObject cellInstance in _instancesList) 
        {
            // Passing false keeps the cell's local values instead of its world position, so the
            // grid lays it out.
            cellInstance.transform.SetParent(layoutGroup.transform, false);
        }
    }

    public void SetupCallback(Action callBack)
    {
        _callback = callBack;
    }

    public void CellClicked() 
    {
        _callback();
    }
    
    public void ShowLoadingPurchase()
    {
        _rectLoadingPurchase.gameObject.SetActive(true);
        // Rotates -360 degrees about z every 1.5 seconds, at constant speed, looping until
        // HideLoadingPurchase kills the tween.
        _imageBallSpin.rectTransform.DORotate(new Vector3(0.0f, 0.0f, -360.0f), 1.5f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);     
    }

    public void HideLoadingPurchase()
    {
        _rectLoadingPurchase.gameObject.SetActive(false);
        // Stops the endless rotation; deactivating the object alone would not kill the tween.
        _imageBallSpin.rectTransform.DOKill();
    }
}
