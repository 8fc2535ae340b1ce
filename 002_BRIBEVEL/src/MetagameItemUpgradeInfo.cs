using CustomExtensions;

/// <summary>
/// Cost of upgrading from the level at which this entry sits in the list.
/// </summary>
public class MetagameItemUpgradeInfo
{

	private int _quantity;
	private int _goldCost;

	/// <summary>
	/// Cantidad necesaria de copias para poder usar este item en el nivel indicado.
	/// </summary>
	public int Quantity { get { return _quantity; } }

	/// <summary>
	/// Cantidad de oro necesaria para poder usar este item en el nivel indicado.
	/// </summary>
	public int GoldCost { get { return _goldCost; } }

	public MetagameItemUpgradeInfo() : this(0, 0)
	{

	}

	public MetagameItemUpgradeInfo(SimpleJson.JsonObject upgradeInfoJson)
	{
		int quantity = upgradeInfoJson.Get<int>("quantity");
		// The JSON key "softCost" holds the gold cost.
		int softCost = upgradeInfoJson.Get<int>("softCost");

		Setup(quantity, softCost);
	}

	public MetagameItemUpgradeInfo(int quantity, int goldCost)
	{
		Setup(quantity, goldCost);
	}

	private void Setup(int quantity, int goldCost)
	{
		_quantity = quantity;
		_goldCost = goldCost;	
	}
}
