/*
 * Looks up Inspector-assigned coin cell assets by id and returns an asset, its sprite or the whole
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopCoinsFactory : MonoBehaviour
{
	[SerializeField]
	private List<MetagameShopCoins> _shopCoins = null;


	/// <summary>
	/// Scans in list order and returns the first exact cellId match, so later duplicates are never
	/// reached. An unknown id returns null, which GetCellSprite passes on as a null sprite.
	/// </summary>
	public MetagameShopCoins  GetCell( string cellId )
	{
		foreach (var cell in _shopCoins)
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

	public List<MetagameShopCoins> GetShopCellList()
	{
		return _shopCoins;
	}
}
