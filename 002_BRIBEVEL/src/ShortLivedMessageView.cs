/*
 * Canvas view for a brief text message. Setup sets the text, and GetFadeAnimationTime reports when
 * the fade clip fires its DestroyView event, which lets a caller time the removal of the message.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class ShortLivedMessageView : CanvasView
{
    [SerializeField]
    private Text _textMessage;

    [SerializeField]
    private Animator _animator;

    public void Setup(string message)
    {
        _textMessage.text = message;
    }

    public void DestroyView()
    {
        // Unity's overloaded bool check is false for a destroyed object, so a second call does
        // nothing.
        if (gameObject)
        {
            Destroy(gameObject);
        }
    }

    public float GetFadeAnimationTime()
    {
        var clip = FindClipByName("ShortLivedMessageFade");
        // Falls back to the gameplay fade clip when the first name is not found in the controller.
        if (clip == null)
            clip = FindClipByName("GameplayShortLivedMessageFade");
        // Returns the time of the event inside the clip, in seconds, not the length of the clip.
        return FindEventByName("DestroyView", clip).time;
    }

    private AnimationClip FindClipByName(string clipName)
    {
        AnimationClip foundClip = null;
        // Scans every clip without stopping early, so with duplicate names the last match wins;
        // returns null when no name matches.
        for (var index = 0; index < _animator.runtimeAnimatorController.animationClips.Length; index++)
        {
            if (_animator.runtimeAnimatorController.animationClips[index].name.Equals(clipName))
            {
                foundClip = _animator.runtimeAnimatorController.animationClips[index];
            }
        }
        return foundClip;
    }

    private AnimationEvent FindEventByName(string eventName, AnimationClip clip)
    {
        AnimationEvent foundEvent = null;
        // Same scan over the clip's events; the last event whose function name matches is
        // returned.
        for (var index = 0; index < clip.events.Length; index++)
        {
            if (clip.events[index].functionName.Equals(eventName))
            {
                foundEvent = clip.events[index];
            }
        }
        return foundEvent;
    }
}
