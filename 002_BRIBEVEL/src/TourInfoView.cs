/*
 * Data source for an EnhancedScroller that lists tours. SetDataset stores the tours and the
 * per-tour trophy counts, registers this object as delegate and reloads; the scroller then calls
 * GetNumberOfCells, GetCellViewSize and GetCellView. Each recycled cell is chosen by IsPractice
 * and reconfigured with the stored callbacks and scale. The position helpers turn a tour index
 * into a scroll offset of index times cell size plus spacing. Values changed after SetDataset
 * reach only cells configured afterwards.
 */
using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

public class TourInfoView : MonoBehaviour, IEnhancedScrollerDelegate
{
    private List<TourInfoHolder> _data;
    [SerializeField]
    private EnhancedScroller myScroller;
    /// <summary>
    /// Keyed by TourId. Having a key marks the tour as unlocked, and the value is the trophy count
    /// shown on that cell.
    /// </summary>
    Dictionary<string, int> _trophiesPerTour;

    [SerializeField]
    private TourInfoViewCell viewCellPrefab;

    [SerializeField]
    private PracticeTourInfoViewCell practiceViewCellPrefab;

    private Action _backPressed;
    private Action<TourInfoHolder, TourInfoViewCell> _playPressed;

    private ScrollRect _scroll;

    private long _playerTrophies;

    private bool _callAttentionForBeginners;
    private float _cellSize;
    private float _cellScale = 1f;

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        TourInfoHolder data = _data[dataIndex];

        if (data.IsPractice)
        {
            // The scroller may return a recycled instance, so every setter below runs on each call
            // to replace the state left from an earlier tour.
            PracticeTourInfoViewCell cellView = scroller.GetCellView(practiceViewCellPrefab) as PracticeTourInfoViewCell;
            cellView.Setup(data);
            cellView.SetActionWhenPlayPressed(_playPressed);
            cellView.SetBackCallback(_backPressed);
            cellView.SetScale(_cellScale);
            return cellView;
        }else{
            TourInfoViewCell cellView = scroller.GetCellView(viewCellPrefab) as TourInfoViewCell;
            int trophies = 0;
            // TryGetValue leaves trophies at 0 for a tour missing from the dictionary, and that
            // tour is then shown locked.
            _trophiesPerTour.TryGetValue(data.TourId, out trophies);
            cellView.Setup(_trophiesPerTour.ContainsKey(data.TourId), _callAttentionForBeginners, trophies,data);
            cellView.SetActionWhenPlayPressed(_playPressed);
            cellView.SetBackCallback(_backPressed);
            cellView.SetScale(_cellScale);
            return cellView;
        }
    }

    public void SetCellSize(float cellSize)
    {
        _cellSize = cellSize;
    }

    public void SetupPadding(int padding)
    {
        // Left and right get the full padding and bottom gets half; with padding 85, integer
        // division makes the bottom 42.
        myScroller.padding.left = padding;
        myScroller.padding.right = padding;
        myScroller.padding.bottom = padding / 2;
    }

    public void SetupForIPad()
    {
        _cellScale = 0.75f;
        // Shrinks the stored size. TourSelectionView calls SetCellSize right after this method,
        // which replaces the value.
        _cellSize = _cellSize * 0.9f;
        var padding = myScroller.padding;
        padding.left = padding.left;
        padding.right = padding.right;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every cell has the same size whatever its index.
        return _cellSize;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        return _data.Count;
    }

    public void SetActionWhenPlayPressed(Action<TourInfoHolder, TourInfoViewCell> playPressed)
    {
        _playPressed = playPressed;
    }

    public void SetBackCallback(Action backCallback)
    {
        _backPressed = backCallback;
    }

    public void SetDataset(List<TourInfoHolder> tours, Dictionary<string,int> trophiesPerTour, long trophies)
    {
        _data = tours;
        // _scroll is fetched here, so SetDataset must run before GetScrollOffset.
        _scroll = GetComponent<ScrollRect>();
        _trophiesPerTour = trophiesPerTour;
        _playerTrophies = trophies;
        myScroller.Delegate = this;
        myScroller.ReloadData();
    }

    public void SetCurrentTour(int tour)
    {
        // The offset of a tour is its index times cell size plus spacing; with size 600, spacing
        // 20 and tour 2, it is 1240.
        myScroller.ScrollPosition = _cellSize * tour + myScroller.spacing * tour;
    }

    public void IncrementScrollPosition(float delta)
    {
        myScroller.ScrollPosition = myScroller.ScrollPosition + delta;
    }

    public void SetCallAttentionForBeginners()
    {
        _callAttentionForBeginners = true;
    }

    public float GetScrollOffset()
    {
        // Horizontal anchored position of the scroll content; TourSelectionView compares it with
        // the negated GetDesiredPosition.
        return _scroll.content.anchoredPosition.x;
    }

    public float GetDesiredPosition(int tour)
    {
        // Same formula as SetCurrentTour, but the value is only returned, not applied.
        return _cellSize * tour +  myScroller.spacing * tour;
    }
}
