/*
 * Shows a name-entry field, hands the typed text or a cancel to callbacks given by its controller
 * through Setup, and pulses the naming-rules panel when a name is rejected.
 */
using System;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 649

public class ChangePlayerNameView : RegularView
{
    [SerializeField]
    private InputField _nameInputField;
    
    [SerializeField]
    private RectTransform _namingRulesRectTransform;

    [SerializeField]
    private Image _imageClose;

    private Action<string> _changeNameCallback;
    private Action _cancelCallback;

    public void Setup(Action<string> changeNameCallback, Action cancelCallback)
    {
        _changeNameCallback = changeNameCallback;
        _cancelCallback = cancelCallback;
    }

    public void SetupInputField(string name)
    {
        _nameInputField.text = name;
        _nameInputField.ActivateInputField();
    }

    /// <summary>
    /// Setup must have run first, because the change callback is called here without a null check.
    /// </summary>
    public void ChangeName()
    {
        _changeNameCallback(_nameInputField.text);
    }

    public void ReinforceNamingRules()
    {
        _namingRulesRectTransform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.4f);
    }

    public void Cancel()
    {
        _cancelCallback();
    }
}
