/*
 * Exposes a tab name and icon sprite set in the Inspector; both stay null until assigned.
 */
using UnityEngine;

public class LockedShopView : UI.RegularView
{
    [SerializeField]
    private string _tabName = null;
    [SerializeField]
    private Sprite _tabIcon = null;

    public string GetName()
    {
        return _tabName;
    }

    public Sprite GetIcon()
    {
        return _tabIcon;
    }
}
