/*
 * Button for one friends provider: Setup fills in its name and icon and stores the action the
 * button runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendsProviderButtonView : MonoBehaviour
{
    [SerializeField] private Text _providerName;
    [SerializeField] private Image _providerIcon;

    private Action _buttonClicked;

    public void Setup(string providerName, Sprite providerIcon, Action buttonClicked)
    {
        _providerName.text = providerName;
        _providerIcon.sprite = providerIcon;
        _buttonClicked = buttonClicked;
    }

    public void ButtonClicked()
    {
        // Clicking before Setup does nothing.
        _buttonClicked?.Invoke();
    }
}
