/*
 * Builds a short, non-recycling ranking list around a player's new position and animates the
 * player's row moving up to it. SetRankingInfo instantiates a cell for every row within ten ranks
 * of the new position, plus the player's row, records each row's vertical offset and scrolls the
 * content to the new position. StartSwapAnimation then runs as a coroutine. It freezes scrolling
 * and layout, flies the old rank's row to the new rank's slot, and slides each row in between down
 * one slot, relabelling it when its tween ends. Both steps find cells by rank through _cellMap, so
 * SetRankingInfo has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;

public class LeagueRankingUpScrollView : MonoBehaviour
{
    [SerializeField]
    private LeagueRankingViewCell _cellPrefab;

    [SerializeField]
    private ScrollRect _scroller;

    private IList<LeaguePlayerEntry> _entries;
    private int _promotionZoneSize;
    private int _demotionZoneSize;

    private Dictionary<int, LeagueRankingViewCell> _cellMap;
    private int _oldPos;
    private int _newPos;

    private int _instantiatedCellsCount;

    private Dictionary<int, float> _anchoredPositions;

    void Awake()
    {
        _anchoredPositions = new Dictionary<int, float>();
        _cellMap = new Dictionary<int, LeagueRankingViewCell>();
        _entries = new List<LeaguePlayerEntry>();
    }

    public void SetRankingInfo(IList<LeaguePlayerEntry> entries, int promotionZoneSize, int demotionZoneSize, int previousPos, int newPos)
    {
        _oldPos = previousPos;
        _newPos = newPos;
        _entries = entries;
        _promotionZoneSize = promotionZoneSize;
        _demotionZoneSize = demotionZoneSize;

        for (int i = 0; i < GetNumberOfCells(); i++)
        {
            var entry = GetCorrectEntry(i);
            // A row is kept when its entry's rank is within 10 of the new position or belongs to
            // the player. A separator row is judged by the entry GetCorrectEntry picks for its
            // index. The offset assumes 100 units per instantiated row.
            if (System.Math.Abs(newPos - entry.Rank) <= 10 || entry.IsPlayer)
            {
                var cell = GetCellView(i);
                cell.transform.SetParent(_scroller.content.transform, false);
                _anchoredPositions[entry.Rank] = _instantiatedCellsCount * 100f;
                ++_instantiatedCellsCount;
            }
        }

        // Scrolls so the new position's row sits 350 units below the top, clamped at 0; a row that
        // is 12th instantiated (offset 1100) moves the content to 750. The lookup throws if no
        // instantiated row has rank newPos.
        _scroller.content.anchoredPosition = new Vector3(0, System.Math.Max(0,_anchoredPositions[_newPos] -350f));
    }

    /// <summary>
    /// Linear search by rank; returns null when no entry has that rank.
    /// </summary>
    private LeaguePlayerEntry FindEntryWithPosition(int pos)
    {
        for (int i = 0; i < _entries.Count; i++)
        {
            if (pos == _entries[i].Rank)
            {
                return _entries[i];
            }
        }

        return null;
    }

    public int GetNumberOfCells()
    {
        var cells = _entries.Count;
        if (_promotionZoneSize > 0)
        {
            ++cells;
        }
        if (_demotionZoneSize > 0)
        {
            ++cells;
        }
        return cells;
    }

    public EnhancedScrollerCellView GetCellView(int dataIndex)
    {
        // Each call creates a new instance; cells are not recycled here.
        LeagueRankingViewCell cell = Instantiate(_cellPrefab);

        if (dataIndex == _promotionZoneSize && _promotionZoneSize > 0)
        {
            cell.SetPromotionZone();
        }
        else if (dataIndex == _entries.Count - _demotionZoneSize + (_promotionZoneSize > 0 ? 1 : 0) && _demotionZoneSize > 0)
        {
            cell.SetDemotionZone();
        }
        else
        {
            LeaguePlayerEntry entry = GetCorrectEntry(dataIndex);
            cell.Setup(entry.Name, entry.Rank, entry.Earnings);

            if (entry.IsPlayer)
            {
                cell.SetCurrentPlayer();
            }

            SetupPromotionBackground(cell, entry);

            _cellMap[entry.Rank] = cell;
        }

        return cell;
    }

    private LeaguePlayerEntry GetCorrectEntry(int dataIndex)
    {
        LeaguePlayerEntry entry;
        if (dataIndex < _promotionZoneSize)
        {
            entry = _entries[dataIndex];
        }
        else if (dataIndex > _entries.Count - _demotionZoneSize + (_promotionZoneSize > 0 ? 1 : 0) && _demotionZoneSize > 0)
        {
            entry = _entries[dataIndex - 1 - (_promotionZoneSize > 0 ? 1 : 0)];
        }
        else
        {
            entry = _entries[dataIndex - (_promotionZoneSize > 0 ? 1 : 0)];
        }

        return entry;
    }

    private void SetupPromotionBackground(LeagueRankingViewCell cell, LeaguePlayerEntry entry)
    {
        if (entry.Rank == 1)
        {
            cell.SetPromotionTop();
        }
        else if (entry.Rank == _entries.Count && _demotionZoneSize > 0)
        {
            cell.SetPromotionBot();
        }
        else if (entry.Rank <= _promotionZoneSize || (entry.Rank > _entries.Count - _demotionZoneSize && _demotionZoneSize > 0))
        {
            cell.SetPromotionMid();
        }
        else
        {
            cell.SetNoPromotion();
        }
    }

    private void RemoveCellFromContainer(LeagueRankingViewCell targetCell, float widthRef)
    {
        // Detaches the cell's visual block into the scroll content so it can move over other rows.
        // The block gets a top-centre pivot, top-left anchors, the given width and a height of 90.
        // It is placed at the cell's own position and drawn last so it stays on top. The emptied
        // cell then moves to sibling index 1.
        targetCell.GetInnerContentTransform().pivot = new Vector2(0.5f, 1);
        targetCell.GetInnerContentTransform().anchorMin = new Vector2(0, 1);
        targetCell.GetInnerContentTransform().anchorMax = new Vector2(0, 1);
        targetCell.GetInnerContentTransform().SetParent(_scroller.content);
        targetCell.GetInnerContentTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, widthRef);
        targetCell.GetInnerContentTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 90);
        targetCell.GetInnerContentTransform().anchoredPosition = targetCell.GetComponent<RectTransform>().anchoredPosition;
        targetCell.GetInnerContentTransform().SetAsLastSibling();

        targetCell.transform.SetSiblingIndex(1);
    }

    public IEnumerator StartSwapAnimation()
    {
        // Stops user scrolling during the animation. The layout group is switched off after the
        // short wait so that layout does not overwrite the tweened positions.
        _scroller.enabled = false;

        yield return new WaitForSeconds(0.4f);
        _scroller.gameObject.GetComponentInChildren<VerticalLayoutGroup>().enabled = false;

        var playerEntry = FindEntryWithPosition(_oldPos);
        // Both ranks need instantiated cells or these lookups throw. The entry at the old rank
        // supplies the name and earnings shown after the move.
        var targetCell = _cellMap[_oldPos];
        var referenceCell = _cellMap[_newPos];

        float targetPosY = referenceCell.GetComponent<RectTransform>().anchoredPosition.y;

        RemoveCellFromContainer(targetCell, referenceCell.GetComponent<RectTransform>().sizeDelta.x - 20f);
        // The flying row lands 5 units below the reference row over one second, then shows the new
        // rank and the player highlight.
        targetCell.GetInnerContentTransform().DOAnchorPosY(targetPosY - 5f, 1).SetEase(Ease.OutExpo).onComplete = () =>
        {
            targetCell.Setup(playerEntry.Name, _newPos, playerEntry.Earnings);
            targetCell.SetCurrentPlayer();
        };

        foreach(var pos in _cellMap.Keys)
        {
            // Each cached rank from newPos to oldPos - 1 whose next rank also has a cell slides
            // into that next row's place and then shows pos + 1. Moving from 8 to 5, rows 5, 6 and
            // 7 become 6, 7 and 8 and fill the slot the flying row left.
            if (pos >= _newPos && pos < _oldPos && _cellMap.ContainsKey(pos + 1))
            {
                var cellToGoDown = _cellMap[pos];
                var cellToGoUp = _cellMap[pos + 1];

                // Sets the row's hierarchy order, which is also its draw order among siblings; for
                // 12 rows and rank 5 the index is 6.
                cellToGoDown.transform.SetSiblingIndex(GetNumberOfCells() - pos - 1);

                float prevPos = cellToGoDown.GetComponent<RectTransform>().anchoredPosition.y;
                float nextPos = cellToGoUp.GetComponent<RectTransform>().anchoredPosition.y;
                // The tween moves the inner visual block, whose position is relative to its cell,
                // so the target is the gap between the two rows rather than an absolute y.
                cellToGoDown.GetInnerContentTransform().DOAnchorPosY(nextPos - prevPos, 1).onComplete = () =>
                {
                    var entry = FindEntryWithPosition(pos);
                    cellToGoDown.Setup(entry.Name, pos + 1, entry.Earnings);
                };
            }
        }
    }
}
