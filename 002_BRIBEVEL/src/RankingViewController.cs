using System;
using System.Collections.Generic;
using SimpleJson;
using UI;
using UnityEngine;

//Ranking View Controller that sends a request for the Global Ranking and properly sets up the ranking cells, including
//the player score data. It also is responsible for downloading profile pictures.
public class RankingViewController : TabBarItemViewController<RankingView>, ILeagueMenuTabBarItemViewController
{
    private MetagameRankingClient _rankingClient;

    private MetagamePictureClient _pictureClient;
    
    private LeagueMenuTabBarItemView _tabView;

    private List<RankingEntry> _entriesTopGlobal;
    private List<RankingEntry> _entriesAroundPlayer;
    private Action _onDismiss;
    private readonly System.Func<IGenericPopupViewController> _createGenericPopup;

    public RankingViewController(RankingView viewPrefab, MetagameRankingClient rankingClient,
        MetagamePictureClient pictureClient, System.Func<IGenericPopupViewController> createGenericPopup) 
        : base(viewPrefab)
    {
        _rankingClient = rankingClient;
        _pictureClient = pictureClient;
        _createGenericPopup = createGenericPopup;
    }
    
    //Sends the request for ranking data and sets up the picture callback after the data has been received
    public override void Present()
    {
        // The player entry must be found before CommitDatabase, because SetDatabase uses it to
        // scroll to the player.
        _rankingClient.GetGlobalRanking(delegate(List<RankingEntry> ranking)
        {
            _entriesTopGlobal = ranking;
            if (FindPlayerOnList(_entriesTopGlobal) == null)
            {
                // The player is not in the top list, so they are looked up in the list around them
                // and appended.
                _rankingClient.GetGlobalRankingAroundPlayer(
                    delegate(List<RankingEntry> aroundPlayerList)
                    {
                        _entriesAroundPlayer = aroundPlayerList;
                        AddPlayerOnRanking();
                        CommitDatabase();
                    },
                    delegate(string msg, JsonObject json)
                    {
                        CommitDatabase();
                    });
            }
            else
            {
                CommitDatabase();
            }
        }, delegate(string s, JsonObject o)
        {
            var popup = _createGenericPopup();
            popup.Setup(BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_iap_response_error_description"), BRIBEVEL.Modules.LocalizationManager.Instance.GetLocalizedString("popup_ranking_error_description"));
            popup.SetupSingleButton("OK", () => { popup.DismissViewController(); popup.Destroy(); }, null);
            TabBarViewController.ViewController().PresentViewController(popup);
        });
        cwb.SetPictureCallback(PictureCallback);
        cwb.SetExitAction(DismissRanking);
    }

    //Method responsible for producing a network call for the player image. If the image is not correct or null (in the
    //case of a player without a profile picture) it is not considered an error, and the cell will simply
    //show some default picture to user. 
    private void PictureCallback(string url, Action<Texture2D> callback)
    {
        // A missing picture is not an error. The callback is never called, so the cell keeps its
        // default image.
        if (string.IsNullOrEmpty(url))
            return;
        
        _pictureClient.GetPicture(url, callback,
            error => { Logger.LogError("Failed to update global ranking with profile picture " + url + " - " + error); });
    }
    
    public override void Dismiss()
    {
    }

    //Sets all the properties of the ranking
    public void CommitDatabase()
    {
        cwb.SetDatabase(_entriesTopGlobal);
    }
    
    public void DismissRanking()
    {
        _onDismiss();
    }
    
    public void Setup(Action onDismiss)
    {
        _onDismiss = onDismiss;
    }

    //Adds the player in case he has not been found in the top list
    public void AddPlayerOnRanking()
    {
        RankingEntry playerEntry = FindPlayerOnList(_entriesAroundPlayer);
        // Adds null if the player is also missing from the around-player list.
        _entriesTopGlobal.Add(playerEntry);
    }

    //Look in the ranking list for the player ranking and sets him as the player entry
    public RankingEntry FindPlayerOnList(List<RankingEntry> ranking)
    {
        foreach (var entry in ranking)
        {
            if (entry.IsPlayer)
            {
                // Side effect: this also sets the view's player entry, which is used to scroll to
                // that row.
                cwb.SetPlayerEntry(entry);
                return entry;
            }
        }

        return null;
    }

    public string GetName()
    {
        return cwb.GetName();
    }

    public Sprite GetIcon()
    {
        return cwb.GetIcon();
    }

    public void SetupTabItemView(LeagueMenuTabBarItemView tabBarItemView)
    {
        _tabView = tabBarItemView;
    }
}
