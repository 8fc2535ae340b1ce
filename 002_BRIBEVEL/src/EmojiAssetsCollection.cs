/*
 * Holds inspector-assigned lists of emoji and speech bubble data and finds entries by id with a
 * linear scan.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmojiAssetsCollection : MonoBehaviour
{
    [SerializeField]
    private List<EmojiData> _emojiData;
    [SerializeField]
    private List<SpeechBubbleData> _speechBubbleData;

    /// <summary>
    /// Returns the list itself, so changes a caller makes alter the collection.
    /// </summary>
    public List<EmojiData> GetAllEmojiData()
    {
        return _emojiData;
    }

    /// <summary>
    /// The first entry with a matching id wins, so later duplicates are never returned. Null comes
    /// back when nothing matches.
    /// </summary>
    public EmojiData GetEmojiData(string emojiId)
    {
        foreach(var data in _emojiData)
        {
            if(data.EmojiId == emojiId)
            {
                return data;
            }
        }
        return null;
    }

    public List<SpeechBubbleData> GetAllSpeechBubbleData()
    {
        return _speechBubbleData;
    }

    public SpeechBubbleData GetSpeechBubbleData(string speechBubbleId)
    {
        foreach (var data in _speechBubbleData)
        {
            if (data.MessageId == speechBubbleId)
            {
                return data;
            }
        }
        return null;
    }
}
