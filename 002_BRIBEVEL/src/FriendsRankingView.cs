/*
 * The Friends tab of the league menu, showing a trophy icon. It shows exactly one of three panels:
 * disconnected, loading or connected. It also builds provider buttons and battle request cells
 * under their holders. Ranking data, picture, invite and cell-click callbacks pass straight to the
 * scroll view. The background-click callback is stored here and called from BackgroundClicked.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

public class FriendsRankingView : CanvasView, ILeagueMenuTabBarItem, ITabBarItem
{
    [SerializeField] private GameObject _providerButtonPrefab;

    [SerializeField] private GameObject _battleStateCellPrefab;

    [SerializeField] private Sprite _trophySprite;

    [SerializeField] private GameObject _disconnectedInfoHolder;

    [SerializeField] private GameObject _connectedInfoHolder;

    [SerializeField] private GameObject _loadingInfoHolder;

    [SerializeField] private GameObject _providerButtonsHolder;

    [SerializeField] private GameObject _battleStatesHolder;

    [SerializeField] private FriendsRankingScrollView _scrollView;

    private Action _backgroundClicked;

    public void SetupRanking(List<RankingEntry> allFriends)
    {
        // The scroll view computes the online subset itself from this full list.
        _scrollView.Setup(allFriends);
    }

    public void SetupPictureCallback(Action<string, Action<Texture2D>> pictureCallback)
    {
        _scrollView.SetupPictureCallback(pictureCallback);
    }

    public void SetupInviteCallback(Action inviteCallback)
    {
        _scrollView.SetupInviteCallback(inviteCallback);
    }

    public void SetupCellClickedCallback(Action<RankingEntry, Transform> cellClickedCallback)
    {
        _scrollView.SetupCellClickedCallback(cellClickedCallback);
    }

    public void SetupBackgroundClickedCallback(Action backgroundClicked)
    {
        _backgroundClicked = backgroundClicked;
    }

    public void DisplayDisconnected()
    {
        // Each Display method turns on exactly one of the three holders and turns off the other
        // two.
        _disconnectedInfoHolder.SetActive(true);
        _connectedInfoHolder.SetActive(false);
        _loadingInfoHolder.SetActive(false);
    }

    public void DisplayLoading()
    {
        _disconnectedInfoHolder.SetActive(false);
        _connectedInfoHolder.SetActive(false);
        _loadingInfoHolder.SetActive(true);
    }

    public void DisplayConnected()
    {
        _disconnectedInfoHolder.SetActive(false);
        _connectedInfoHolder.SetActive(true);
        _loadingInfoHolder.SetActive(false);
        // The scroll view is reloaded only after the connected panel is active.
        _scrollView.Reload();
    }

    public string GetName()
    {
        return "Friends";
    }

    public Sprite GetIcon()
    {
        return _trophySprite;
    }

    public void ClearProviders()
    {
        // Unity's Destroy takes effect at the end of the frame, so the old children still exist
        // until then.
        foreach (Transform child in _providerButtonsHolder.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void ClearRequestsStates()
    {
        foreach (Transform child in _battleStatesHolder.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void AddProvider(string providerName, Sprite providerIcon, Action providerClickedCallback)
    {
        // Each provider gets a fresh button made from the prefab, which must carry a
        // FriendsProviderButtonView.
        var button = Instantiate(_providerButtonPrefab, _providerButtonsHolder.transform);
        var view = button.GetComponent<FriendsProviderButtonView>();
        view.Setup(providerName, providerIcon, providerClickedCallback);
    }

    public void AddWaitingState(BattleTeamMemberInfo friend, Action cancel)
    {
        var button = Instantiate(_battleStateCellPrefab, _battleStatesHolder.transform);
        var view = button.GetComponent<FriendsMatchStateCellView>();
        view.SetupWaitingCell(friend, cancel);
    }

    public void AddStateCell(UI.View view)
    {
        // Assigning the parent directly keeps the view's world position rather than resetting it
        // to the holder's layout.
        view.transform.parent = _battleStatesHolder.transform;
    }

    public void AddInvitedState(BattleTeamMemberInfo friend, Action accept, Action reject)
	{
        // Waiting and invited states share one prefab; only the Setup call differs.
        var button = Instantiate(_battleStateCellPrefab, _battleStatesHolder.transform);
        var view = button.GetComponent<FriendsMatchStateCellView>();
        view.SetupInvitedCell(friend, accept, reject);
    }

    public void BackgroundClicked()
    {
        // Does nothing if no background callback has been set.
        _backgroundClicked?.Invoke();
    }
}
