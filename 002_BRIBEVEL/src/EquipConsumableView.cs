/*
 * Lists the player's consumables as cards for choosing one to equip. Setup reuses or creates one
 * card per entry, marks the equipped one and remembers its localized name. SetOutOfMessage later
 * places that name into a localized message. Card clicks go through OnConsumableClick to the
 * handler stored by SetupCallbacks.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class EquipConsumableView : CanvasView
{
    [SerializeField] ConsumableCardView _consumablePrefab = null;
    [SerializeField] Transform _consumablesRootView = null;
    [SerializeField] ScrollRect _parentScroll = null;
    [SerializeField] Text _text = null;

    Action _onCloseCallback;
    ConsumableCardView.CellAction _onConsumableCallback;

    /// <summary>
    /// Localized name of the equipped entry found by the latest Setup; if several are equipped, the
    /// last one in the list wins.
    /// </summary>
    string equippedConsumableName;

    IList<ConsumableCardView> consumableViewCells;
    
    void Awake()
    {
        consumableViewCells = new List<ConsumableCardView>();
    }

    public void SetupCallbacks(Action onCloseCallback, ConsumableCardView.CellAction onConsumableCallback)
    {
        _onCloseCallback = onCloseCallback;
        _onConsumableCallback = onConsumableCallback;
    }

	/// <summary>
	/// Each pair holds a player's item and its config; card i shows entry i.
	/// </summary>
	public void Setup(List<KeyValuePair<PlayerItemInfo, ItemConfig>> consumables, ItemAssetsFactory factory)
    {
        for (int i = 0; i < consumables.Count; ++i)
        {
            KeyValuePair<PlayerItemInfo, ItemConfig> data = consumables[i];

            ConsumableCardView consumableCellView = GetConsumableCellAtIndex(i);

            Sprite itemSprite = factory.GetItemSprite(data.Key.ItemId);
            
            // Items in the consumable category show their owned count; all others show the
            // infinity label.
            consumableCellView.Setup(data.Key.CopiesOwned, itemSprite, data.Key, data.Value.MetagameInfo.Category.Is(ItemCategory.CONSUMABLEITEM));

            if (data.Key.Equipped)
            {
                consumableCellView.SetEquipped();
                equippedConsumableName = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(data.Value.MetagameInfo.DisplayNameKey);
            }

            // Every card gets its localized display name as a title, whether equipped or not.
            consumableCellView.SetTitle(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString(data.Value.MetagameInfo.DisplayNameKey));
            consumableCellView.SetCallback(OnConsumableClick);
        }
    }

    /// <summary>
    /// Call after Setup; before that, the name argument has not been set.
    /// </summary>
    public void SetOutOfMessage()
    {
        _text.text = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("consumable_out_text", equippedConsumableName);
    }

    public void OnCloseButton()
    {
        _onCloseCallback();
    }

    public void OnConsumableClick(PlayerItemInfo info)
    {
        _onConsumableCallback(info);
    }

    /// <summary>
    /// Returns the cell already at this index, or clones a new one and adds it, so the pool only
    /// grows. The index must not exceed the current count, which Setup's ascending loop from zero
    /// keeps true.
    /// </summary>
    ConsumableCardView GetConsumableCellAtIndex(int index)
    {
        ConsumableCardView consumableCellView = null;
        if (index < consumableViewCells.Count)
        {
            consumableCellView = consumableViewCells[index];
        }
        else
        {
            consumableCellView = Instantiate(_consumablePrefab, _consumablesRootView, false);
            consumableViewCells.Add(consumableCellView);
        }
        return consumableCellView;
    }
}
