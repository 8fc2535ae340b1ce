/*
 * Shows one attribute side by side. Each value is formatted by its own data's displayer, the name
 * comes from the equipped data, and the group is drawn at 0.9 alpha.
 */
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class CompareFixedStatAttributeView : MonoBehaviour
{
	[SerializeField] private Text _comparingAbsoluteValueText;
	[SerializeField] private Text _equippedAbsoluteValueText;
	[SerializeField] private Text _attributeName;
	[SerializeField] private CanvasGroup _canvasGroup;

	public void Setup( CharacterFixedAttributeData comparingData, CharacterFixedAttributeData equippedData )
	{
		_comparingAbsoluteValueText.text = comparingData.GetDisplayValue();
		_equippedAbsoluteValueText.text = equippedData.GetDisplayValue();
		_attributeName.text = equippedData.Name;
		_canvasGroup.alpha = 0.9f;
	}
}
