/*
 * Builds the vertical list of division cells with arrow cells between them and scrolls the content
 * to centre a given cell. Setup creates the cells, marks the current league, and slides from the
 * "master" cell to that league. AnimateChangeLeague then chains three steps: the avatar leaves the
 * old cell, the list scrolls, and the avatar appears on the new cell. Setup must run first,
 * because it fills _cells.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class LeagueDivisionsScrollView : RegularView
{
    [SerializeField]
    private GameObject _leagueCellPrefab;
    [SerializeField]
    private GameObject _arrowCellPrefab;
    [SerializeField]
    private RectTransform _content;
    [SerializeField]
    private RectTransform _viewport;

    private IList<LeagueDivisionCellView> _cells;

    public void Setup(IList<LeagueInfoHolder> divisions, string leagueType)
    {
        _cells = SetupInternal(divisions, leagueType);
        FindCellByLeagueType(_cells, leagueType);
        // Needs cells of type "master" and of the given type. If either lookup returns null,
        // ScrollAnimation throws when it reads the cell position.
        ScrollAnimation(FindCellByLeagueType(_cells, "master"), FindCellByLeagueType(_cells, leagueType), () =>{});
    }

    public void AnimateChangeLeague(string fromLeague, string toLeague)
    {
        var oldCell = FindCellByLeagueType(_cells, fromLeague);
        var newCell = FindCellByLeagueType(_cells, toLeague);
        // When the league is unchanged, the avatar that Setup activated is hidden first. The intro
        // animation can then replay from hidden on the same cell.
        if (fromLeague.Equals(toLeague))
        {
            newCell.DeactivatePlayerFrame();
            newCell.ShowPlayerFrameAnimation(null, () => 
            {
            });
        }
        else
        {
            // Each step starts from the previous step's completion, so the scroll begins only
            // after the old avatar has vanished.
            oldCell.DismissPlayerFrameAnimation(() =>
            {
                ScrollAnimation(oldCell, newCell, () =>
                {
                    newCell.ShowPlayerFrameAnimation(null, () =>
                    {
                    });
                });
            });
        }
    }

    /// <summary>
    /// Walks the divisions from last to first, so the last-listed division ends up at the top of
    /// the content. An arrow goes before every cell except the first one placed. For three
    /// divisions the order is d2, arrow, d1, arrow, d0, and the result list keeps the same top-down
    /// order.
    /// </summary>
    private IList<LeagueDivisionCellView> SetupInternal(IList<LeagueInfoHolder> divisions, string currentLeagueType)
    {
        var result = new List<LeagueDivisionCellView>(divisions.Count);
        for (var i = divisions.Count - 1; i >= 0; i--)
        {
            if (i < divisions.Count - 1)
            {
                AddArrowCell();
            }

            if (currentLeagueType.Equals(divisions[i].Type))
            {
                result.Add(AddCurrentDivisionCell(divisions[i], null, DivisionCellClicked));
            }
            else
            {
                result.Add(AddDivisionCell(divisions[i], DivisionCellClicked));
            }
        }

        // Forces a layout pass so that cell positions and sizes are valid for the scroll that
        // follows at once.
        Canvas.ForceUpdateCanvases();
        return result;
    }

    private void DivisionCellClicked(LeagueInfoHolder info)
    {
    }

    private void AddArrowCell()
    {
        GameObject.Instantiate(_arrowCellPrefab, _content.transform);
    }

    private LeagueDivisionCellView AddDivisionCell(LeagueInfoHolder divisionInfo, Action<LeagueInfoHolder> clickedCallback)
    {
        return GameObject.Instantiate(_leagueCellPrefab, _content.transform)
            .GetComponent<LeagueDivisionCellView>()
            .Setup(divisionInfo)
            .SetupClickedCallback(clickedCallback);
    }

    private LeagueDivisionCellView AddCurrentDivisionCell(LeagueInfoHolder divisionInfo, Sprite playerAvatar, Action<LeagueInfoHolder> clickedCallback)
    {
        return GameObject.Instantiate(_leagueCellPrefab, _content.transform)
            .GetComponent<LeagueDivisionCellView>()
            .Setup(divisionInfo)
            .SetupClickedCallback(clickedCallback)
            .ActivatePlayerFrame(playerAvatar);
    }

    /// <summary>
    /// Scans from the end and keeps overwriting the result, so the lowest-index match wins. Returns
    /// null when no cell matches.
    /// </summary>
    private LeagueDivisionCellView FindCellByLeagueType(IList<LeagueDivisionCellView> cells, string type)
    {
        LeagueDivisionCellView result = null;
        for (var i = cells.Count - 1; i >= 0; i--)
        {
            if (type.Equals(cells[i].GetLeagueType()))
            {
                result = cells[i];
            }
        }

        return result;
    }

    /// <summary>
    /// Jumps instantly (duration 0) to centre the from cell, then glides for 0.2 s to centre the to
    /// cell. Completion is called when both tweens finish and must not be null.
    /// </summary>
    private void ScrollAnimation(LeagueDivisionCellView from, LeagueDivisionCellView to, Action completion)
    {
        var initialAnchoredPosition = GetCellCenteringAnchoredPosition(- from.GetCellMedianPosY());
        var finalAnchoredPosition = GetCellCenteringAnchoredPosition(- to.GetCellMedianPosY());
        var sequence = DOTween.Sequence();
        sequence.OnComplete(() => 
        {
            completion();
        });
        sequence.Append(_content.DOAnchorPos(initialAnchoredPosition, 0));
        sequence.Append(_content.DOAnchorPos(finalAnchoredPosition, 0.2f));
    }

    /// <summary>
    /// Example: a cell median of -500 gives a centre of 500. With a 400 viewport, y = 500 - 200 =
    /// 300. A content height of 1000 gives a maximum of 600, so y stays 300. A median of -100 gives
    /// -100, which is clamped to 0.
    /// </summary>
    private Vector2 GetCellCenteringAnchoredPosition(float cellCenterPosY)
    {
        Canvas.ForceUpdateCanvases();
        var viewportHeight = _viewport.rect.height;
        var anchoredPosition = _content.anchoredPosition;
        anchoredPosition.y = cellCenterPosY - 0.5f * viewportHeight;
        return SanitizeContentPosition(anchoredPosition, System.Math.Max(_content.rect.height - viewportHeight, 0));
    }

    /// <summary>
    /// Clamps y into the range 0 to maxYPos. The maximum is 0 when the content is shorter than the
    /// viewport, which pins the list at the top.
    /// </summary>
    private Vector2 SanitizeContentPosition(Vector2 anchoredPosition, float maxYPos)
    {
        if (anchoredPosition.y < 0)
        {
            anchoredPosition.y = 0;
        }
        if (maxYPos < anchoredPosition.y)
        {
            anchoredPosition.y = maxYPos;
        }
        return anchoredPosition;
    }

}
