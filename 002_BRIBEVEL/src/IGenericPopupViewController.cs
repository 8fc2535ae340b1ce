/*
 * Popup controller given a title and message and one or two labelled buttons; closeAction defaults
 * to null.
 */
using System;
using UI;

public interface IGenericPopupViewController : IViewController
{
    void SetupTwoButtons(string leftText, Action leftAction, string rightText, Action rightAction);
    void SetupSingleButton(string text, Action action, Action closeAction = null);
    void Setup(string title, string message);
}
