/*
 * Standalone scene harness for BagOpenView that feeds it five sample prizes, none flagged new, in
 * place of the controller. Space reveals every hidden card, and Backspace clears the view and runs
 * Start again.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagOpenViewTest : MonoBehaviour
{
  [SerializeField] private List<Sprite> cardImages;

  [SerializeField] private Sprite chestImage;

  private bool revealed = false;

  private void Start()
  {
    var view = GetComponent<BagOpenView>();
    view.SetupBag(chestImage);
    // The new-card factory returns null. RevealSingleCard never calls it here, because every
    // sample has IsNewCard set to false.
    view.SetupPrize(new List<BagItemPrizeData>(Data()), () => { return null; }, () =>
    {
      // Like the controller, the first OK press with hidden cards reveals them all and a later
      // press only logs.
      if (view.Revealed() < Data().Length)
      {
        view.RevealAllNotRevealedYet();
      }
      else
      {
        Logger.Log("Quit!");
      }
    });
    view.SetupLeaguePerk("+5% ROOKIE BONUS");
    view.RevealCurrencies(300, 20);
  }

  /// <summary>
  /// Builds a fresh array on each call and reads cardImages 0 to 4, so the list needs at least five
  /// sprites.
  /// </summary>
  private BagItemPrizeData[] Data()
  {
    return new BagItemPrizeData[]
    {
      new BagItemPrizeData("Cool card", cardImages[0], UIConstants.CommonRarityColor, 10, 2, 30, 50, false, new MetagameItemCategory(0)),
      new BagItemPrizeData("Super card", cardImages[1], UIConstants.RareRarityColor, 3, 2, 10, 12, false, new MetagameItemCategory(0)),
      new BagItemPrizeData("Grip card", cardImages[2], UIConstants.EpicRarityColor, 1, 2, 3, 5, false, new MetagameItemCategory(0)),
      new BagItemPrizeData("Negp card", cardImages[3], UIConstants.CommonRarityColor, 10, 2, 30, 50, false, new MetagameItemCategory(0)),
      new BagItemPrizeData("Sabp card", cardImages[4], UIConstants.CommonRarityColor, 10, 2, 30, 50, false, new MetagameItemCategory(0)),
    };
  }

  /// <summary>
  /// GetKey is true on every frame the key is held, so holding Backspace rebuilds the cells each
  /// frame.
  /// </summary>
  private void Update()
  {
    if (Input.GetKey(KeyCode.Space))
    {
      GetComponent<BagOpenView>().RevealAllNotRevealedYet();
    }

    if (Input.GetKey(KeyCode.Backspace))
    {
      GetComponent<BagOpenView>().Clear();
      Start();
    }
  }
}
