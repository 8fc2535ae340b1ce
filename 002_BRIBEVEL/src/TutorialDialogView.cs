/*
 * Shows a tutorial dialog whose text changes in two steps: SetNextText stores the text and fires
 * the Close trigger, and ChangeText later applies that text and fires Open.
 */
using UI;
using System;
using UnityEngine.UI;
using JetBrains.Annotations;
using UnityEngine;

public class TutorialDialogView : CanvasView
{

    [SerializeField]
    private Text _dialogTitle;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private Animator _callAttentionAnimator;

    private Action _onDismissCallback;
    private string _nextText;
    public void Setup(string dialogTitle, Action onDismissCallback)
    {
        _dialogTitle.text = dialogTitle;
        _onDismissCallback = onDismissCallback;
        // The attention animation is switched on each time Setup runs.
        _callAttentionAnimator.SetBool("CallAttention", true);
    }

    public void ChangeText()
    {
        _dialogTitle.text = _nextText;
        _animator.SetTrigger("Open");
    }

    public void SetNextText(string nextText)
    {
        _nextText = nextText;
        _animator.SetTrigger("Close");
    }

    public void SetDismissCallback(Action onDismissCallback)
    {
        _onDismissCallback = onDismissCallback;
    }

    public void OnDismiss()
    {
        // Runs the callback from Setup or from the latest SetDismissCallback.
        _onDismissCallback();
    }

}
