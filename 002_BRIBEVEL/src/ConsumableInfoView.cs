/*
 * Detail panel for one consumable, showing its card, its name, its shop offers and a list of
 * attribute rows. Setup fills the card and the shop view and stores the close and equip delegates
 * that the buttons invoke. UpdateInformation refreshes only the card. SetupAttributes creates the
 * rows that SetupAbsolutePercentageContributions later fills by index, so it must come first.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ConsumableInfoView : CanvasView
{
    [SerializeField] ConsumableCardView _consumableView = null;
    [SerializeField] Text _consumableName = null;
    [SerializeField] Button _selectButton = null;
    [SerializeField] UpgradableAttributeView _upgradableAttributeView = null;
    [SerializeField] Transform _consumableAttributesRoot = null;
    [SerializeField] ShopConsumablesView _shopConsumablesView = null;

    Action _onCloseCallback;
    Action _onEquipCallback;

    IList<UpgradableAttributeView> _attributeViews;

    void Awake()
    {
        _attributeViews = new List<UpgradableAttributeView>();
    }

    public void Setup(string name, int ownedCopies, List<ShopConsumableInfo> consumableInfos, Sprite itemSprite, Action onCloseCallback, Action onEquipCallback, PlayerItemInfo info, bool isConsumable)
    {
        _consumableName.text = name;
        _consumableView.Setup(ownedCopies, itemSprite, info, isConsumable);
        // The card's object must carry an Animator; disabling it stops that card's animations in
        // this panel.
        _consumableView.GetComponent<Animator>().enabled = false;
        _shopConsumablesView.Setup(consumableInfos);
        _shopConsumablesView.SetParent();
        _onCloseCallback = onCloseCallback;
        _onEquipCallback = onEquipCallback;
    }

    public void UpdateInformation(int ownedCopies, Sprite itemSprite, PlayerItemInfo info, bool isConsumable)
    {
        _consumableView.Setup(ownedCopies, itemSprite, info, isConsumable);
    }

    public void SetupAttributes(IList<ItemAttributeData> attributeDatas)
    {
        foreach (ItemAttributeData data in attributeDatas)
        {
            // One row per attribute, appended on each call, with its upgrade info hidden.
            UpgradableAttributeView newAttributeView = Instantiate(_upgradableAttributeView, _consumableAttributesRoot);
            _attributeViews.Add(newAttributeView);

            newAttributeView.Setup(data.Name, data.GetDisplayValue(), data.GetStartValueNormalized());
            newAttributeView.HideUpgradeInfo();
        }
    }

    public void SetupAbsolutePercentageContributions(IList<ItemAttributeData> dataList)
    {
        // Iterates the rows, so dataList must hold at least that many entries, in the
        // SetupAttributes order.
        for (int i = 0; i < _attributeViews.Count; i++)
        {
            UpgradableAttributeView upgradableAttributeView = _attributeViews[i];
            ItemAttributeData itemAttributeData = dataList[i];

            // Values within 0.01 of zero are skipped. Otherwise the fraction passed is StartValue
            // / MaxValue: a StartValue of 30 with a MaxValue of 120 passes 0.25.
            if (Mathf.Abs(itemAttributeData.StartValue) > 0.01f)
            {
                upgradableAttributeView.SetupAbsolutePercentageContribution(itemAttributeData.GetDisplayValue(), itemAttributeData.StartValue / itemAttributeData.MaxValue, true);
            }
        }
    }

    public List<GameObject> GetCellList()
    {
        return _shopConsumablesView.GetCellList();
    }

    public void SetupStore(bool inStore)
    {
        // In the store the select button is hidden; elsewhere it is shown.
        _selectButton.gameObject.SetActive(!inStore);
    }

    public void OnCloseButton()
    {
        _onCloseCallback();
    }

    public void OnEquipButton()
    {
        _onEquipCallback();
    }
}
