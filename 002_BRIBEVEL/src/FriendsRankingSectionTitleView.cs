/*
 * A scroller cell that shows a section heading. Setup returns the cell itself so GetCellView can
 * return it directly.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class FriendsRankingSectionTitleView : EnhancedScrollerCellView
{
    [SerializeField] private Text _sectionName;

    public FriendsRankingSectionTitleView Setup(string sectionName)
    {
        _sectionName.text = sectionName;
        return this;
    }
}
