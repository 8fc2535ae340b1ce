/*
 * Presents one item card. Setup fills the card visual, the name and the rarity label, and stores
 * the close, equip and upgrade callbacks. The buy, upgrade and equip controls are switched by
 * separate calls. SetupAttributes creates attribute rows lazily and keeps them in a map keyed by
 * list position, so SetupAttributeDeltas and SetupAbsolutePercentageContributions reach the same
 * rows by the same index. Button handlers call the stored callbacks.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

#pragma warning disable 649

public class ItemCardInfoView : CanvasView
{
    [SerializeField]
    private UpgradableAttributeView _cellPrefab;
    [SerializeField]
    private CardItemVisualView _cardView;
    [SerializeField]
    private Transform _upgradableStatsRoot;
    [SerializeField]
    private Text _textCardName;
    [SerializeField]
    private Text _textCardRarity;
    [SerializeField]
    private GameObject _equipButton;
    [SerializeField]
    private GameObject _buyButton;
    [SerializeField]
    private Text _buyCostLabel;
    
    private Action _closeCallback;
    private Action _equipCallback;
    private Action _buyCallback;
    private Action _upgradeCallback;

    /// <summary>
    /// Keyed by position in the attribute list. Rows are reused across SetupAttributes calls and
    /// never removed.
    /// </summary>
    private IDictionary<int, UpgradableAttributeView> _attributeViewsMap;

    private void Awake()
    {
        // Until Awake runs the map is null, so every attribute method depends on it.
        _attributeViewsMap = new Dictionary<int, UpgradableAttributeView>();
    }

    public void Setup(Action closeCallback, Action equipCallback, Action upgradeCallback, int ownedCopies, int levelCopies, int displayLevel, 
                        string cardName, Sprite itemSprite, ItemRarity rarity)
    {
        // The card's own upgrade button goes through OnUpgradeButton to the upgrade callback
        // stored below.
        _cardView.SetCallback(OnUpgradeButton);
        _cardView.Setup(ownedCopies, levelCopies, displayLevel, itemSprite, rarity.GetUIBorderColor());
        _textCardName.text = cardName;
        _textCardRarity.text = rarity.GetString();
        _textCardRarity.color = rarity.GetUIColor();
        _closeCallback = closeCallback;
        _equipCallback = equipCallback;
        _upgradeCallback = upgradeCallback;
    }

    public void ShowBuyInfo(int gemsCost, bool hasCard, Action onBuyCallback)
    {
        _buyButton.SetActive(true);
        _buyCostLabel.text = gemsCost.ToString();
        _cardView.SetupNewLabel(hasCard);
        // The buy callback is set only here, so OnBuyButton needs ShowBuyInfo to have run first.
        _buyCallback = onBuyCallback;
    }
    
    public void HideBuyInfo()
    {
        _buyButton.SetActive(false);
    }

    public void ShowUpgradeInfo(bool canUpgrade, int upgradeCost)
    {
        _cardView.ShowUpgradeInfo(canUpgrade, upgradeCost);
    }

    public void ShowEquipButton(bool showEquipButton)
    {
        _equipButton.SetActive(showEquipButton);
    }

    public void DisableUpgrade()
    {
        _cardView.DisableUpgrade();
    }

    public Vector3 GetUpgradeButtonPosition()
    {
        return _cardView.GetUpgradeButtonPosition();
    }

    public void SetupAttributeDeltas(IList<UpgradeDeltaAttributeData> dataList)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            // Needs a row for every index, so dataList must not be longer than the longest earlier
            // SetupAttributes list, or the indexer throws KeyNotFoundException.
            var cell = _attributeViewsMap[i];
            var data = dataList[i];
            
            // Attributes whose upgrade value is zero or negative keep the row's current state,
            // which SetupAttributes leaves with the upgrade info hidden.
            if (data.UpgradeValue > 0)
            {
                cell.ShowUpgradeInfo(data.GetDisplayValue(), data.GetUpgradeValueNormalized());
            }
        }
    }

    public void SetupAbsolutePercentageContributions(IList<ItemAttributeData> dataList)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            var cell = _attributeViewsMap[i];
            var data = dataList[i];
            
            // The 0.01 threshold skips near-zero start values: 0.005 gets no percentage label,
            // while 0.02 gets one.
            if (data.StartValue > 0.01f)
            {
                cell.SetupAbsolutePercentageContribution(data.GetDisplayValue(), false);
            }
        }
    }
    
    public void SetupAttributes(IList<ItemAttributeData> dataList)
    {
        for (int i = 0; i < dataList.Count; i++)
        {
            var data = dataList[i];
            // If a later list is shorter than an earlier one, the extra rows stay in the hierarchy
            // with their old contents.
            if (!_attributeViewsMap.TryGetValue(i, out UpgradableAttributeView cell))
            {
                cell = Instantiate(_cellPrefab, _upgradableStatsRoot);
                _attributeViewsMap.Add(i, cell);
            }

            cell.Setup(data.Name, data.GetDisplayValue(), data.GetStartValueNormalized());
            // Clears any earlier upgrade preview, so deltas must be applied again after every
            // SetupAttributes call.
            cell.HideUpgradeInfo();
        }
    }

    public void OnUpgradeButton()
    {
        _upgradeCallback();
    }

    public void OnEquipButton()
    {
        _equipCallback();
    }

    public void OnBuyButton()
    {
        _buyCallback();
    }

    public void OnCloseButton()
    {
        _closeCallback();
    }

}
