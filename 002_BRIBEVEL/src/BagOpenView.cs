/*
 * Screen for opening a bag: the bag image, one cell per prize, the currency totals, an optional
 * league perk line and an OK button. SetupBag resets the per-bag panels. SetupPrize then builds
 * the cells and fills three parallel lists (cells, revealed flags, cached prize data) so that
 * index i in each refers to the same prize. Clicking a cell runs RevealSingleCard. For a new
 * non-consumable card, that method also opens a new-card screen through the supplied factory
 * function. The controller drives the rest through Revealed, GetNextUnrevealedNewPrize,
 * MarkAsRevealed and RevealAllNotRevealedYet. Clear destroys the cells and empties the lists so
 * the view can be filled again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class BagOpenView : CanvasView
{
  [SerializeField] private Text labelSoftCurrency;

  [SerializeField] private Text labelHardCurrency;

  [SerializeField] private GameObject panelSoftCurrency;

  [SerializeField] private GameObject panelHardCurrency;

  [SerializeField] private Image imageBag;

  [SerializeField] private Button buttonOk;

  [SerializeField] private GridLayoutGroup panelItems;

  [SerializeField] private GameObject cardCellPrefab;
  [SerializeField] private GameObject consumableCellPrefab;

  [SerializeField] private GameObject _consumableContainer;
  [SerializeField] private GameObject _panelLeaguePerk;
  [SerializeField] private Text _labelLeaguePerk;

  private Action _okCallback;

  /// <summary>
  /// Kept aligned by index. CreateCell and CreateConsumableCell append a cell and a false flag, and
  /// SetupPrize appends the matching prize data.
  /// </summary>
  private IList<BagItemPrizeViewCell> itemCellViews;
  private IList<bool> listRevealed;
  private IList<BagItemPrizeData> prizesCache;

  /// <summary>
  /// Applied to the X and Y scale of non-consumable card cells only.
  /// </summary>
  private const float cellScale = 1.225f;

  /// <summary>
  /// Created here so Revealed and Clear work before SetupPrize has ever run.
  /// </summary>
  private void Awake()
  {
    itemCellViews = new List<BagItemPrizeViewCell>();
    listRevealed = new List<bool>();
    prizesCache = new List<BagItemPrizeData>();
  }

  /// <summary>
  /// Counts true flags; the controller compares this with the prize count to decide whether OK
  /// closes the screen.
  /// </summary>
  public int Revealed()
  {
    var revealed = 0;
    foreach (var elem in listRevealed)
    {
      if (elem)
      {
        revealed++;
      }
    }

    return revealed;
  }

  /// <summary>
  /// The OK button stays hidden until SetupPrize shows it.
  /// </summary>
  public void SetupBag(Sprite bagSprite)
  {
    panelSoftCurrency.SetActive(false);
    panelHardCurrency.SetActive(false);
    _panelLeaguePerk.SetActive(false);

    buttonOk.gameObject.SetActive(false);
    imageBag.sprite = bagSprite;
  }

  /// <summary>
  /// Destroys each cell's GameObject and empties all three lists, so a following SetupPrize starts
  /// from zero cells.
  /// </summary>
  public void Clear()
  {
    foreach (var cell in itemCellViews)
    {
      Destroy(cell.gameObject);
    }

    itemCellViews.Clear();
    listRevealed.Clear();
    prizesCache.Clear();
  }

  /// <summary>
  /// The lists are replaced, not emptied, so cells from an earlier call stay in the scene unless
  /// Clear ran first.
  /// </summary>
  public void SetupPrize(List<BagItemPrizeData> items, Func<NewCardViewController> showNewCardViewController,
    Action okCallback)
  {
    buttonOk.gameObject.SetActive(true);
    _okCallback = okCallback;

    itemCellViews = new List<BagItemPrizeViewCell>(items.Count);
    listRevealed = new List<bool>(items.Count);
    prizesCache = new List<BagItemPrizeData>(items.Count);

    for (var index = 0; index < items.Count; index++)
    {
      // Each closure captures its own copy; the for variable is shared across iterations, so
      // capturing it would give every click the final index.
      var cellIndex = index;

      var item = items[index];
      prizesCache.Add(item);

      BagItemPrizeViewCell itemCell = null;
      
      // Consumables use their own prefab and container; everything else goes into the grid.
      if (item.Category.Is(ItemCategory.CONSUMABLEITEM))
      {
        itemCell = CreateConsumableCell();
      }
      else
      {
        itemCell = CreateCell();
      }

      // Quantities come first because SetupUnrevealed reads them.
      itemCell.SetupQuantities(item.Quantity, item.QuantityOwned,
        item.QuantityNextLevel);
      // Rarity is recovered from the border color; a color that matches no rarity gives UNKNOWN.
      itemCell.SetupUnrevealed(item.Name, item.Sprite,
        BagOpenViewController.GetRarityByColor(item.ColorRarity), item.Level);
      // itemCell is declared inside the loop body, so each closure keeps its own cell together
      // with cellIndex.
      itemCell.SetRevealOnClickCallback(() => { RevealSingleCard(cellIndex, itemCell, showNewCardViewController); });

      // Consumables get a white frame and back in place of the rarity color; cards are enlarged
      // instead.
      if (item.Category.Is(ItemCategory.CONSUMABLEITEM))
      {
        itemCell.SetupColor(Color.white);
      }
      else
      {
        itemCell.GetComponent<RectTransform>().localScale = new Vector3(cellScale, cellScale, 1);
      }
    }
  }

  public void SetupLeaguePerk(string leaguePerkMessage)
  {
    _panelLeaguePerk.SetActive(true);
    _labelLeaguePerk.text = leaguePerkMessage;
  }

  /// <summary>
  /// The labels get their final numbers first, then both tween from 0 over 0.5 s. The
  /// "currency_prizes" id lets RevealAllNotRevealedYet jump the tween to its end.
  /// </summary>
  public void RevealCurrencies(int soft, int hard)
  {
    panelSoftCurrency.SetActive(true);
    panelHardCurrency.SetActive(true);

    labelSoftCurrency.text = soft.ToString();
    labelHardCurrency.text = hard.ToString();

    var sequenceQuantity = DOTween.Sequence();

    sequenceQuantity.Join(DOTween.To(() => { return 0; }, (amount) => { labelSoftCurrency.text = $"{amount}"; }, soft,
      0.5f));
    sequenceQuantity.Join(DOTween.To(() => { return 0; }, (amount) => { labelHardCurrency.text = $"{amount}"; }, hard,
      0.5f));
    sequenceQuantity.SetId("currency_prizes");
  }

  /// <summary>
  /// Also flips new cards with the plain animation and opens no new-card screen for them.
  /// </summary>
  public void RevealAllNotRevealedYet()
  {
    DOTween.Complete("currency_prizes");
    for (var i = 0; i < itemCellViews.Count; i++)
    {
      if (!listRevealed[i])
      {
        itemCellViews[i].RevealCardAnimated();
        listRevealed[i] = true;
      }
    }
  }

  /// <summary>
  /// Scans in prize order and returns the first hidden cell flagged new, consumables included.
  /// Returns null when none is left.
  /// </summary>
  public BagItemPrizeViewCell GetNextUnrevealedNewPrize()
  {
    for (var i = 0; i < itemCellViews.Count; i++)
    {
      if (!listRevealed[i] && prizesCache[i].IsNewCard)
      {
        return itemCellViews[i];
      }
    }

    return null;
  }

  /// <summary>
  /// Matches by reference; a cell from another view marks nothing.
  /// </summary>
  public void MarkAsRevealed(BagItemPrizeViewCell revealed)
  {
    for (var i = 0; i < itemCellViews.Count; i++)
    {
      if (revealed == itemCellViews[i])
      {
        listRevealed[i] = true;
      }
    }
  }
  
  /// <summary>
  /// Returns null for a cell that is not in this view's list.
  /// </summary>
  public BagItemPrizeData GetCachedItemPrizeData(BagItemPrizeViewCell cell)
  {
    for (var i = 0; i < itemCellViews.Count; i++)
    {
      if (cell == itemCellViews[i])
      {
        return prizesCache[i];
      }
    }

    return null;
  }

  public void OnOkClicked()
  {
    _okCallback?.Invoke();
  }

  /// <summary>
  /// Cells already revealed are ignored. A new non-consumable card flips instantly and a new-card
  /// screen is filled from its cached data; any other cell flips with animation. The flag is set in
  /// both cases, so repeat clicks do nothing.
  /// </summary>
  private void RevealSingleCard(int index, BagItemPrizeViewCell itemCell,
    Func<NewCardViewController> showNewCardViewController)
  {
    if (!listRevealed[index])
    {
      if (prizesCache[index].IsNewCard && !prizesCache[index].Category.Is(ItemCategory.CONSUMABLEITEM))
      {
        itemCell.RevealCardInstantly();

        var ncvc = showNewCardViewController();
        var prizeData = GetCachedItemPrizeData(itemCell);
        
        ncvc.SetupQuantities(prizeData.Quantity, prizeData.QuantityOwned, prizeData.QuantityNextLevel);
        ncvc.SetupUnrevealed(prizeData.Name, prizeData.Sprite, BagOpenViewController.GetRarityByColor(prizeData.ColorRarity), prizeData.Level);
      }
      else
      {
        itemCell.RevealCardAnimated();
      }

      listRevealed[index] = true;
    }
  }

  /// <summary>
  /// Creating a cell appends it and its false flag together, which keeps both lists aligned with
  /// prizesCache.
  /// </summary>
  private BagItemPrizeViewCell CreateCell()
  {
    var view = Instantiate(cardCellPrefab, panelItems.transform).GetComponent<BagItemPrizeViewCell>();
    itemCellViews.Add(view);
    listRevealed.Add(false);

    return view;
  }

  private BagItemPrizeViewCell CreateConsumableCell()
  {
    var view = Instantiate(consumableCellPrefab, _consumableContainer.transform).GetComponent<BagItemPrizeViewCell>();
    itemCellViews.Add(view);
    listRevealed.Add(false);

    return view;
  }
}
