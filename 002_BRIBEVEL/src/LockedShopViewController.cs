/*
 * Tab-bar controller for a LockedShopView: presenting, dismissing and tab-item setup do nothing,
 * the label comes from localization and the icon comes from the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;
using BRIBEVEL.Modules;

public class LockedShopViewController : TabBarItemViewController<LockedShopView>, IMainMenuTabBarItemViewController
{
    public LockedShopViewController(LockedShopView viewPrefab) : base(viewPrefab)
    {
    }

    override public void Present()
    {
    }

    override public void Dismiss()
    {
    }

    public void SetupTabItemView(MainMenuTabBarItemView tabItemView)
    {
    }

    public string GetName()
    {
        // The label is read under "tab_shop_label", not from the view's serialized tab name.
        return LocalizationManager.Instance.GetLocalizedString("tab_shop_label");
    }

    public Sprite GetIcon()
    {
        return View.GetIcon();
    }
}
