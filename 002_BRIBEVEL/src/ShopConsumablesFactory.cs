/*
 * Looks up Inspector-assigned consumable cell assets by id and returns an asset, its image sprite
 * or the whole list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopConsumablesFactory : MonoBehaviour
{
	[SerializeField]
	private List<MetagameShopConsumables> _shopConsumables = null;


	/// <summary>
	/// Scans in list order and returns the first exact cellId match, so later duplicates are never
	/// reached. An unknown id returns null, which GetCellSprite passes on as a null sprite.
	/// </summary>
	public MetagameShopConsumables  GetCell( string cellId )
	{
		foreach (var cell in _shopConsumables)
		{
			if(cell.cellId == cellId) 
				return cell;
		}
		
		return null;
	}
	
	public Sprite GetCellSprite( string cellId )
	{
		var cell = GetCell (cellId);
		if (cell != null) {
			return cell.cellImage;
		}
		else {
			return null;
		}
	}

	public List<MetagameShopConsumables> GetShopCellList()
	{
		return _shopConsumables;
	}
}
