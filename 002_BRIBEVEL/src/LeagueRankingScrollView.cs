/*
 * Shows a league's ranking table in a recycling EnhancedScroller and acts as that scroller's data
 * delegate. Callers pass reward data, a chest-click handler and a picture loader first.
 * SetRankingInfo then stores the entries and zone sizes and reloads the scroller, which calls
 * GetNumberOfCells and GetCellView back. The list gets one extra separator row after the promotion
 * zone and one before the demotion zone when those zones are non-empty. Row indexes and entry
 * indexes therefore differ, and GetCorrectEntry maps one to the other.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;

public class LeagueRankingScrollView : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField]
    private LeagueRankingViewCell _cellPrefab;

    [SerializeField]
    private EnhancedScroller _scroller;

    private IList<LeaguePlayerEntry> _entries;
    private int _promotionZoneSize;
    private int _demotionZoneSize;

    private Dictionary<int, LeagueRankingViewCell> _cellMap;

    private LeagueRewardsInfo _rewardsInfo;
    private BagAssetsFactory _bagAssetsFactory;

    private Action<string, string> _chestClickedCallback;
    private Action<string, Action<Texture2D>> _pictureCallback;

    private Dictionary<int, Texture2D> _rankPictureMap;

    void Awake()
    {
        _cellMap = new Dictionary<int, LeagueRankingViewCell>();
        _scroller.Delegate = this;
        _entries = new List<LeaguePlayerEntry>();
    }

    public void SetRankingInfo(IList<LeaguePlayerEntry> entries, int promotionZoneSize, int demotionZoneSize)
    {
        _rankPictureMap = new Dictionary<int, Texture2D>();
        _entries = entries;
        _promotionZoneSize = promotionZoneSize;
        _demotionZoneSize = demotionZoneSize;

        // ReloadData makes the scroller query the delegate methods again, so reward info and
        // callbacks must already be set when this runs.
        _scroller.ReloadData();
    }

    public void SetPictureCallback(Action<string, Action<Texture2D>> pictureCallback)
    {
        _pictureCallback = pictureCallback;
    }

    public void SetLeagueRewardInfo(LeagueRewardsInfo rewardsInfo, BagAssetsFactory bagAssetsFactory)
    {
        _bagAssetsFactory = bagAssetsFactory;
        _rewardsInfo = rewardsInfo;
    }

    public void SetBagClickedCallback(Action<string, string> chestClickedCallback)
    {
        _chestClickedCallback = chestClickedCallback;
    }

    /// <summary>
    /// Counts the entries plus one separator per non-empty zone; 10 entries with promotion 3 and
    /// demotion 2 give 12 rows.
    /// </summary>
    public int GetNumberOfCells(EnhancedScroller scroller)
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

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Every row, separators included, is 110 units tall.
        return 110;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        // The scroller may hand back a cell that already showed another row.
        LeagueRankingViewCell cell = scroller.GetCellView(_cellPrefab) as LeagueRankingViewCell;

        // With 10 entries, promotion 3 and demotion 2, row 3 is the promotion separator and row 10
        // - 2 + 1 = 9 is the demotion separator; the +1 accounts for the promotion separator above
        // it.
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

            // The picture arrives asynchronously and the cell may show another rank by then, so
            // the picture is only applied while the cell's rank still matches.
            _pictureCallback?.Invoke(entry.ProviderUserPicUrl, (Texture2D picture) =>
            {
                _rankPictureMap[entry.Rank] = picture;
                if (cell.GetRank() == entry.Rank.ToString())
                {
                    cell.SetPicture(picture);
                }
            });

            string chestType = GetChestType(entry.Rank);
            if (_rewardsInfo != null)
            {
                // GetChestType returns null outside the promotion zone, which makes SetupBag hide
                // the bag image. The tour id is read from the reward for position dataIndex + 1.
                cell.SetupBag(GetChestSprite(chestType), GetChestClickedCallback(chestType, _rewardsInfo.GetPositionsReward(dataIndex + 1).ChestTourId));
            }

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
        // Rows before the promotion separator map directly to entries. Rows after the demotion
        // separator skip both separators, and rows in between skip only the promotion separator.
        // With 10 entries, promotion 3 and demotion 2, row 4 gives entry 3 and row 10 gives entry
        // 8.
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

    private string GetChestType(int place)
    {
        if (_rewardsInfo == null)
        {
            return null;
        }
        if (place > _promotionZoneSize)
        {
            return null;
        }

        // Only the first key of the position's chest collection is used; an empty collection
        // yields null.
        foreach (var chest in _rewardsInfo.GetPositionsReward(place).Chests)
        {
            return chest.Key;
        }

        return null;
    }

    private Sprite GetChestSprite(string chestType)
    {
        if (chestType == null)
        {
            return null;
        }
        return _bagAssetsFactory.GetBagSprite(chestType);
    }

    private Action GetChestClickedCallback(string chestType, string chestTourId)
    {
        // The handler field is read when the bag is clicked, not when the cell is built, so a
        // handler set later still takes effect.
        return () => _chestClickedCallback?.Invoke(chestType, chestTourId);
    }

    private void SetupPromotionBackground(LeagueRankingViewCell cell, LeaguePlayerEntry entry)
    {
        // Rank 1 opens the band, the last rank closes it when a demotion zone exists, and ranks
        // inside either zone get the middle piece. With 10 entries, promotion 3 and demotion 2:
        // rank 1 gets the top piece, ranks 2, 3 and 9 the middle piece, and rank 10 the bottom
        // piece. The separator rows supply the other band ends.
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
}
