/*
 * Shows a BagContentView in ranking mode, filled from ShopBagsInfo, with its ranking callback sent
 * to CloseFunction.
 */
using System;
using UI;
using UnityEngine;

public class BagRankingContentViewController : ViewControllerImplementation<BagContentView>
{
  public Action CloseFunction;

  public BagRankingContentViewController(BagContentView viewPrefab, ShopBagsInfo bagsInfo) : base(viewPrefab)
  {
    // CloseFunction is read when the view fires the callback, so it may be assigned after
    // construction.
    View.SetupRankingCallbacks(() => { CloseFunction(); });

    View.SetupForRanking(bagsInfo.cellTitle, bagsInfo.tourName, bagsInfo.totalLoot, bagsInfo.rareNumber,
      bagsInfo.epicNumber, bagsInfo.cellImage);
  }

  public override void Present()
  {
  }

  public override void Dismiss()
  {
  }
}
