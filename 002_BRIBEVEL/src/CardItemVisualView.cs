/*
 * Displays one card in a collection. Setup fills the copies, level, image, progress and frame
 * colour. ShowUpgradeInfo swaps the progress panel for the upgrade button with its gold cost, and
 * DisableUpgrade swaps them back. Taps on the upgrade button go to the callback from SetCallback,
 * which must be set first because OnUpgradeClick invokes it without a null check.
 */
using System;
using Maestro;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class CardItemVisualView : MonoBehaviour 
{
	[SerializeField] private Sprite _gemSprite;
	[SerializeField] private Button _upgradeButton;
	[SerializeField] private GameObject _progressPanel;
	[SerializeField] private Image imageProgress;
	[SerializeField] private Image _progressArrow;
	[SerializeField] private Image _upgradeArrow;
	[SerializeField] private Image _itemImage;
	[SerializeField] private Image _priceIcon;
	[SerializeField] private Image _imageFrame;
	[SerializeField] private Text _itemUpgradeText;
	[SerializeField] private Text _itemUpgradeCost;
	[SerializeField] private Text _copiesText;
	[SerializeField] private Text _itemLevel;
	[SerializeField] private GameObject _newPanel;
	
	private Action _upgradeCallback;

	public void SetCallback(Action upgradeCallback)
	{
		_upgradeCallback = upgradeCallback;
	}

	public void SetupNewLabel(bool hasCard)
	{
		// The new badge is shown when the player does not own the card.
		_newPanel.SetActive(!hasCard);
	}

	public void ShowUpgradeInfo(bool canUpgrade, int goldCost)
	{
		_upgradeButton.gameObject.SetActive(true);
		_progressPanel.SetActive(false);
		_itemUpgradeText.color = canUpgrade ? Color.white : UIConstants.RedLabelColor;
		_itemUpgradeCost.color = canUpgrade ? Color.white : UIConstants.RedLabelColor;
		_itemUpgradeCost.text = goldCost.ToString();

		// The arrow animation restarts from its first state only when the upgrade is affordable.
		// Otherwise the animator is disabled and both cost texts are red.
		if (canUpgrade)
		{
			_upgradeArrow.GetComponent<Animator>().enabled = true;
			_upgradeArrow.GetComponent<Animator>().Play(0);
		}
		else
		{
			_upgradeArrow.GetComponent<Animator>().enabled = false;
		}
	}

	public void DisableUpgrade()
	{
		_upgradeButton.gameObject.SetActive(false);
		_progressPanel.SetActive(true);
	}

	public Vector3 GetUpgradeButtonPosition()
	{
		return transform.localPosition + _upgradeButton.transform.localPosition;
	}
	
	public void Setup(int ownedCopies, int levelCopies, int displayLevel, Sprite itemSprite, Color rarityColor)
	{
		// A positive levelCopies means another level can be reached: 3 owned of 10 shows "3/10"
		// and fills 0.3. Zero or less shows "Max" with a full bar.
		if (levelCopies > 0)
		{
			_copiesText.text = string.Format("{0}/{1}", ownedCopies, levelCopies);
		}
		else
		{
			_copiesText.text = "Max";
		}
		
		_itemLevel.text = LocalizationManager.Instance.GetLocalizedString("level_label", displayLevel);
		_itemImage.sprite = itemSprite;
		if (levelCopies > 0)
		{
			imageProgress.fillAmount = (float) ownedCopies / (float) levelCopies;
		}
		else
		{
			imageProgress.fillAmount = 1f;
		}

		_imageFrame.color = rarityColor;
		_progressArrow.GetComponent<Animator>().enabled = false;
	}
	
	public void OnUpgradeClick()
	{
		_upgradeCallback.Invoke();
	}
}
