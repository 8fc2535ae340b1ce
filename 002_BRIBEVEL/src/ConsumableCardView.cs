/*
 * Card cell for a consumable in a deck list: it shows an image, the owned count or an infinity
 * label, and an optional title, and reports clicks with its item info.
 */
using UnityEngine;
using UnityEngine.UI;
public class ConsumableCardView : MonoBehaviour, IDeckItemViewCell
{
    [SerializeField] Image _consumableImage = null;
    [SerializeField] Image _frame = null;
    [SerializeField] Image _titleBackground = null;
    [SerializeField] Text _consumableAmmount = null;
    [SerializeField] Text _infinityLabel = null;
    [SerializeField] Text _titleLabel = null;

    /// <summary>
    /// Click handler type; receives the PlayerItemInfo stored by Setup.
    /// </summary>
    public delegate void CellAction(PlayerItemInfo info);

    CellAction _onClick = null;
    PlayerItemInfo _info = null;

    public void SetCallback(CellAction onClick)
    {
        _onClick = onClick;
    }

    public void Setup(int ownedCopies, Sprite itemSprite, PlayerItemInfo info, bool isConsumable)
    {
        //Setup counter and image
        _consumableAmmount.text = (ownedCopies <= 0) ? "-" : string.Format("{0}", ownedCopies);
        // Zero or fewer copies display "-" and any other count displays as a number, so 3 shows
        // "3". Non-consumables hide the count and show the infinity label instead.
        _consumableAmmount.gameObject.SetActive(isConsumable);
        _infinityLabel.gameObject.SetActive(!isConsumable);
        _consumableImage.sprite = itemSprite;

        //Setup Info
        _info = info;
    }

    public void SetEquipped()
    {
        // Marks the card as equipped by recoloring the frame, count and infinity label in one
        // fixed color, with the title background at alpha 0.59. Nothing in this class reverts it.
        _frame.color = new Color(1.0f, 0.86f, 0.0f);
        _consumableAmmount.color = new Color(1.0f, 0.86f, 0.0f);
        _infinityLabel.color = new Color(1.0f, 0.86f, 0.0f);
        _titleBackground.color = new Color(1.0f, 0.86f, 0.0f, 0.59f);
    }

    public void SetTitle(string title)
    {
        _titleLabel.text = title;
        _titleLabel.gameObject.SetActive(true);
        _titleBackground.gameObject.SetActive(true);
    }

    public void OnItemClicked()
    {
        // Invokes the handler directly, so SetCallback must run before the first click, and Setup
        // must run for _info to be set.
        _onClick(_info);
    }

    public void FoldButtons() { }
    /// <summary>
    /// Explicit interface member that returns the component's own GameObject.
    /// </summary>
    GameObject IDeckItemViewCell.gameObject
    {
        get
        {
            return this.gameObject;
        }
    }
}
