/*
 * Renders one item card in a collection grid, either unlocked with level, progress and buttons, or
 * locked with the tour that unlocks it. Each setup call rewrites the cell's visuals and click
 * listeners, so a reused cell carries nothing over. Equipped deck cards report clicks to the
 * observer, which then calls UnfoldButtons or FoldButtons. ShowUpgradeButton decides which of the
 * two hidden buttons those calls reveal. The info and upgrade buttons start collapsed to zero
 * height and are scaled in and out with short tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BRIBEVEL.Modules;

public class ItemViewCell : CollectionViewCell, IDeckItemViewCell {

    /// <summary>
    /// Seconds taken by each fold or unfold tween.
    /// </summary>
    const float _buttonAnimationDuration = 0.2f;

    #region Editor Variables

    [SerializeField] Text labelItemLevel;
    [SerializeField] Text labelItemQuantity;

    [SerializeField] RectTransform panelLocked;
    [SerializeField] RectTransform panelInfoUnlocked;

    [SerializeField] Image lockedItemTypeShadow;
    [SerializeField] Image imageProgress;
    [SerializeField] Image imageItem;
    [SerializeField] Image imageBackBg;
    [SerializeField] Image imageArrow;
    [SerializeField] Image imageArrowOnUpgradeButton;
    [SerializeField] Image imageFrame;

    [SerializeField] Image imageEquipped;

    [SerializeField] Button buttonCard;
    [SerializeField] Button buttonInfo;
    [SerializeField] Button buttonUpgrade;

    [SerializeField] Text labelUnlocksAt;
    [SerializeField] Text labelTour;
    [SerializeField] Text labelCostUpgrade;
    [SerializeField] Text labelUpgrade;

    [SerializeField] Image imageNew;

    #endregion

    #region Variables

    /// <summary>
    /// Receives every click, so it must be set before any click arrives.
    /// </summary>
    IItemViewCellObserver _observer;

    string _itemId;
    ItemType _type;
    /// <summary>
    /// Picks the upgrade button over the info button when folding or unfolding.
    /// </summary>
    bool _showUpgradeButton;

    /// <summary>
    /// Set as soon as a fold or unfold tween starts, not when it ends.
    /// </summary>
    bool _expanded;

    #endregion

    #region API

    #region Public Methods

    public void SetObserver(IItemViewCellObserver observer) {
        _observer = observer;
    }

    public void SetupUnlocked(string itemId, string itemName, Sprite image, int level, Color rarityColor, int quantityOwned, int quantityNextLevel, bool equipped, ItemType type, bool isDeck, bool isNew) {
        // Resets the expanded flag because the cell may be reused for another item.
        _expanded = false;

        _itemId = itemId;
        _type = type;

        labelItemLevel.text = LocalizationManager.Instance.GetLocalizedString("level_label", level);
        labelItemLevel.gameObject.SetActive(true);
        imageItem.gameObject.SetActive(true);
        imageFrame.gameObject.SetActive(true);
        panelInfoUnlocked.gameObject.SetActive(true);
        imageBackBg.gameObject.SetActive(true);

        imageItem.sprite = image;

        imageFrame.color = rarityColor;

        SetUnlocked();

        if (quantityNextLevel > 0) {
            labelItemQuantity.text = string.Format("{0}/{1}", quantityOwned, quantityNextLevel);
            // The float cast avoids integer division: 3 of 10 fills 0.3, whereas 3/10 as ints
            // would give 0.
            imageProgress.fillAmount = quantityOwned / (float)quantityNextLevel;
        } else {
            // A quantityNextLevel of zero or less means max level, so the arrow animation stops.
            imageArrow.GetComponent<Animator>().enabled = false;
            labelItemQuantity.text = "Max level";
        }
        // Removes listeners from earlier setups so a reused cell does not fire several handlers.
        ClearButtonListeners();
        if (equipped && isDeck) {
            // Only equipped cards in the deck expand through the observer; every other card opens
            // info on a single tap.
            buttonCard.onClick.AddListener(OnItemClick);
            buttonInfo.onClick.AddListener(OnInfoClicked);
            buttonUpgrade.onClick.AddListener(OnUpgradeClicked);
        } else {
            buttonCard.onClick.AddListener(OnInfoClicked);
        }

        imageEquipped.gameObject.SetActive(false);
        // The equipped badge stays hidden for deck cards and whenever the new badge is shown.
        if (equipped && !isDeck && !isNew) {
            imageEquipped.gameObject.SetActive(true);
        }

        imageNew.gameObject.SetActive(isNew);

        // Collapses both buttons, whatever was shown before.
        FoldEverything();
    }

    public void ShowUpgradeButton(int goldCost, bool hasEnoughGold) {
        _showUpgradeButton = true;
        labelCostUpgrade.text = goldCost.ToString();

        imageProgress.color = UIConstants.UpgradeReadyGreenColor;
        imageArrow.color = UIConstants.UpgradeReadyGreenColor;
        // Without enough gold, both upgrade labels turn red and the arrow animations stop.
        labelUpgrade.color = hasEnoughGold ? Color.white : UIConstants.RedLabelColor;
        labelCostUpgrade.color = hasEnoughGold ? Color.white : UIConstants.RedLabelColor;

        if (hasEnoughGold) {
            imageArrowOnUpgradeButton.GetComponent<Animator>().enabled = true;
            imageArrowOnUpgradeButton.GetComponent<Animator>().Play(0);
            imageArrow.GetComponent<Animator>().enabled = true;
            imageArrow.GetComponent<Animator>().Play(0);
        } else {
            imageArrowOnUpgradeButton.GetComponent<Animator>().enabled = false;
            imageArrow.GetComponent<Animator>().enabled = false;
        }
    }

    public void HideUpgradeButton() {
        _showUpgradeButton = false;
        // Returns the bar and arrow to the blue progress colour.
        imageProgress.color = UIConstants.UpgradeProgressBlueColor;
        imageArrow.color = UIConstants.UpgradeProgressBlueColor;
        imageArrow.GetComponent<Animator>().enabled = false;
    }

    public void SetupInventoryLocked(string itemId, ItemType type, int tourNumber, Sprite lockedItemShadow) {
        _expanded = false;
        _itemId = itemId;
        _type = type;

        lockedItemTypeShadow.sprite = lockedItemShadow;

        imageProgress.gameObject.SetActive(false);
        // Hides the progress bar and every unlocked element, leaving only the lock panel and tour
        // text.
        panelLocked.gameObject.SetActive(true);

        imageEquipped.gameObject.SetActive(false);

        imageNew.gameObject.SetActive(false);

        labelItemLevel.gameObject.SetActive(false);
        imageItem.gameObject.SetActive(false);
        imageFrame.gameObject.SetActive(false);
        panelInfoUnlocked.gameObject.SetActive(false);
        imageBackBg.gameObject.SetActive(false);

        labelTour.text = LocalizationManager.Instance.GetLocalizedString("tour_label", tourNumber);
        labelUnlocksAt.text = LocalizationManager.Instance.GetLocalizedString("card_unlocks_at");
        // No listeners are added back, so a locked card ignores clicks.
        ClearButtonListeners();
    }

    public bool IsExpanded() {
        return _expanded;
    }

    public void OnItemClick() {
        // Passes the cell itself so the observer can fold or unfold it.
        _observer.ItemClicked(_itemId, _type, this);
    }

    public void UnfoldButtons() {
        if (_showUpgradeButton) {
            // Only one button moves, chosen by _showUpgradeButton.
            buttonUpgrade.transform.DOScaleY(1.0f, _buttonAnimationDuration);
        } else {
            buttonInfo.transform.DOScaleY(1.0f, _buttonAnimationDuration);
        }
        _expanded = true;
    }

    public void FoldButtons() {
        if (_showUpgradeButton) {
            buttonUpgrade.transform.DOScaleY(0.0f, _buttonAnimationDuration);
        } else {
            buttonInfo.transform.DOScaleY(0.0f, _buttonAnimationDuration);
        }
        _expanded = false;
    }

    #endregion

    #region Private Methods

    void FoldEverything() {
        buttonUpgrade.transform.DOScaleY(0.0f, _buttonAnimationDuration);
        buttonInfo.transform.DOScaleY(0.0f, _buttonAnimationDuration);
    }

    public void OnUpgradeClicked() {
        // Reports InfoClicked, the same call OnInfoClicked makes.
        _observer.InfoClicked(_itemId, _type);
    }

    public void OnInfoClicked() {
        _observer.InfoClicked(_itemId, _type);
    }

    void ClearButtonListeners() {
        buttonCard.onClick.RemoveAllListeners();
        buttonInfo.onClick.RemoveAllListeners();
        buttonUpgrade.onClick.RemoveAllListeners();
    }

    void SetUnlocked() {
        // Shows the progress bar and hides the lock panel; SetupInventoryLocked does the reverse.
        imageProgress.gameObject.SetActive(true);
        panelLocked.gameObject.SetActive(false);
    }

    #endregion

    #endregion

}
