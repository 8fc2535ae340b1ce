/*
 * Comparison view for two characters. Each side shows a dominant-hand text and its rarity name in
 * the rarity's UI colour. Compare attribute cells are parented under the fixed stats root and keep
 * their local layout.
 */
using Maestro.Metagame;
using UnityEngine;
using UnityEngine.UI;

public class CompareCharacterInfoView : CompareItemInfoView
{
	[SerializeField] private Text _comparingCharacterDominantHandText;
	[SerializeField] private Text _equippedCharacterDominantHandText;
	[SerializeField] private Text _equippedCharacterRarityText;
	[SerializeField] private Text _comparingCharacterRarityText;
	[SerializeField] private Transform _fixedStatsRoot;
	
	/// <summary>
	/// The equipped and comparing sides are filled the same way; only the target labels differ.
	/// </summary>
	public void SetupEquippedCardView(string handText, ItemRarity rarity)
	{
		_equippedCharacterDominantHandText.text = handText;
		_equippedCharacterRarityText.text = MetagameItemRarityExtensions.GetString(rarity);
		_equippedCharacterRarityText.color = MetagameItemRarityExtensions.GetUIColor(rarity);
	}

	public void SetupComparingCardView(string handText , ItemRarity rarity)
	{
		_comparingCharacterDominantHandText.text = handText;
		_comparingCharacterRarityText.text = MetagameItemRarityExtensions.GetString(rarity);
		_comparingCharacterRarityText.color = MetagameItemRarityExtensions.GetUIColor(rarity);
	}
	
	public void AddCompareFixedStatsAttributeView( CompareFixedStatAttributeView cell )
	{
		cell.transform.SetParent( _fixedStatsRoot, false );
	}
}
