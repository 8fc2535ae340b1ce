/*
 * A selectable language entry. SetData sets its label, and Select and Deselect swap the button
 * tint between two inspector colors. A press runs the callback from SetCallback, which must be set
 * before the first press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LanguageOptionCell : MonoBehaviour
{
    [SerializeField]
    private Image _buttonImage;
    [SerializeField]
    private Text _languageLabel;
    [SerializeField] 
    private Color _buttonSelectedColor;
    [SerializeField]
    private Color _buttonDeselectedColor;

    private Action _callback;
    
    public void SetCallback(Action callback)
    {
        _callback = callback;
    }

    public void SelectLanguage()
    {
        _buttonImage.color = _buttonSelectedColor;
    }

    public void DeselectLanguage()
    {
        _buttonImage.color = _buttonDeselectedColor;
    }
    
    public void SetData(string text)
    {
        _languageLabel.text = text;
    }
    
    public void OnPressedButton()
    {
        _callback();
    }
}
