/*
 * Builds an inventory tab. Each item type gets its own ItemListView section, stacked vertically in
 * a parent ScrollRect, and a deck area holds one cell per slot of the active deck. Awake creates
 * the sections. Setup stores the player data and callbacks, lays out sections and deck cells, and
 * wires the deck-selection buttons. Cell clicks come back through ItemClicked, InfoClicked and
 * ConsumableCallback, and switching decks redraws both areas from the shared _deck, _activeDeckId,
 * _deckItems and _itemsScroll state. RefreshCells and the deck buttons depend on _deckItems having
 * been filled by SetupAllCells first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class ItemsMenuView : RegularView, IMainMenuTabBarItem, IItemViewCellObserver
{
    [SerializeField]
    private ItemViewCell _itemCellPrefab;
    [SerializeField]
    private ConsumableCardView _consumableCellPrefab;
    [SerializeField]
    private EmptyItemViewCell _emptyItemCellPrefab;
    [SerializeField]
    private GridLayoutGroup _gridDeck;
    [SerializeField]
    private RectTransform _rectDeck;
    [SerializeField]
    private RectTransform _verticalDeck;
    [SerializeField]
    private ItemListView _itemListViewPrefab;
    [SerializeField]
    private RectTransform _inventoryContainer;
    [SerializeField]
    private ScrollRect _parentScroll;
    [SerializeField]
    private Text labelDeckPower;
    [SerializeField]
    private Sprite itemsIcon;
    
    [SerializeField]
    private Sprite deckButton;
    [SerializeField]
    private Sprite deckButtonSelected;
    [SerializeField]
    private List<Button> _deckSelectionButtons;
    [SerializeField]
    private List<Image> _deckSelectionImages;
    [SerializeField]
    private List<Text> _deckSelectionTexts;

    /// <summary>
    /// Stays true in this class, so every Setup rebuilds all cells.
    /// </summary>
    private bool _forceReload = true;
    private int _itemsPerRow = 4;
    private int _scrollHeight = 350;
    private int _heightAdjustment = 140;
    private float _extraRowAdjustment = 1.8f;
    /// <summary>
    /// One section per item type, filled in Awake and never replaced.
    /// </summary>
    private Dictionary<ItemType, ItemListView> _itemsScroll;
    /// <summary>
    /// The cell shown for each deck slot of the active deck; entries are destroyed and replaced
    /// when a slot changes kind.
    /// </summary>
    private Dictionary<ItemType, IDeckItemViewCell> _deckItems;
    private Dictionary<string, MetagameItemCategory> _consumableCategories;
    private IDictionary<ItemType, IList<ItemConfig>> _allItems;
    private ItemType _typeOnTop;
    private IDictionary<string, PlayerItemInfo> _playerItems;
    /// <summary>
    /// Decks indexed by deck id; each maps a slot type to the item equipped there.
    /// </summary>
    private IList<Dictionary<ItemType, PlayerItemInfo>> _deck;
    private MetagameTourConfig _tourConfig;
    private ItemAssetsFactory _itemAssetsFactory;

    private int _currentGold;
    private Action<string, ItemType> _itemClickedCallback;
    private Action<string, ItemType> _onPressedInfoButton;
    private Action<string> _onCardNewClicked;
    private Action<int> _onDeckSelectionClicked;
    private ConsumableCardView.CellAction _onConsumableClicked;
    private int _activeDeckId;
    /// <summary>
    /// True while a section is sliding to the top; item clicks are ignored until the tween's
    /// onComplete clears it.
    /// </summary>
    private bool _scrollLocked;
    
    public void SetCardNewClicked(Action<string> onMarkCardNew)
    {
        _onCardNewClicked = onMarkCardNew;
    }

    public void SetConsumableCallback(ConsumableCardView.CellAction onConsumableClicked)
    {
        _onConsumableClicked = onConsumableClicked;
    }
    
    public void SetItemClickedCallback(Action<string, ItemType> callback)
    {
        _itemClickedCallback = callback;
    }

    private void Awake()
    {
        // Both dictionaries must exist before InstantiateSections, because CreateSection writes
        // into _itemsScroll.
        _itemsScroll = new Dictionary<ItemType, ItemListView>();
        _deckItems = new Dictionary<ItemType, IDeckItemViewCell>();
        InstantiateSections();
    }
    
    public string GetName()
    {
        return "Inventory";
    }
    
    public Sprite GetIcon()
    {
        return itemsIcon;
    }
    
    private void UpdateCellButtonsState(ItemViewCell visual)
    {
        if (!visual.IsExpanded())
        {
            visual.UnfoldButtons();
        }
        else
        {
            visual.FoldButtons();
        }
    }
    
    public void ItemClicked(string itemId, ItemType type, ItemViewCell visual)
    {
        // Clicks arriving while a section animates are dropped entirely, including the callback
        // and button toggle.
        if (_scrollLocked)
        {
            return;
        }


        _itemClickedCallback?.Invoke(itemId, type);
        UpdateCellButtonsState(visual);
        // check if is new
        PlayerItemInfo itemInfo = _playerItems[itemId];

        // check if is deck
        if (_deck[_activeDeckId].ContainsKey(type) && _deck[_activeDeckId][type].ItemId.Equals(itemId))
        {
            if (_typeOnTop != type)
            {
                BringToTopSameType(type);
            }

            foreach (ItemType key in _deckItems.Keys)
            {
                if (type != key)
                {
                    _deckItems[key].FoldButtons();
                }
            }

            DoSlightMoveAnimation();
        }

        if(itemInfo.IsNew)
        {
            _onCardNewClicked(itemId);
        }
    }

    private void DoSlightMoveAnimation()
    {
        if (_parentScroll.content.anchoredPosition.y < 100)
        {
            _parentScroll.content.DOAnchorPosY(100, 0.5f);
        }
    }

    public void BringToTopSameType(ItemType type)
    {
        // Every item type has a section; another value throws a KeyNotFoundException.
        var scroll = _itemsScroll[type];
        scroll.GetComponent<RectTransform>()
            .DOAnchorPosY(0, 0.4f)
            .SetEase(Ease.OutExpo)
            .onComplete = (() =>
        {
            // The lock is released only when the chosen section's own tween finishes.
            _scrollLocked = false;
        });

        var heightChange = scroll.GetComponent<RectTransform>().sizeDelta.y;

        foreach (var key in _itemsScroll.Keys)
        {
            var other = _itemsScroll[key];
            var selfYPosition = scroll.GetComponent<RectTransform>().anchoredPosition.y;
            var otherYPosition = other.GetComponent<RectTransform>().anchoredPosition.y;

            // Anchored y values grow upward, so a greater y means the section sits above the
            // chosen one.
            if (otherYPosition > selfYPosition)
            {
                _itemsScroll[key].GetComponent<RectTransform>().DOAnchorPosY(otherYPosition - heightChange, 0.4f);
            }
        }

        _typeOnTop = type;
        // Set after the tween is started; the onComplete that clears it runs later.
        _scrollLocked = true;
    }

    public void InfoClicked(string itemId, ItemType type)
    {
        _onPressedInfoButton(itemId, type);
    }
    
    public void Setup(int deckPower, int currentGold, Action<string, ItemType> onPressedInfoButton, Action<int> onDeckSelectionClicked, IDictionary<ItemType, IList<ItemConfig>> allItems, IDictionary<string, PlayerItemInfo> playerItems, IList<Dictionary<ItemType, PlayerItemInfo>> deck, int activeDeckId, ItemAssetsFactory itemAssetsFactory, MetagameTourConfig tourConfig, Dictionary<string, MetagameItemCategory> consumableCategories)
    {
        _currentGold = currentGold;
        _onPressedInfoButton = onPressedInfoButton;
        _onDeckSelectionClicked = onDeckSelectionClicked;
        _allItems = allItems;
        // Restarts the top-section bookkeeping from CHARACTER on every Setup.
        _typeOnTop = ItemType.CHARACTER;
        _playerItems = playerItems;
        _deck = deck;
        _activeDeckId = activeDeckId;
        _itemAssetsFactory = itemAssetsFactory;
        _tourConfig = tourConfig;
        _consumableCategories = consumableCategories;
        labelDeckPower.text = deckPower.ToString();
        
        if (_forceReload)
        {
            SetupAllCells();
        }

        // Runs on every Setup, adding new listeners to the same buttons each time.
        SetButtonCallbacks();
    }

    public void UpdateDeckPower(int deckPower)
    {
        labelDeckPower.text = deckPower.ToString();
    }
    private void SetButtonCallbacks()
    {
        for (int i = 0; i < _deckSelectionButtons.Count; i++)
        {
            // A per-iteration copy, because a C# for-loop variable is shared by all closures;
            // capturing i would give every button the final count.
            var deckId = i;
            // The click sets the active deck first, since both refreshes read
            // _deck[_activeDeckId]. Deck cells are refreshed before inventory cells, whose
            // equipped flag depends on the active deck. The images and texts lists are indexed
            // like the buttons, so they need at least as many entries.
            _deckSelectionButtons[i].onClick.AddListener(() =>
            {
                _activeDeckId = deckId;
                _onDeckSelectionClicked(deckId);
                RefreshDeckCells();
                RefreshInventoryCells();

                for (int j = 0; j < _deckSelectionImages.Count; j++)
                {
                    if (j == _activeDeckId)
                    {
                        _deckSelectionImages[j].sprite = deckButtonSelected;
                        _deckSelectionTexts[j].color = new Color(1, 1 ,1, 0.89f);
                    }
                    else
                    {
                        _deckSelectionImages[j].sprite = deckButton;
                        _deckSelectionTexts[j].color = new Color(0.05f, 0.22f, 0.29f);
                    }
                }
            });
            
            // Applies the same selected/unselected look once at setup, before any click.
            if (i == _activeDeckId)
            {
                _deckSelectionImages[i].sprite = deckButtonSelected;
                _deckSelectionTexts[i].color = new Color(1, 1 ,1, 0.89f);
            }
            else
            {
                _deckSelectionImages[i].sprite = deckButton;
                _deckSelectionTexts[i].color = new Color(0.05f, 0.22f, 0.29f);
            }
        }
    }

    private void InstantiateSections()
    {
        // One section per item type (this ItemType has no potion to skip); the section lookups
        // elsewhere depend on this same range.
        for (int i = 0; i < (int) ItemType.TYPE_COUNT; i++)
        {
            if (i != (int) ItemType.TYPE_COUNT)
            {
                CreateSection((ItemType) i);
            }
        }
    }

    private void SetupAllCells()
    {
        // Sections are positioned first, and the returned (negative) bottom edge later sizes the
        // scroll content.
        float yPosition = RefreshSectionsHeight();
        RefreshInventoryCells();
        SetupDeckCells(_deck[_activeDeckId]);
        // Content height is the deck area plus the total section height. For example, a section
        // bottom of -1400 adds 1400.
        _parentScroll.content.sizeDelta = new Vector2(_parentScroll.content.sizeDelta.x, _rectDeck.rect.height + Mathf.Abs(yPosition) );
    }
    
    /// <summary>
    /// Needs SetupAllCells to have run, since RefreshDeckCells expects a cell for every type in
    /// _deckItems.
    /// </summary>
    public void RefreshCells(Dictionary<string, PlayerItemInfo> inventory,  IList<Dictionary<ItemType, PlayerItemInfo>> deck)
    {
        _deck = deck;
        RefreshDeckCells();
        RefreshInventoryCells();
    }
    

    private float RefreshSectionsHeight()
    {
        // we going to fit item categories in 4 per row
        // for each item categories beyond 4 we need to expand the scroll view height and add +1 line
        // height adjustment -> instead of making the scrollable content size fit perfectly, we add extra space
        // as this works better in mobile, by allowing the user to move little bit more
        float currentLinePosition = 0;
        for (int i = 0; i < (int) ItemType.TYPE_COUNT; i++)
        {
            if (i != (int) ItemType.TYPE_COUNT)
            {
                ItemType type = (ItemType) i;
                ItemListView section = _itemsScroll[type];
                IList<ItemConfig> itemConfigs = _allItems[type];
                // The double cast avoids integer division: 10 items give ceil(2.5) = 3 rows, so
                // extraRow = 2; 3 items give 1 row, so 0; an empty type gives -1, which is treated
                // like 0 below.
                int extraRow = (int)Math.Ceiling((double)itemConfigs.Count / _itemsPerRow) - 1; // how many lines is beyond 4
                SetupSectionExtraRow(section, currentLinePosition, extraRow);
                
                // Each section takes 350 for one row, and each extra row adds 0.8 of 350. For
                // example, extraRow 2 gives 350 × 2.6 = 910, so the next section starts 910 lower.
                currentLinePosition -= extraRow > 0 ? _scrollHeight * (1 + (_extraRowAdjustment - 1) * extraRow) : _scrollHeight;
            }
        }

        // Two sections of 910 and 350 end at -1260, and the 140 of slack makes -1400.
        return currentLinePosition - _heightAdjustment;
    }

    private void RefreshInventoryCells()
    {
        for (int i = 0; i < (int) ItemType.TYPE_COUNT; i++)
        {
            if (i != (int) ItemType.TYPE_COUNT)
            {
                ItemType type = (ItemType) i;
                ItemListView section = _itemsScroll[type];
                int itemsOwned = CountPlayerItemsByType(type);
                
                // The section's cell function closes over this type, so each section builds cells
                // only from its own type's configs.
                section.Setup( LocalizationManager.Instance.GetLocalizedString(type.GetString()), itemsOwned, _allItems[type].Count, (collectionView, index) =>
                {
                    return ConfigureInventoryCell(type, collectionView, index);
                }  );
            }
        }
    }
    
    private void SetupSectionExtraRow(ItemListView itemListView, float yPosition, int extraRow)
    {
        CollectionView scroller = itemListView.CollectionView;
        // Places the section at the running offset from RefreshSectionsHeight.
        itemListView.RectTransform.anchoredPosition = new Vector2(0, yPosition);
        if (extraRow > 0)
        {
            // Uses the same height formula as RefreshSectionsHeight, so a section's visible area
            // matches the gap left for it. The 20-unit cell spacing is applied only to sections
            // with more than one row.
            scroller.SetVisibleRectSize(new Vector2(scroller.GetVisibleRect().sizeDelta.x, _scrollHeight * (1 + (_extraRowAdjustment - 1) * extraRow)));
            scroller.cellSpacing = new Vector2(0, 20);
        }
        else
        {
            scroller.SetVisibleRectSize(new Vector2(scroller.GetVisibleRect().sizeDelta.x, _scrollHeight));
        }
    }

    private ItemListView CreateSection(ItemType type)
    {
        // Parented under the inventory container with worldPositionStays false, so it takes the
        // container's local layout.
        _itemsScroll[type] = Instantiate(_itemListViewPrefab, _inventoryContainer.transform, false);
        _itemsScroll[type].CollectionView.PropagateTouchEvents(_parentScroll);
        return _itemsScroll[type];
    }
    
    private void SetupDeckCells(IDictionary<ItemType, PlayerItemInfo> deck)
    {
        // Every existing deck cell is destroyed before rebuilding; clearing comes after the loop
        // because the dictionary cannot change while its keys are enumerated.
        foreach (var key in _deckItems.Keys)
        {
            Destroy(_deckItems[key].gameObject);
        }
        _deckItems.Clear();
            
        // Cells are created in MetagameUtil.DeckOrder order, so a type missing from that order
        // gets no deck cell.
        foreach (var type in MetagameUtil.DeckOrder)
        {
            if (deck.ContainsKey(type))
            {
                ItemViewCell viewCell;
                // The type with value 0 gets a tall 165×316 cell in the vertical deck, pivoted on
                // its left edge. For example, with a vertical deck of 400×600, it lands at x =
                // 117.5, y = (-600 - 40) / 4 - 20 = -180.
                if ((int)type == 0)
                {
                    var currentSize = _verticalDeck.sizeDelta;
                    viewCell = Instantiate(_itemCellPrefab, _verticalDeck.transform,  false);
                    var rect = viewCell.gameObject.GetComponent<RectTransform>();
                    rect.sizeDelta = new Vector2(165, 316);
                    rect.pivot = new Vector2(0, 0.5f);
                    rect.anchoredPosition = new Vector2((currentSize.x - 165)/2, (-currentSize.y - 40)/4 - 20);
                } 
                else if (type == ItemType.STRING)
                {
                    var innerBody = Instantiate(_consumableCellPrefab, _verticalDeck.transform,  false);
                    innerBody.SetCallback(_onConsumableClicked);
                    var rect = innerBody.gameObject.GetComponent<RectTransform>();
                    var currentSize = _verticalDeck.sizeDelta;
                    rect.sizeDelta = new Vector2(165, 165);
                    rect.anchoredPosition = new Vector2(0, (-currentSize.y + 165)/2 + 20);
                    innerBody.Setup(deck[type].CopiesOwned,
                        _itemAssetsFactory.GetItemSprite(deck[type].ItemId), deck[type], _consumableCategories[deck[type].ItemId].Is(ItemCategory.CONSUMABLEITEM));
                    innerBody.SetCallback(ConsumableCallback);
                    _deckItems[type] = innerBody;
                    continue;
                }
                else
                {
                    viewCell = Instantiate(_itemCellPrefab, _gridDeck.transform,  false); 
                }
                viewCell.SetObserver(this);
                _deckItems[type] = viewCell;

                SetupDeckCell(_deckItems[type] as ItemViewCell, deck[type], type);
            }
            else
            {
               // An empty STRING slot gets a placeholder labelled "Item" in the vertical deck;
               // other empty slots get a grid placeholder labelled by SetupUnequippedDeckCell.
               if (type == ItemType.STRING)
                {
                    var innerBody = Instantiate(_emptyItemCellPrefab, _verticalDeck.transform,  false);
                    var rect = innerBody.gameObject.GetComponent<RectTransform>();
                    var currentSize = _verticalDeck.sizeDelta;
                    rect.sizeDelta = new Vector2(165, 165);
                    rect.anchoredPosition = new Vector2(currentSize.x/2, -currentSize.y + 82.5f + 20);
                
                    innerBody.Setup("Item");
                    innerBody.SetCallback(ConsumableCallback);
                    _deckItems[type] = innerBody;
                    continue;
                }
                var lockedCell = Instantiate(_emptyItemCellPrefab, _gridDeck.transform,  false); 
                _deckItems[type] = lockedCell;

               
                SetupUnequippedDeckCell(lockedCell, type);
            }
        }
    }

    private void RefreshDeckCells()
    {
        for (int i = 0; i < (int) ItemType.TYPE_COUNT; i++)
        {
            ItemType type = (ItemType) i;
            // Each item type needs a cell from SetupDeckCells, or
            // this lookup throws.
            var currentCell = _deckItems[type];
            // A slot filled or emptied since the cells were made needs the other kind of cell.
            if (_deck[_activeDeckId].ContainsKey(type) == (currentCell is EmptyItemViewCell)) { SetupDeckCells(_deck[_activeDeckId]); return; }
            // if to check equipped after closing previous deck
            if (_deck[_activeDeckId].ContainsKey(type))
            {
                // For STRING this cast yields null, since the cell is a consumable card;
                // SetupDeckCell does not use the cell for that type.
                SetupDeckCell((currentCell as ItemViewCell), _deck[_activeDeckId][type], type);
            }
            else
            {
                SetupUnequippedDeckCell(currentCell as EmptyItemViewCell, type);
            }
        }
    }
    

    private CollectionViewCell ConfigureInventoryCell(ItemType type, CollectionView collectionView, Index index)
    {
        ItemViewCell viewCell = collectionView.GetCellView(_itemCellPrefab) as ItemViewCell;
        // index.Column is taken as the position in this type's config list.
        ItemConfig item = _allItems[type][index.Column];
        if (_playerItems.ContainsKey(item.Id))
        {
            var itemInfo = _playerItems[item.Id];
            SetupInventoryCell(viewCell, itemInfo, type);
        }
        else
        {
            // Unowned items show a locked shadow sprite and the number of the tour that unlocks
            // them.
            var sprite = _itemAssetsFactory.GetLockedItemShadowSprite(item.MetagameInfo.Type); 
            viewCell.SetupInventoryLocked(item.Id,
                item.MetagameInfo.Type, _tourConfig.GetTourById(item.MetagameInfo.UnlockTourId).TourNumber, sprite);
        }
        // Every inventory cell reports clicks back to ItemClicked and InfoClicked on this view.
        viewCell.SetObserver(this);
        
        return viewCell;
    }

    private void SetupCell(bool isDeck, bool equipped, ItemViewCell viewCell, PlayerItemInfo itemInfo, ItemType type)
    {
        // FindItemById returns null for an id missing from this type's configs, and the next line
        // then throws NullReferenceException.
        ItemConfig config = FindItemById(_allItems[type], itemInfo.ItemId);
        var copiesForNextLevel = config.MetagameInfo.GetCopiesForNextLevel(itemInfo.Level);

        var upgradeTo = config.GetNextLevel(itemInfo.Level);
        int copiesOwned = itemInfo.CopiesOwned;

        // Upgrading needs a higher next level and enough copies. For example, level 2 with next
        // level 3, 5 copies owned and 4 needed allows it. When the next level equals the current
        // one, the button stays hidden.
        bool canUpgrade = upgradeTo > itemInfo.Level && copiesOwned >= copiesForNextLevel;
        int cost = canUpgrade ? config.MetagameInfo.GetMetagameItemUpgradeInfo(itemInfo.Level).GoldCost : 0;
        viewCell.SetupUnlocked(config.Id, 
            LocalizationManager.Instance.GetLocalizedString(config.MetagameInfo.DisplayNameKey), _itemAssetsFactory.GetItemSprite(itemInfo.ItemId), 
            itemInfo.DisplayLevel, config.MetagameInfo.Rarity.GetUIBorderColor(), 
            copiesOwned, copiesForNextLevel, equipped, type, isDeck, itemInfo.IsNew);
        if (canUpgrade)
        {
            // The button is shown whenever an upgrade exists; the second argument marks whether
            // current gold covers the cost.
            viewCell.ShowUpgradeButton(cost, _currentGold >= cost);
        }
        else
        {
            viewCell.HideUpgradeButton();
        }
    }

    private void SetupDeckCell(ItemViewCell viewCell, PlayerItemInfo itemInfo, ItemType type)
    {
        // For STRING, a fresh consumable card replaces the slot's current cell, and the viewCell
        // argument is ignored, so it may be null.
        if (type == ItemType.STRING)
        {
            var innerBody = Instantiate(_consumableCellPrefab, _verticalDeck.transform,  false);
            innerBody.SetCallback(_onConsumableClicked);
            var rect = innerBody.gameObject.GetComponent<RectTransform>();
            var currentSize = _verticalDeck.sizeDelta;
            rect.sizeDelta = new Vector2(165, 165);
            rect.anchoredPosition = new Vector2(0, (-currentSize.y + 165)/2 + 20);
            innerBody.Setup(itemInfo.CopiesOwned,
                _itemAssetsFactory.GetItemSprite(itemInfo.ItemId), itemInfo, _consumableCategories[itemInfo.ItemId].Is(ItemCategory.CONSUMABLEITEM));
            innerBody.SetCallback(ConsumableCallback);
            // The old cell is destroyed and the dictionary entry replaced, so _deckItems never
            // keeps a destroyed object for this slot.
            Destroy(_deckItems[type].gameObject);
            _deckItems[type] = innerBody;
        } 
        else
        {
            SetupCell(true, true, viewCell, itemInfo, type);
        }
        
        
    }

    private void SetupUnequippedDeckCell(EmptyItemViewCell emptyViewCell, ItemType type)
    {
        // Like SetupDeckCell, STRING gets a new placeholder that replaces the old cell, and
        // emptyViewCell goes unused.
        if (type == ItemType.STRING)
        {
            var innerBody = Instantiate(_emptyItemCellPrefab, _verticalDeck.transform,  false);
            var rect = innerBody.gameObject.GetComponent<RectTransform>();
            var currentSize = _verticalDeck.sizeDelta;
            rect.sizeDelta = new Vector2(165, 165);
            rect.anchoredPosition = new Vector2(currentSize.x/2, -currentSize.y + 82.5f + 20);
            innerBody.Setup(LocalizationManager.Instance.GetLocalizedString(type.GetString()));
            innerBody.SetCallback(ConsumableCallback);
            Destroy(_deckItems[type].gameObject);
            _deckItems[type] = innerBody;
        }
        else
        {
            emptyViewCell.Setup(LocalizationManager.Instance.GetLocalizedString(type.GetString()));
        }
    }

    private void SetupInventoryCell(ItemViewCell viewCell, PlayerItemInfo itemInfo, ItemType type)
    {
        // Equipped here means the active deck's slot holds this very PlayerItemInfo, compared with
        // == rather than by ItemId.
        SetupCell(false, _deck[_activeDeckId].ContainsKey(type) && _deck[_activeDeckId][type] == itemInfo, viewCell, itemInfo, type);
    }

    private int CountPlayerItemsByType(ItemType type)
    {
        int count = 0;
        // Counts configs of this type that the player owns; owned ids with no config of this type
        // are not counted.
        foreach (var item in _allItems[type])
        {
            if (_playerItems.ContainsKey(item.Id))
            {
                count++;
            }
        }

        return count;
    }

    private ItemConfig FindItemById(IList<ItemConfig> listConfig, string itemId)
    {
        foreach (var item in listConfig)
        {
            if (item.Id.Equals(itemId))
            {
                return item;
            }
        }

        return null;
    }

    public void ConsumableCallback(PlayerItemInfo info)
    {
        foreach (var key in _deckItems.Keys)
        {
            // Collapses every deck cell's buttons before forwarding the click.
            _deckItems[key].FoldButtons();
        }
        _onConsumableClicked(info);
    }

    public Transform GetItemTransform(ItemType itemType)
    {
        // Throws KeyNotFoundException for a type with no deck cell, such as one missing from
        // DeckOrder.
        return _deckItems[itemType].gameObject.transform;
    }
}
