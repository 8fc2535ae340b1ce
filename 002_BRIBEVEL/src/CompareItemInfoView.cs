/*
 * Shows an equipped item and a candidate item side by side: two card visuals, names, total power,
 * rarity labels, and one row per attribute comparing the two. SetupAttributes builds the rows. The
 * two upgrade-attribute methods later fill those rows by index, so SetupAttributes has to run
 * first and the lists passed later must line up with it. Button presses and card upgrade taps
 * reach the handlers at the end, which invoke the four delegates stored by Setup. Setup must
 * therefore run before any of them fires.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class CompareItemInfoView : CanvasView
{
    /// <summary>
    /// Template cloned once per attribute into _statsAttributeRoot by SetupAttributes.
    /// </summary>
    [SerializeField] CompareUpgradableAttributeView _cellPrefab = null;
    [SerializeField] CardItemVisualView _equippedCardVisualView = null;
    [SerializeField] CardItemVisualView _comparingCardVisualView = null;
    [SerializeField] GameObject _equipeButton = null;
    [SerializeField] GameObject _equipeInactiveButton = null;
    [SerializeField] Text _equippedItemName = null;
    [SerializeField] Text _comparingItemName = null;    
    [SerializeField] Transform _statsAttributeRoot = null;
    [SerializeField] Text _equippedTotalPower = null;
    [SerializeField] Text _comparingTotalPower = null;
    [SerializeField] Text _equippedRarity = null;
    [SerializeField] Text _comparingRarity = null;                

    Action _closeCallback;
    Action _equipComparingCallback;
    Action _upgradeComparingCallback;
    Action _upgradeEquippedCallback;

    /// <summary>
    /// Rows in the order SetupAttributes created them; row i pairs with entry i of each later
    /// attribute list. Created in Awake, so it exists before any setup call.
    /// </summary>
    IList<CompareUpgradableAttributeView> attributeViews;

    void Awake()
    {
        attributeViews = new List<CompareUpgradableAttributeView>();
    }

    /// <summary>
    /// Routes the equipped card's upgrade tap to OnUpgradeEquippedCallback and shows whether an
    /// upgrade is possible and its gold cost.
    /// </summary>
    public void SetupUpgradableEquippedCardView(bool canUpgrade, int goldCost)
    {
        _equippedCardVisualView.SetCallback(OnUpgradeEquippedCallback);
        _equippedCardVisualView.ShowUpgradeInfo(canUpgrade, goldCost);
    }

    public void DisableEquippedCardUpgrade()
    {
        _equippedCardVisualView.DisableUpgrade();
    }

    public void SetupEquippedUpgradeAttributes(IList<UpgradeDeltaAttributeData> attributeDatas)
    {
        // Loops over the rows, not the data, so attributeDatas needs at least as many entries as
        // there are rows, in the same order. Only a positive UpgradeValue shows an increment; a
        // row with zero or less keeps the increment hidden by its own Setup.
        for (int i = 0; i < attributeViews.Count; ++i)
        {
            CompareUpgradableAttributeView attributeView = attributeViews[i];
            UpgradeDeltaAttributeData attributeData = attributeDatas[i];
            if (attributeData.UpgradeValue > 0.0f)
            {
                attributeView.SetupEquippedUpgradeData(attributeData.GetDisplayValue(), attributeData.GetUpgradeValueNormalized());
            }
        }
    }

    public void SetupEquippedCardView(int ownedCopies, int levelCopies, int displayLevel, Sprite itemSprite, ItemRarity rarity, string name, int totalPower)
    {
        _equippedItemName.text = name;
        // The rarity supplies both the card border color here and the rarity label's text and
        // color below.
        _equippedCardVisualView.Setup(ownedCopies, levelCopies, displayLevel, itemSprite, rarity.GetUIBorderColor());
        _equippedTotalPower.text = totalPower.ToString();
        _equippedRarity.text = rarity.GetString();
        _equippedRarity.color = rarity.GetUIColor();
    }

    public void SetupUpgradableComparingCardView(bool canUpgrade, int goldCost)
    {
        _comparingCardVisualView.SetCallback(OnUpgradeComparingCallback);
        _comparingCardVisualView.ShowUpgradeInfo(canUpgrade, goldCost);
    }

    public void DisableComparingCardUpgrade()
    {
        _comparingCardVisualView.DisableUpgrade();
    }

    public void SetupComparingUpgradeAttributes(IList<UpgradeDeltaAttributeData> attributeDatas)
    {
        for (int i = 0; i < attributeViews.Count; ++i)
        {
            CompareUpgradableAttributeView attributeView = attributeViews[i];
            UpgradeDeltaAttributeData attributeData = attributeDatas[i];
            if (attributeData.UpgradeValue > 0.0f)
            {
                attributeView.SetupComparingUpgradeData(attributeData.GetDisplayValue(), attributeData.GetUpgradeValueNormalized());
            }
        }
    }

    public void SetupComparingCardView(bool canEquip, int ownedCopies, int levelCopies, int displayLevel, Sprite itemSprite, ItemRarity rarity, string name, int totalPower)
    {
        // Exactly one of the two equip buttons is active: the live one when canEquip is true, the
        // inactive one otherwise.
        _equipeButton.SetActive(canEquip);
        _equipeInactiveButton.SetActive(!canEquip);
        _comparingItemName.text = name;
        _comparingCardVisualView.Setup(ownedCopies, levelCopies, displayLevel, itemSprite, rarity.GetUIBorderColor());
        // Upgrade info on the comparing card is cleared on every setup, so
        // SetupUpgradableComparingCardView must be called after this for the upgrade option to
        // show.
        _comparingCardVisualView.DisableUpgrade();
        _comparingTotalPower.text = totalPower.ToString();
        _comparingRarity.text = rarity.GetString();
        _comparingRarity.color = rarity.GetUIColor();
    }

    public void Setup(Action onCloseCallback, Action onEquipComparingCallback, Action onUpgradeComparingCallback, Action onUpgradeEquippedCallback)
    {
        _closeCallback = onCloseCallback;
        _equipComparingCallback = onEquipComparingCallback;
        _upgradeComparingCallback = onUpgradeComparingCallback;
        _upgradeEquippedCallback = onUpgradeEquippedCallback;
    }

    /// <summary>
    /// Pairs the two lists by index and creates one row per comparing attribute, so
    /// equippedItemAttributes needs at least as many entries. Rows are added to attributeViews and
    /// not removed here; each call appends another full set.
    /// </summary>
    public void SetupAttributes(IList<ItemAttributeData> comparingItemAttributes, IList<ItemAttributeData> equippedItemAttributes)
    {
        for (int i = 0; i < comparingItemAttributes.Count; ++i)
        {
            ItemAttributeData comparingItemattributeData = comparingItemAttributes[i];
            ItemAttributeData equippedItemAttributeData = equippedItemAttributes[i];

            CompareUpgradableAttributeView newAttributeView = Instantiate(_cellPrefab, _statsAttributeRoot, false);
            attributeViews.Add(newAttributeView);

            newAttributeView.Setup(comparingItemattributeData, equippedItemAttributeData);
        }
    }

    /// <summary>
    /// Called by the comparing card view once SetupUpgradableComparingCardView has wired it;
    /// forwards to the delegate stored by Setup.
    /// </summary>
    public void OnUpgradeComparingCallback()
    {
        _upgradeComparingCallback();
    }

    public void OnUpgradeEquippedCallback()
    {
        _upgradeEquippedCallback();
    }

    public void OnEquipCallback()
    {
        _equipComparingCallback();
    }

    /// <summary>
    /// Button handler; if Setup has not run, the delegate is null and invoking it throws.
    /// </summary>
    public void OnCloseButton()
    {
        _closeCallback();
    }
}
