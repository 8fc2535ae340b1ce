/*
 * Fills the character comparison view. It casts cwb to CompareCharacterInfoView, creates one
 * compare cell per attribute pair and sets the hand and rarity texts for both sides.
 */
using System.Collections.Generic;
using Maestro.Metagame;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class CompareCharacterInfoViewController : CompareItemViewController
{
	protected CompareCharacterInfoView _view;

	public CompareCharacterInfoViewController(CompareCharacterInfoView viewPrefab, ViewControllerFactory viewControllerFactory) : base(viewPrefab, viewControllerFactory)
	{
		_view = (CompareCharacterInfoView)cwb;
	}
	
	public void SetupCharacterFixedAttributes(List<CharacterFixedAttributeData> comparingItemAtttributes, List<CharacterFixedAttributeData> equippedItemAttributes , ItemRarity equippedItemRarity, ItemRarity comparingItemRarity	)
	{
		SetupFixedStats(comparingItemAtttributes, equippedItemAttributes);
		_view.SetupComparingCardView ( "Right" , comparingItemRarity );
		_view.SetupEquippedCardView ( "Right" , equippedItemRarity );
	}
	
	/// <summary>
	/// Pairs attributes by index, so the equipped list must hold at least as many entries as the
	/// comparing list, or indexing throws ArgumentOutOfRangeException. Extra equipped entries are
	/// ignored, and each cell is parented before Setup runs.
	/// </summary>
	private void SetupFixedStats ( List<CharacterFixedAttributeData> comparingItemAtttributes, List<CharacterFixedAttributeData> equippedItemAttributes )
	{
		for (int i = 0; i < comparingItemAtttributes.Count; ++i)
		{
			var comparingData = comparingItemAtttributes[i];
			var equippedData = equippedItemAttributes[i];
			var cell = _viewControllerFactory.CreateCompareFixedAttributeView();
			_view.AddCompareFixedStatsAttributeView(cell);
			cell.Setup(comparingData, equippedData);
		}
	}
}
