/*
 * One tab button in the league tab bar. Select plays the tab-in animation and disables the button
 * so the active tab cannot be clicked again, and Deselect undoes both. SetEnable sets interactable
 * separately, so a tab that is selected and disabled stays unclickable either way.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LeagueMenuTabBarItemView : TabBarItemView
{
    [SerializeField]
    private Image imageIcon;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Button _button;
    [SerializeField]
    private GameObject _enabledButton;
    [SerializeField]
    private GameObject _disabledButton;

    public void Setup(Sprite iconSprite, string name, Action callback)
    {
        Setup(name, callback);
        imageIcon.sprite = iconSprite;
    }

    public void Select()
    {
        animator.Play("TabIn");
        _button.enabled = false;
    }

    public void SelectInitial()
    {
        animator.Play("TabInInitial");
        _button.enabled = false;
    }

    public void Deselect()
    {
        animator.Play("TabOut");
        _button.enabled = true;
    }

    public void SetEnable(bool enabled)
    {
        // Copies the enabled button's position and scale to the disabled overlay so that it covers
        // the button even while the animator moves it.
        _disabledButton.transform.position = _enabledButton.transform.position;
        _disabledButton.transform.localScale = _enabledButton.transform.localScale;
        _button.interactable = enabled;
        _disabledButton.SetActive(!enabled);
    }
}
