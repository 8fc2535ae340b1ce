/*
 * Tour selection screen. Setup passes the tours, trophy counts and callbacks to the TourInfoView
 * list, picks a cell size from the screen aspect ratio and centers cells with padding. Each frame,
 * Update keeps the free-coins element over the second tour's position as the list scrolls. When
 * AnimateBackTo has set a target, Update also scrolls back at a fixed speed until that tour is
 * reached, then snaps to it, clears the target and fires the finish callback.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class TourSelectionView : CanvasView
{
    [SerializeField]
    private CanvasScaler _canvasScaler;
    [SerializeField]
    private TourInfoView toursInfo;
    private Action _backCallback;
    private Action _watchVideoCallback;


    [SerializeField]
    private RectTransform _freeCoinsRect;
    [SerializeField]
    private GameObject _objectFreeCoins;

    /// <summary>
    /// Default cell width in canvas reference units; Setup switches it to 450 on wide screens.
    /// </summary>
    private float _cellSize = 600;
    private float _scrollAnimSpeed = 3000;

    /// <summary>
    /// A value of -1 means no scroll-back is running; Update acts only on values of 0 or more.
    /// </summary>
    private int _backTo = -1;
    private Action _scrollBackFinished;

    public void Setup(bool callAttentionForBeginners, List<TourInfoHolder> tours, Dictionary<string, int> trophiesPerTour, long trophies, Action<TourInfoHolder, TourInfoViewCell> playCallback, Action backCallback, Action watchVideoCallback)
    {
        toursInfo.SetDataset(tours, trophiesPerTour, trophies);
        toursInfo.SetActionWhenPlayPressed(playCallback);
        toursInfo.SetBackCallback(backCallback);

        if (callAttentionForBeginners)
            toursInfo.SetCallAttentionForBeginners();

        _backCallback = backCallback;
        _watchVideoCallback = watchVideoCallback;

        // The free-coins element is shown only when a video callback is supplied.
        if (watchVideoCallback == null)
            _objectFreeCoins.SetActive(false);
        else
            _objectFreeCoins.SetActive(true);

        // A width-to-height ratio of at least 0.74 takes the wide layout: 1536 by 2048 gives 0.75,
        // while 1080 by 1920 gives 0.5625 and keeps 600.
        if ((Screen.width / (float)Screen.height) >= 0.74f)
        {
            toursInfo.SetupForIPad();
            _cellSize = 450;
        }

        // Set after SetupForIPad, so this value replaces the shrunken size that method stored.
        toursInfo.SetCellSize(_cellSize);
        toursInfo.SetupPadding(GetHorizontalLayoutGroupPadding());
    }

    public void SetCurrentTour(int tour)
    {
        toursInfo.SetCurrentTour(tour);
    }

    public void AnimateBackTo(int tour, Action scrollBackFinished)
    {
        // Only stores the target; Update does the scrolling on the following frames.
        _backTo = tour;
        _scrollBackFinished = scrollBackFinished;
    }

    public void OnUIClickOnBackgroud()
    {
        _backCallback.Invoke();
    }

    private int GetHorizontalLayoutGroupPadding()
    {
        // Centers one cell within the reference width: with width 1080 and cell 600, the padding
        // is 240 on each side.
        return (int)((_canvasScaler.referenceResolution.x - _cellSize) / 2);
    }

    public void WatchVideo()
    {
        _watchVideoCallback.Invoke();
    }

    void Update()
    {
        UpdateFreeCoinsPosition();

        if(_backTo >=0)
        {
            ScrollBack();
        }
    }

    private void UpdateFreeCoinsPosition()
    {
        // Keeps the element aligned with tour index 1: its x is that tour's offset plus the
        // current content x, and its y is left unchanged.
        _freeCoinsRect.anchoredPosition = new Vector2(toursInfo.GetDesiredPosition(1) + toursInfo.GetScrollOffset(), _freeCoinsRect.anchoredPosition.y);
    }

    private void ScrollBack()
    {
        // Moves 3000 units per second toward lower scroll positions, which is 50 units per frame
        // at 60 fps.
        toursInfo.IncrementScrollPosition(-Time.deltaTime * _scrollAnimSpeed);

        // Stops once content x reaches minus the target's offset, for example -1240 or higher for
        // tour 2 with size 600 and spacing 20. The snap below then removes any overshoot.
        if(toursInfo.GetScrollOffset() >= -toursInfo.GetDesiredPosition(_backTo))
        {
            toursInfo.SetCurrentTour(_backTo);
            _backTo = -1;
            if(_scrollBackFinished != null)
            {
                _scrollBackFinished();
            }
        }
    }
}
