/*
 * Draws one settings row with a label and a toggle-style button whose background colour and text
 * follow an on/off flag. Clicks are forwarded to the action from SetupCallback. turnOn and turnOff
 * only change the flag and the appearance, so callers decide when to call them and what to
 * persist.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingButtonView : MonoBehaviour
{   
    [SerializeField]
    private Text _lbFunctionName;

    [SerializeField]
    private Text _lbButtonText;

    [SerializeField]
    private Image _buttonBg;

    [SerializeField]
    private Color _onButtonColor;

    [SerializeField]
    private Color _offButtonColor;

    /// <summary>
    /// ButtonClicked invokes this without a null check, so a click before SetupCallback throws.
    /// </summary>
    public Action _btnCallback;

    private bool _active = false;

    public void Setup(string functionName, string buttonText) {
        _lbFunctionName.text = functionName;
        _lbButtonText.text = buttonText;
    }

    public void SetupCallback(Action callback) {
        _btnCallback = callback;
    }

    public void ButtonClicked() {
        _btnCallback();
    }

    public bool isActive() {
        return _active;
    }

    public void turnOn(string buttonText) {
        _active = true;
        _buttonBg.color = _onButtonColor;
        _lbButtonText.text = buttonText;
    }

    public void turnOff(string buttonText) {
        _active = false;
        _buttonBg.color = _offButtonColor;
        _lbButtonText.text = buttonText;
    }
}
