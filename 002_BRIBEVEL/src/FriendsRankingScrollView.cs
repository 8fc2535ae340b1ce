/*
 * Supplies an EnhancedScroller with one list: an "Online" title, the online friends, a
 * "LEADERBOARD" title, every friend, and a final invite button. Setup filters the online friends
 * out of the full list and reloads the scroller. The scroller recycles cell views, so each ranking
 * cell gets its data, picture request and click callback again every time it is fetched. Pictures
 * arrive later through the picture callback, and clicks and invites go out through the other
 * stored callbacks.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FriendsRankingScrollView : MonoBehaviour, IEnhancedScrollerDelegate
{
    [SerializeField] private EnhancedScroller _scroller;

    [SerializeField] private LeagueRankingViewCell _rankingCell;

    [SerializeField] private FriendsInviteButtonCell _buttonCell;

    [SerializeField] private FriendsRankingSectionTitleView _titleCell;

    private List<RankingEntry> _onlineFriendsList;

    private List<RankingEntry> _allFriendsList;

    private Action<string, Action<Texture2D>> _pictureCallback;

    private Dictionary<int, Texture2D> _rankPictureMap;

    private Action<RankingEntry, Transform> _cellClicked;

    private Action _inviteCallback;

    void Awake()
    {
        _allFriendsList = new List<RankingEntry>();
        _onlineFriendsList = new List<RankingEntry>();
        // The delegate is assigned in Awake so the scroller asks this object for its cell count,
        // sizes and views.
        _scroller.Delegate = this;
    }

    public void Setup(List<RankingEntry> allFriends)
    {
        // The picture map is keyed by rank and is cleared on every Setup.
        _rankPictureMap = new Dictionary<int, Texture2D>();
        _allFriendsList = allFriends;
        // Online friends are also in the full list, so each of them appears in both sections.
        _onlineFriendsList = _allFriendsList.FindAll(friend => friend.IsOnline);
        _scroller.ReloadData();
    }

    /// <summary>
    /// Need to reload the scroll view for the pictures to work
    /// </summary>
    public void Reload()
    {
        // Canvas layout is flushed first so the reload works against current sizes.
        Canvas.ForceUpdateCanvases();
        _scroller.ReloadData();
    }

    public void SetupPictureCallback(Action<string, Action<Texture2D>> pictureCallback)
    {
        _pictureCallback = pictureCallback;
    }

    public void SetupInviteCallback(Action inviteCallback)
    {
        _inviteCallback = inviteCallback;
    }

    public void SetupCellClickedCallback(Action<RankingEntry, Transform> cellClicked)
    {
        _cellClicked = cellClicked;
    }

    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Three extra rows hold the two titles and the invite button. With 2 online friends out of
        // 5, the count is 2 + 5 + 3 = 10.
        return _onlineFriendsList.Count + _allFriendsList.Count + 3;
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // With 2 online out of 5, the rows map as follows: index 0 is the online title, 1–2 are
        // online friends, 3 is the leaderboard title, 4–8 are all friends and 9 is the invite
        // button. GetCellView uses the same boundaries.
        if (dataIndex == 0)
        {
            return 30;  // label for friends online
        }
        else if (dataIndex <= _onlineFriendsList.Count)
        {
            return 100; // friend cell
        }
        else if (dataIndex == _onlineFriendsList.Count + 1)
        {
            return 30;  // label for leaderboard
        }
        else if (dataIndex <= _onlineFriendsList.Count + _allFriendsList.Count + 1)
        {
            return 100; // friend cell
        }
        else
        {
            // The invite button row is as tall as a friend row.
            return 100;
        }
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        if (dataIndex == 0)
        {
            return GetTitleCell(scroller, $"Online {_onlineFriendsList.Count}");
        }
        else if (dataIndex <= _onlineFriendsList.Count)
        {
            return GetRankingCell(scroller, _onlineFriendsList[dataIndex - 1]);
        }
        else if (dataIndex == _onlineFriendsList.Count + 1)
        {
            return GetTitleCell(scroller, "LEADERBOARD");
        }
        else if (dataIndex <= _onlineFriendsList.Count + _allFriendsList.Count + 1)
        {
            // Subtracting the online count and the two title rows gives the list position. With 2
            // online, index 4 becomes 4 - 2 - 2 = 0.
            return GetRankingCell(scroller, _allFriendsList[dataIndex - _onlineFriendsList.Count - 2]);
        }
        else
        {
            return GetInviteButtonCell(scroller);

        }
        
    }

    private EnhancedScrollerCellView GetTitleCell(EnhancedScroller scroller, string title)
    {
        var cell = (FriendsRankingSectionTitleView)scroller.GetCellView(_titleCell);
        return cell.Setup(title);
    }

    private EnhancedScrollerCellView GetInviteButtonCell(EnhancedScroller scroller)
    {
        var cell = (FriendsInviteButtonCell)scroller.GetCellView(_buttonCell);
        return cell.SetupCallback(InviteClicked);
    }

    private EnhancedScrollerCellView GetRankingCell(EnhancedScroller scroller, RankingEntry entry)
    {
        var cell = (LeagueRankingViewCell)scroller.GetCellView(_rankingCell);

        cell.Setup(entry.Name, entry.Rank, entry.Trophies, true);

        // The picture can arrive after the cell has been recycled for another entry. It is applied
        // only if the cell still shows this entry's rank.
        _pictureCallback(entry.ProviderUserPicURL, (Texture2D picture) =>
        {
            _rankPictureMap[entry.Rank] = picture;

            if (cell.GetRank() == entry.Rank.ToString())
            {
                cell.SetPicture(picture);
            }
        });

        // The closure captures this entry and this cell, so a click reports the friend and the
        // cell transform, which the dialog can be placed beside.
        cell.SetupCellClickedCallback(() =>
        {
            _cellClicked?.Invoke(entry, cell.transform);
        });

        return cell;
    }

    private void InviteClicked()
    {
        _inviteCallback?.Invoke();
    }
}
