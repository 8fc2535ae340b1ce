/*
 * Converts item rarities to and from their localized names, string ids and UI colors. GetRarity
 * and GetStringId are inverses over the five named rarities. Any other value maps to UNKNOWN or to
 * an empty string.
 */
using UnityEngine;

internal static class MetagameItemRarityExtensions
{
	public static string GetString(this ItemRarity rarity)
	{
		// Rarities without a case, such as UNKNOWN, return an empty string rather than a localized
		// name.
		string result = string.Empty;
		switch (rarity) {
		case ItemRarity.COMMON:
			result = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("rarity_common_name");
			break;

		case ItemRarity.RARE:
			result = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("rarity_rare_name");
			break;

		case ItemRarity.EPIC:
			result = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("rarity_epic_name");
			break;

		case ItemRarity.PRO:
			result = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("rarity_pro_name");
			break;

		case ItemRarity.LEGEND:
			result = BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("rarity_legend_name");
			break;

		}
		return result;
	}
		
	public static ItemRarity GetRarity(string stringId)
	{
		// Matching is exact and case-sensitive, so "Common" or null gives UNKNOWN.
		ItemRarity rarity = ItemRarity.UNKNOWN;
		if (stringId == "common")
		{
			rarity = ItemRarity.COMMON;
		}
		else if (stringId == "rare")
		{
			rarity = ItemRarity.RARE;
		}
		else if (stringId == "epic")
		{
			rarity = ItemRarity.EPIC;
		}
		else if (stringId == "semipro")
		{
			// The ids are shifted against the enum names: "semipro" means PRO and "pro" means
			// LEGEND, matching GetStringId.
			rarity = ItemRarity.PRO;
		}
		else if (stringId == "pro")
		{
			rarity = ItemRarity.LEGEND;
		}

		return rarity;
	}

	public static string GetStringId(this ItemRarity rarity)
	{
		string result = string.Empty;
		switch (rarity) {
		case ItemRarity.COMMON:
			result = "common";
			break;

		case ItemRarity.RARE:
			result = "rare";
			break;

		case ItemRarity.EPIC:
			result = "epic";
			break;

		case ItemRarity.PRO:
			result = "semipro";
			break;

		case ItemRarity.LEGEND:
			result = "pro";
			break;

		}
		return result;
	}

	public static Color GetUIBorderColor(this ItemRarity rarity)
	{
		// Only COMMON, RARE and EPIC have colors here; PRO, LEGEND and UNKNOWN stay black.
		Color result = Color.black;
		switch (rarity)
		{
			case ItemRarity.COMMON:
				result = UIConstants.CommonRarityColor;
				break;
			
			case ItemRarity.RARE:
				result = UIConstants.RareRarityColor;
				break;
			
			case ItemRarity.EPIC:
				result = UIConstants.EpicRarityColor;
				break;
		}
			
		return result;
	}

	public static Color GetUIColor(this ItemRarity rarity)
	{
		// Same as GetUIBorderColor except for EPIC, which uses EpicLabelRarityColor instead of
		// EpicRarityColor.
		Color result = Color.black;
		switch (rarity)
		{
			case ItemRarity.COMMON:
				result = UIConstants.CommonRarityColor;
				break;

			case ItemRarity.RARE:
				result = UIConstants.RareRarityColor;
				break;

			case ItemRarity.EPIC:
				result = UIConstants.EpicLabelRarityColor;
				break;
		}

		return result;
	}
}
