/*
 * Holds a serialized list of gem shop cells; GetCell returns the first cell whose cellId matches,
 * or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class GemsPromotionFactory : MonoBehaviour
{
	[SerializeField] List<MetagameShopGems> _gemsPromotions = null;

    public MetagameShopGems GetCell(string cellId)
	{
		foreach (var cell in _gemsPromotions)
		{
			if (cell.cellId == cellId)
			{
				return cell;
			}
		}

		return null;
	}

    public List<MetagameShopGems> GetPromotionCellList()
    {
        return _gemsPromotions;
    }
}
