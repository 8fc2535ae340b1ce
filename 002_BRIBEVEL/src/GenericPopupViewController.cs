/*
 * A thin controller over GenericPopupView. Present and Dismiss do nothing, and the setup calls
 * forward unchanged. closeAction defaults to null, so single-button popups get no close control
 * unless one is given.
 */
using System;
using UI;

public class GenericPopupViewController : ViewControllerImplementation<GenericPopupView>, 
										  IGenericPopupViewController
{
	public GenericPopupViewController(GenericPopupView viewPrefab) : base(viewPrefab)
	{	
	}

	public override void Present()
	{
	}

	public override void Dismiss()
	{	
	}

	public void SetupTwoButtons(string leftText, Action leftAction, string rightText, Action rightAction)
	{
		_view.SetupTwoButtons(leftText, leftAction, rightText, rightAction);
	}

	public void SetupSingleButton(string text, Action action, Action closeAction = null)
	{
		_view.SetupSingleButton(text, action, closeAction);
	}	

	public void Setup(string title, string message)
	{
		_view.Setup(title, message);
	}
}
