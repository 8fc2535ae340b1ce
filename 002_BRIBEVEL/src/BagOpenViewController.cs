/*
 * Drives BagOpenView for one bag. ShowPrize turns each bag item into BagItemPrizeData from the
 * item config, the player's inventory entry and the item sprite, clears the inventory's new flag,
 * and passes the list to the view with a continue action. Each OK press while cards are still
 * hidden reveals at most one card flagged new, opening a new-card screen for non-consumables. Once
 * no new card is left, a press reveals all the others. When everything is revealed, OK calls
 * dismissAction. Currency amounts and, for league multipliers above 100 percent, a perk line are
 * shown as well.
 */
using System;
using System.Collections.Generic;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;

public class BagOpenViewController : ViewControllerImplementation<BagOpenView>
{
  private IPlayerInventoryCacheReadonly _inventoryCache;
  private IMetagamePlayerLeagueCacheReadonly _leagueCache;

  private ItemConfigCollection _itemsConfig;
  private MetagameLeaguesConfig _leagueConfig;

  private ItemAssetsFactory _itemAssetsFactory;
  private BagAssetsFactory _bagAssetsFactory;

  private ViewControllerFactory _viewControllerFactory;

  public BagOpenViewController(BagOpenView viewPrefab, IPlayerInventoryCacheReadonly inventoryCache,
    IMetagamePlayerLeagueCacheReadonly leagueCache, MetagameLeaguesConfig leagueConfig,
    ItemConfigCollection itemsConfig, ItemAssetsFactory itemAssetsFactory,
    BagAssetsFactory bagAssetsFactory, ViewControllerFactory viewControllerFactory) :
    base(viewPrefab)
  {
    _inventoryCache = inventoryCache;
    _leagueCache = leagueCache;

    _itemsConfig = itemsConfig;
    _leagueConfig = leagueConfig;

    _itemAssetsFactory = itemAssetsFactory;
    _bagAssetsFactory = bagAssetsFactory;

    _viewControllerFactory = viewControllerFactory;
  }

  public override void Present()
  {
  }

  public override void Dismiss()
  {
  }

  public void SetupBag(string bagType)
  {
    View.SetupBag(_bagAssetsFactory.GetBagSprite(bagType));
  }

  public void ShowPrize(MetagameBagPrize bagPrize, Action dismissAction)
  {
    var prizeData = new List<BagItemPrizeData>();
    foreach (var prize in bagPrize.Items)
    {
      var itemConfig = _itemsConfig.GetItemConfig(prize.Key);
      // The inventory already counts this prize, so CopiesOwned minus prize.Quantity is the count
      // before it: 40 owned with 10 earned gives 30, and the cell animates 30 to 40.
      var playerItemInfo = _inventoryCache.GetPlayerItemInfo(itemConfig.Id);
      var sprite = _itemAssetsFactory.GetItemSprite(itemConfig.Id);
      
      // Rarity travels as its border color; the view converts it back with GetRarityByColor.
      prizeData.Add(new BagItemPrizeData(
        LocalizationManager.Instance.GetLocalizedString(itemConfig.MetagameInfo.DisplayNameKey), 
        sprite, 
        itemConfig.MetagameInfo.Rarity.GetUIBorderColor(),
        prize.Quantity, 
        playerItemInfo.DisplayLevel, 
        playerItemInfo.CopiesOwned - prize.Quantity, 
        itemConfig.MetagameInfo.GetCopiesForNextLevel(playerItemInfo.Level), 
        playerItemInfo.IsNewCard,
        itemConfig.MetagameInfo.Category));

      // The new flag was already copied into the prize data, so the view still treats the card as
      // new after it is cleared here.
      playerItemInfo.MarkNotAsNewCard();
    }

    View.SetupPrize(prizeData, ShowNewCardViewController, () => { OnPressedContinue(bagPrize, dismissAction); });

    View.RevealCurrencies(bagPrize.SoftCurrency, bagPrize.HardCurrency);

		var leagueInfo = _leagueConfig.GetLeagueInfo(_leagueCache.Type);

    // For example, a multiplier of 105 puts 5 into the message; 100 or less shows no perk line.
    var leagueBonusPercentage = leagueInfo.RewardMultiplierPercentage;
    if (leagueBonusPercentage > 100)
    {
      View.SetupLeaguePerk(LocalizationManager.Instance.GetLocalizedString("league_division_perk", leagueBonusPercentage - 100, LocalizationManager.Instance.GetLocalizedString(_leagueCache.NameKey)));
    }
  }

  /// <summary>
  /// Bound as the view's OK action by ShowPrize.
  /// </summary>
  private void OnPressedContinue(MetagameBagPrize bagPrize, Action dismissAction)
  {
    if (View.Revealed() < bagPrize.Items.Count)
    {
      ChainNewUnrevealedCards(() => { View.RevealAllNotRevealedYet(); });
      return;
    }

    dismissAction();
  }

  /// <summary>
  /// Completion is invoked only when no hidden new card remains, so each press handles at most one
  /// new card. A new consumable is revealed instantly, with no new-card screen.
  /// </summary>
  private void ChainNewUnrevealedCards(Action completion)
  {
    var next = View.GetNextUnrevealedNewPrize();
    if (null != next)
    {
      next.RevealCardInstantly();
      View.MarkAsRevealed(next);
      
      var nextPrizeData = View.GetCachedItemPrizeData(next);
      
      if (!nextPrizeData.Category.Is(ItemCategory.CONSUMABLEITEM))
      {
        var ncvc = ShowNewCardViewController();
        ncvc.SetupQuantities(nextPrizeData.Quantity, nextPrizeData.QuantityOwned, nextPrizeData.QuantityNextLevel);
        ncvc.SetupUnrevealed(nextPrizeData.Name, nextPrizeData.Sprite, GetRarityByColor(nextPrizeData.ColorRarity), nextPrizeData.Level);
      }
    }
    else
    {
      completion?.Invoke();
    }
  }

  /// <summary>
  /// Checks the rarities in a fixed order and returns the first whose border color equals the given
  /// color, or UNKNOWN when none does.
  /// </summary>
  public static ItemRarity GetRarityByColor(Color color)
  {
    if (color == ItemRarity.COMMON.GetUIBorderColor())
    {
      return ItemRarity.COMMON;
    }
    
    if (color == ItemRarity.EPIC.GetUIBorderColor())
    {
      return ItemRarity.EPIC;
    }
    
    if (color == ItemRarity.LEGEND.GetUIBorderColor())
    {
      return ItemRarity.LEGEND;
    }
    
    if (color == ItemRarity.RARE.GetUIBorderColor())
    {
      return ItemRarity.RARE;
    }
    
    if (color == ItemRarity.PRO.GetUIBorderColor())
    {
      return ItemRarity.PRO;
    }

    return ItemRarity.UNKNOWN;
  }

  /// <summary>
  /// The dismiss callback both dismisses and destroys the new controller. The controller is
  /// returned after presenting so the caller can fill it in.
  /// </summary>
  private NewCardViewController ShowNewCardViewController()
  {
    var ncvc = _viewControllerFactory.CreateNewCardViewController();

    ncvc.SetupDismissCallback(() =>
    {
      ncvc.DismissViewController();
      ncvc.Destroy();
    });

    PresentViewController(ncvc);
    return ncvc;
  }
}
