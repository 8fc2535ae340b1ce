/*
 * A tab button that swaps two configured colours between its text and background to show the
 * active or inactive state, and forwards clicks to an optional callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingsTabButtonView : MonoBehaviour
{
    [SerializeField]
    private Text _buttonText;

    [SerializeField]
    private Image _buttonImage;

    [SerializeField]
    private Color _lightColor;

    [SerializeField]
    private Color _darkColor;

    private Action _clickCallback;

    public void Setup(string tabName, Action clickCallback) {
        _buttonText.text = tabName;
        _clickCallback = clickCallback;
    }

    public void SetInactiveTab() {
        _buttonText.color = _darkColor;
        _buttonImage.color = _lightColor;
    }

    public void SetActiveTab() {
        _buttonText.color = _lightColor;
        _buttonImage.color = _darkColor;
    }

    public void TabClicked() {
        // Unlike the other buttons here, a click before Setup is ignored instead of failing.
        if (_clickCallback != null) {
            _clickCallback();
        }
    }
}
