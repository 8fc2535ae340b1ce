/*
 * Parents fixed-attribute cells under the fixed stats root while keeping their local layout.
 */
using Maestro.Metagame;
using UnityEngine;

public class CharacterCardInfoView : ItemCardInfoView
{
	[SerializeField] private Transform _fixedStatsRoot;
	
	public void AddFixedCellView ( FixedAttributeView cell )
	{
		cell.transform.SetParent( _fixedStatsRoot, false );
	}
}
