/*
 * Builds a tab bar by instantiating the item prefab under the root panel and keeps the created
 * item views in a list, so later select, deselect and lookup calls address tabs by the order they
 * were added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuTabBarView : MonoBehaviour {

	[SerializeField] RectTransform rootPanel;
	[SerializeField] GameObject itemPrefab;
    IList<MainMenuTabBarItemView> _tabViews;

	void Awake () {
        _tabViews = new List<MainMenuTabBarItemView>();
	}

	public GameObject AddTab(Sprite iconSprite, string name, System.Action callback) {
		GameObject itemObj = GameObject.Instantiate<GameObject>(itemPrefab, rootPanel.transform);
		var itemView = itemObj.GetComponent<MainMenuTabBarItemView>();
        // A tab's index is its position in this list, counting from 0 in order of AddTab calls.
        _tabViews.Add(itemView);
        itemView.Setup(iconSprite, name, callback);
		return itemObj;
	}

	public void SelectTab(int index) {
        _tabViews[index].Select();
	}

	public void DeselectTab(int index) {
        _tabViews[index].Deselect();
	}

	public MainMenuTabBarItemView GetItemViewAtIndex(int index) {
        return _tabViews[index];
    }
}
