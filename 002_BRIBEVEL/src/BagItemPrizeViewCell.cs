/*
 * One prize card on the bag-opening screen, with a face-down back and a face-up front holding the
 * item's name, rarity, level, earned amount and level-up progress. SetupQuantities has to run
 * before the public SetupUnrevealed, because that method reads the cached quantities to fill the
 * earned label and the progress bar. The card then waits face down. RevealCardAnimated flips it by
 * shrinking the back to zero width and growing the front, then counts the numbers up through
 * AnimateAmount. RevealCardInstantly jumps straight to the same end state. Clicks reach the owner
 * through RevealCallback and the stored callback.
 */
using System;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class BagItemPrizeViewCell : MonoBehaviour
{
  [SerializeField] private Text labelQuantityEarned;

  [SerializeField] private Text labelName;

  [SerializeField] private Text labelLevel;

  [SerializeField]
  private Text labelQuantity;

  [SerializeField] private Text labelRarity;

  [SerializeField] private Image imageProgress;

  [SerializeField] private Image imageItem;

  [SerializeField] private Image imageArrow;

  [SerializeField] private Image imageFrame;

  [SerializeField] private Image imageBack;

  [SerializeField] private RectTransform transformCardBack;

  [SerializeField] private RectTransform transformCardFront;

  /// <summary>
  /// Run by RevealCallback; while no callback has been set, a click on the card does nothing.
  /// </summary>
  private Action _revealOnClickCallback;

  /// <summary>
  /// Cached by SetupQuantities. The count-up runs from _quantityOwned to _quantityOwned +
  /// _quantityEarned, so _quantityOwned is the count before this prize is added.
  /// </summary>
  private int _quantityEarned;
  private int _quantityOwned;
  private int _quantityNextLevel;

  /// <summary>
  /// Only stores values. They appear on screen when SetupUnrevealed, AnimateAmount or
  /// ShowAmountInstantly runs next.
  /// </summary>
  public void SetupQuantities(int quantityEarned, int quantityOwned, int quantityNextLevel)
  {
    _quantityEarned = quantityEarned;
    _quantityOwned = quantityOwned;
    _quantityNextLevel = quantityNextLevel;
  }

  public void SetupUnrevealed(string name, Sprite sprite, ItemRarity rarity, int level)
  {
    imageItem.sprite = sprite;

    // Frame and back take the rarity color here; SetupColor can overwrite both later.
    imageFrame.color = rarity.GetUIColor();
    imageBack.color = rarity.GetUIColor();

    labelQuantityEarned.text = $"x{_quantityEarned.ToString()}";
    labelName.text = name;
    labelLevel.text = $"Level {level}";
    labelRarity.text = rarity.GetString();
    labelRarity.color = rarity.GetUIColor();

    // Shows the count before the prize: owned 30 with 50 needed gives "30/50" and a fill of 0.6.
    UpdateProgress(_quantityOwned, _quantityNextLevel);

    // Hides the front and the labels that appear on reveal. The back's active state is left as it
    // is.
    SetupUnrevealed();
  }

  /// <summary>
  /// Must run after SetupUnrevealed, or that call's rarity colors replace this color.
  /// </summary>
  public void SetupColor(Color color)
  {
    imageBack.color = color;
    imageFrame.color = color;
  }

  public void SetRevealOnClickCallback(Action revealOnClickCallback)
  {
    _revealOnClickCallback = revealOnClickCallback;
  }

  /// <summary>
  /// The three tweens are joined, so they run side by side over 0.5 s. With earned 10, owned 30 and
  /// 50 needed, the earned label counts x0 to x10, the quantity label 30/50 to 40/50, and the fill
  /// 0.6 to 0.8. The completion callback is appended, so it runs only after all three finish.
  /// </summary>
  public void AnimateAmount(Action completion = null)
  {
    var sequenceQuantity = DOTween.Sequence();

    sequenceQuantity.Join(DOTween.To(() => { return 0; }, (amount) => { labelQuantityEarned.text = $"x{amount}"; },
      _quantityEarned, 0.5f));
    sequenceQuantity.Join(DOTween.To(() => { return _quantityOwned; },
      (amount) => { labelQuantity.text = $"{amount}/{_quantityNextLevel}"; }, _quantityOwned + _quantityEarned, 0.5f));
    sequenceQuantity.Join(DOTween.To(() => { return _quantityOwned; },
      (amount) => { UpdateProgress(amount, _quantityNextLevel); }, _quantityOwned + _quantityEarned, 0.5f));

    if (completion != null)
    {
      sequenceQuantity.AppendCallback(() => { completion(); });
    }
  }

  public void RevealCallback()
  {
    _revealOnClickCallback?.Invoke();
  }

  /// <summary>
  /// Final values with no tween, matching the end state of AnimateAmount; used by
  /// RevealCardInstantly.
  /// </summary>
  private void ShowAmountInstantly()
  {
    labelQuantityEarned.text = $"x{_quantityEarned}";
    labelQuantity.text = $"{(_quantityOwned + _quantityEarned)}/{_quantityNextLevel}";
    UpdateProgress(_quantityOwned + _quantityEarned, _quantityNextLevel);
  }

  private void SetupUnrevealed()
  {
    transformCardFront.gameObject.SetActive(false);
    labelQuantityEarned.gameObject.SetActive(false);
    labelName.gameObject.SetActive(false);
    labelRarity.gameObject.SetActive(false);
  }

  public void RevealCardAnimated(Action completion = null)
  {
    transformCardFront.gameObject.SetActive(true);
    // The front starts at zero width so the second half of the flip can grow it back to 1.
    transformCardFront.localScale = new Vector3(0, transformCardFront.localScale.y, transformCardFront.localScale.z);
    labelQuantityEarned.gameObject.SetActive(false);
    labelName.gameObject.SetActive(false);
    labelRarity.gameObject.SetActive(false);

    var sequenceFlip = DOTween.Sequence();

    // Back shrinks over 0.2 s, is deactivated, then the front grows over 0.2 s. The labels and
    // count-up start about 0.4 s after the call.
    sequenceFlip.Join(transformCardBack.DOScaleX(0, 0.2f));
    sequenceFlip.AppendCallback(() => { transformCardBack.gameObject.SetActive(false); });
    sequenceFlip.Append(transformCardFront.DOScaleX(1, 0.2f));
    // Labels appear only once the front is fully open, so they never show during the flip.
    sequenceFlip.AppendCallback(() =>
    {
      labelQuantityEarned.gameObject.SetActive(true);
      labelName.gameObject.SetActive(true);
      labelRarity.gameObject.SetActive(true);
      // The completion passes through to AnimateAmount, so it fires at the end of the count-up,
      // roughly 0.9 s after the reveal began.
      AnimateAmount(completion);
    });
  }

  /// <summary>
  /// Same end state as the animated path: front at full scale, back hidden, labels shown, amounts
  /// at owned + earned.
  /// </summary>
  public void RevealCardInstantly()
  {
    transformCardFront.localScale = new Vector3(1, 1, 1);
    transformCardFront.gameObject.SetActive(true);
    labelQuantityEarned.gameObject.SetActive(true);
    labelName.gameObject.SetActive(true);
    labelRarity.gameObject.SetActive(true);
    transformCardBack.gameObject.SetActive(false);
    ShowAmountInstantly();
  }

  /// <summary>
  /// Ready means owned has reached the next-level count. For example, 40/50 stays blue with the
  /// arrow Animator disabled, while 50/50 turns green and enables and plays the arrow Animator.
  /// </summary>
  private void UpdateProgress(int quantityOwned, int quantityNextLevel)
  {
    var levelReady = quantityOwned >= quantityNextLevel;

    // A next-level count of 0 or less shows "Max level" and leaves fill, colors and arrow
    // untouched; this check also keeps the division below from dividing by zero.
    if (quantityNextLevel > 0)
    {
      labelQuantity.text = $"{quantityOwned}/{quantityNextLevel}";
      // The ratio can exceed 1 when owned is above the target, e.g. 60/50 gives 1.2.
      imageProgress.fillAmount = (float) quantityOwned / quantityNextLevel;
      imageProgress.color = levelReady ? UIConstants.UpgradeReadyGreenColor : UIConstants.UpgradeProgressBlueColor;
      imageArrow.color = levelReady ? UIConstants.UpgradeReadyGreenColor : UIConstants.UpgradeProgressBlueColor;

      if (levelReady)
      {
        imageArrow.GetComponent<Animator>().enabled = true;
        imageArrow.GetComponent<Animator>().Play(0);
      }
      else
      {
        imageArrow.GetComponent<Animator>().enabled = false;
      }
    }
    else
    {
      labelQuantity.text = "Max level";
    }
  }
}
