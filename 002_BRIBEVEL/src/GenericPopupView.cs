/*
 * A popup canvas with a title, a message, and either a pair of buttons or a single button,
 * depending on which setup method ran last. The setup methods store callbacks, and the click
 * handlers invoke them only when they are non-null. The close button and the background tap are
 * enabled only in single-button mode with a close action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class GenericPopupView : CanvasView 
{
	[SerializeField] Text _textTitle;
	[SerializeField] Text _textMessage; 

	[SerializeField] GameObject _twoButtons;
	[SerializeField] GameObject _singleButton;

 	[SerializeField] Text _textButtonSingle;

	[SerializeField] Text _textButtonLeft;
	[SerializeField] Text _textButtonRight;

	[SerializeField] Button buttonBackgroundClose;
	[SerializeField] Button buttonClose;

	private Action _leftAction;
	private Action _rightAction;
	private Action _singleAction;
	private Action _closeAction;

	/// <summary>
	/// Two-button mode hides the close button but leaves the background close button's interactable
	/// state as it was.
	/// </summary>
	public void SetupTwoButtons(string leftText, Action leftAction, string rightText, Action rightAction)
	{
		_twoButtons.SetActive(true);
		_singleButton.SetActive(false);

		_textButtonLeft.text = leftText;
		_textButtonRight.text = rightText;

		_leftAction = leftAction;
		_rightAction = rightAction;

		buttonClose.gameObject.SetActive(false);
	}

	public void SetupSingleButton(string text, Action action, Action closeAction)
	{
		_twoButtons.SetActive(false);
		_singleButton.SetActive(true);

		_textButtonSingle.text = text;
		_singleAction = action;

		// A null closeAction disables the close button and the background tap but does not clear
		// an earlier _closeAction.
		if(closeAction != null)
		{
			_closeAction = closeAction;
			buttonClose.gameObject.SetActive(true);
			buttonBackgroundClose.interactable = true;
		}
		else
		{
			buttonClose.gameObject.SetActive(false);
			buttonBackgroundClose.interactable = false;
		}
	}

	public void Setup(string title, string message)
	{
		_textTitle.text = title;
		_textMessage.text = message;
	}

	public void OnLeftButtonClick()
	{
		if(_leftAction != null)
		{
			_leftAction();
		}		
	}

	public void OnRightButtonClick()
	{
		if(_rightAction != null)
		{
			_rightAction();
		}
	}

	public void OnSingleButtonClick()
	{
		if(_singleAction != null)
		{
			_singleAction();
		}
	}

	public void OnCloseButtonClick()
	{
		if(_closeAction != null)
		{
			_closeAction();
		}
	}
}
