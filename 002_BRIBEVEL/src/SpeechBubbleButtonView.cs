/*
 * A button that shows a message text; a click passes its stored message id, not the displayed
 * text, to the callback given in Setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpeechBubbleButtonView : MonoBehaviour 
{
	[SerializeField] private Text _message;

	private string _messageId;
	private Action<string> _callback;

	public void Setup(string messageId, string message, Action<string> callback)
	{
		_messageId = messageId;
		_message.text = message;
		_callback = callback;
	}

	public void OnClick()
	{
		_callback.Invoke(_messageId);
	}
}
