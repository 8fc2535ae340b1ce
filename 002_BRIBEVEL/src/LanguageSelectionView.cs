/*
 * A language picker screen. It spawns option cells under a content root and switches the
 * change-language button between an enabled and a disabled tint. It passes close and change clicks
 * to the callbacks set through SetCallbacks.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectionView : CanvasView
{
    [SerializeField]
    private LanguageOptionCell _cellPrefab;
    [SerializeField]
    private RectTransform _contentRoot;
    [SerializeField] 
    private Button _changeLanguageButton;
    [SerializeField]
    private Image _changeLanguageButtonImage;
    [SerializeField] 
    private Color _canChangeLanguageColor;
    [SerializeField]
    private Color _cannotChangeLanguageColor;
    
    private Action _closeCallback;
    private Action _changeLanguageCallback;

    public LanguageOptionCell InstantiateCell()
    {
        var newCell = Instantiate(_cellPrefab.gameObject).GetComponent<LanguageOptionCell>();
        // Passing false keeps the cell's local position and scale, so the content root's layout
        // places it rather than its old world position.
        newCell.transform.SetParent(_contentRoot, false);
        return newCell;
    }
    
    public void SetCallbacks(Action changeLanguageCallback, Action closeCallback)
    {
        _changeLanguageCallback = changeLanguageCallback;
        _closeCallback = closeCallback;
    }

    public void SetCanChangeLanguageButton()
    {
        _changeLanguageButton.interactable = true;
        _changeLanguageButtonImage.color = _canChangeLanguageColor;
    }

    public void SetCannotChangeLanguageButton()
    {
        // Interactability and tint change together, so a disabled button also looks disabled.
        _changeLanguageButton.interactable = false;
        _changeLanguageButtonImage.color = _cannotChangeLanguageColor;
    }

    public void ClickedClose()
    {
        _closeCallback();
    }

    public void ClickedChangeLanguage()
    {
        _changeLanguageCallback();
    }
}
