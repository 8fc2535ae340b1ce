/*
 * Looks up Inspector-assigned bag cell assets by id and returns an asset, its sprite or the whole
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBagsFactory : MonoBehaviour
{
	[SerializeField]
	private List<MetagameShopBags> _shopBags = null;


	/// <summary>
	/// Scans in list order and returns the first exact cellId match, so later duplicates are never
	/// reached. An unknown id returns null, which GetCellSprite passes on as a null sprite.
	/// </summary>
	public MetagameShopBags  GetCell( string cellId )
	{
		foreach (var cell in _shopBags)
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

	public List<MetagameShopBags> GetShopCellList()
	{
		return _shopBags;
	}

}
