/*
 * A ScriptableObject asset that pairs a message id with a localization key, both exposed as
 * read-only properties.
 */
using UnityEngine;

public class SpeechBubbleData : ScriptableObject
{
	[SerializeField] private string messageId;
	[SerializeField] private string messageLocalizationKey;

	public string MessageId 	{ get { return messageId; } }
	public string MessageLocalizationKey { get { return messageLocalizationKey; } }
}
