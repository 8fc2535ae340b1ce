/// <summary>
/// Holds an int bit mask; Is returns true when any bit is shared.
/// </summary>
public class MetagameItemCategory
{
	public int Category { get; set; }

	public MetagameItemCategory(int category)
	{
		Category = category;
	}

	public bool Is(ItemCategory category)
	{
		return (Category & (int)category) != 0;
	}
}
