/// <summary>
/// Item cell observer: an item click passes the cell itself, while an info click does not.
/// </summary>
public interface IItemViewCellObserver
{
    void ItemClicked(
		string itemId,
		ItemType itemType,
		ItemViewCell visual);

    void InfoClicked(string itemId,
					 ItemType itemType);
}
