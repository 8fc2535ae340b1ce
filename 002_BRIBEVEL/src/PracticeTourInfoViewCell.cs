/*
 * Scroller cell for a practice tour entry. Setup fills the highscore label from a new
 * PlayerHighscore lookup and caches the cell's RectTransform, which SetScale and Update then use
 * to hold the scale every frame. Press handlers forward to callbacks that the owning list injects,
 * and the play callback gets null as its cell argument.
 */
using System;
using EnhancedUI.EnhancedScroller;
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class PracticeTourInfoViewCell : EnhancedScrollerCellView
{
    [SerializeField]
    private Text _textHighscore;

    private TourInfoHolder _tourInfo;
    private Action _backCallback;
    private Action<TourInfoHolder, TourInfoViewCell> _tourClicked;

    private RectTransform _root;
    private Vector3 _scale;

    public void Setup(TourInfoHolder tourInfo)
    {
        _tourInfo = tourInfo;
        _textHighscore.text = LocalizationManager.Instance.GetLocalizedString("main_menu_highscore", new PlayerHighscore().GetHighscore().ToString());
        // _root must be set here before SetScale or Update run, because both write to its
        // localScale.
        _root = this.gameObject.GetComponent<RectTransform>();
    }

    public void SetActionWhenPlayPressed(Action<TourInfoHolder, TourInfoViewCell> playPressed)
    {
        _tourClicked = playPressed;
    }

    public void SetBackCallback(Action backCallback)
    {
        _backCallback = backCallback;
    }

    public void PressedTour()
    {
        // Passes null as the cell and does no lock check, unlike the regular tour cell.
        _tourClicked.Invoke(_tourInfo, null);
    }

    public void PressedBackground()
    {
        if(_backCallback != null)
            _backCallback();
    }

    void Update()
    {
        // Reapplies the stored scale every frame, so any other change to localScale is overwritten
        // on the next Update.
        _root.localScale = _scale;
    }

    public void SetScale(float scale)
    {
        _scale = new Vector3(scale, scale, scale);
        _root.localScale = _scale;
    }
}
