/*
 * Scroller cell for an invite button that runs a supplied callback when clicked.
 */
using System;
using EnhancedUI.EnhancedScroller;

public class FriendsInviteButtonCell : EnhancedScrollerCellView
{
    private Action _buttonCallback;

    public FriendsInviteButtonCell SetupCallback(Action buttonCallback)
    {
        _buttonCallback = buttonCallback;
        // Returns the cell so setup can be chained.
        return this;
    }


    public void ButtonClicked()
    {
        // Does nothing when no callback was set.
        _buttonCallback?.Invoke();
    }
}
