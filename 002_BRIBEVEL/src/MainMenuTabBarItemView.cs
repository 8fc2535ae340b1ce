/*
 * One tab bar button with an icon, selection highlight, a coloured badge with text and an optional
 * message bubble, all toggled by the owning tab bar or menu code.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuTabBarItemView : TabBarItemView {
	[SerializeField] Image imageIcon;
	[SerializeField] Image imageSelected;
	[SerializeField] Image imageBadge;
	[SerializeField] Sprite imageBadgeRed;
	[SerializeField] Sprite imageBadgeGreen;
	[SerializeField] Text textBadge;
	[SerializeField] Image imageMsg;
	[SerializeField] Text textMsg;

	public enum BadgeType {
		Green,
		Red,
	}

	public void Setup(Sprite iconSprite, string name, System.Action callback) {
		// The base TabBarItemView setup handles the name and callback; this overload only adds the
		// icon.
		Setup (name, callback);
		imageIcon.sprite = iconSprite;
	}

	public void Select() {
		imageSelected.gameObject.SetActive(true);
		// Selected and deselected states differ only in alpha: 255 when selected, 100 when not.
		imageIcon.color = new Color32(255, 255, 225, 255);
		labelName.color = new Color32(78, 241, 252, 255);
	}

	public void Deselect() {
		imageSelected.gameObject.SetActive(false);
		imageIcon.color = new Color32(255, 255, 225, 100);
		labelName.color = new Color32(78, 241, 252, 100);
	}

	public void ActivateBadge(string text, BadgeType type) {
		imageBadge.gameObject.SetActive(true);
		textBadge.text = text;
		// Picks the badge sprite by colour; the badge text is set regardless of type.
		switch(type) {
			case BadgeType.Green:
				imageBadge.sprite = imageBadgeGreen;
				break;
			case BadgeType.Red:
				imageBadge.sprite = imageBadgeRed;
				break;
		}
	}

	public void DeactivateBadge() {
		imageBadge.gameObject.SetActive(false);
	}

	public void ActivateMessage(string text) {
		imageMsg.gameObject.SetActive(true);
		textMsg.text = text;
	}	

	public void DeactivateMessage() {
		imageMsg.gameObject.SetActive(false);
	}
}
