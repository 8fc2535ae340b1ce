using System;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UI;
using UnityEngine;
using UnityEngine.UI;

//Ranking View that instantiates each ranking cell according to the data received from the backend
public class RankingView : CanvasView, IEnhancedScrollerDelegate, ILeagueMenuTabBarItem
{
    [SerializeField]
    private RankingViewCell cellPrefab;
    
    [SerializeField]
    private EnhancedScroller ranking;

    //Images for different tiers
    [SerializeField]
    private Sprite _imagePlayerBg;     
    [SerializeField]
    private Sprite _imageAnotherBg;    
    [SerializeField]
    private Sprite _imageFirst;        
    [SerializeField]
    private Sprite _imageSecond;       
    [SerializeField]
    private Sprite _imageThird;
    
    //Trophy icon with Ranking's logo
    [SerializeField] 
    private Sprite _trophyIcon;

    //List of ranking entries and close call back
    private List<RankingEntry> _entries;
    private Action _closeCallback;

    //Entry of the player in the list
    private RankingEntry _playerEntry;

    //Image getter
    private Action<string,Action<Texture2D>> _pictureCallback;

    //Downloaded profile pictures by rank
    private Dictionary<int, Texture2D> _rankPictureMap;

    public void SetExitAction(System.Action closeCallback)
    {
        _closeCallback = closeCallback;
    }

    public void SetPictureCallback(Action<string, Action<Texture2D>> pictureCallback)
    {
        _pictureCallback = pictureCallback;
    }
    
    //Set all the properties of the ranking 
    public void SetDatabase(List<RankingEntry> entries)
    {
        // The delegate must be set before ReloadData, which queries it for cell counts and views.
        ranking.Delegate = this;
        _rankPictureMap = new Dictionary<int, Texture2D>();
        _entries = entries;
        ranking.ReloadData();
        // Data index rank-1 assumes each entry's rank matches its position in the list. For
        // example, rank 1 is index 0.
        if (_playerEntry != null)
            ranking.JumpToDataIndex(_playerEntry.Rank - 1, 0.5f);
    }
    
    //Returns the total amount of cells on the list
    public int GetNumberOfCells(EnhancedScroller scroller) 
    {
        return _entries.Count;
    }
    
    //Returns the size of each cell
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) 
    {
        // Fixed height in pixels for every row.
        return 88; //Size of the cell
    }
    
    //Returns the cell view for each entry
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) 
    {
        RankingViewCell cellView = scroller.GetCellView(cellPrefab) as RankingViewCell;

        var entry = _entries[dataIndex];
        
        //Sets the ranking cell information, including the possible picture
        cellView.SetData(EntryToCellContent(entry));
        
        // Cells are recycled while scrolling, so the picture is applied only if the cell still
        // shows this rank when the download finishes.
        _pictureCallback(entry.ProviderUserPicURL, picture =>
        {
            _rankPictureMap[entry.Rank] = picture;
            if (cellView.GetRank() == entry.Rank.ToString())
                cellView.SetPicture(picture);
        });

        return cellView;
    }
    
    public void ClickedClose()
    {
        _closeCallback();
    }

    //Converts a received ranking entry on a valid cell that is to be placed on the ranking
    public RankingCellContent EntryToCellContent(RankingEntry entry)
    {
        return new RankingCellContent
            {
                Name = entry.Name,
                Rank = entry.Rank,
                Trophies = entry.Trophies,
                //Sets the different background according to the position of the player is in
                CellBackground = entry.IsPlayer ? _imagePlayerBg : _imageAnotherBg,
                //Sets the top 3 with a different badge
                NumberImage = entry.Rank == 1 ? _imageFirst : entry.Rank == 2 ? _imageSecond :
                            entry.Rank == 3 ? _imageThird : null,
                //Colors the text of the player
                TextColor = entry.IsPlayer ? new Color(1f, 0.9300f, 0.5255f) : Color.white
            };
    }

    public void SetPlayerEntry(RankingEntry playerEntry)
    {
        _playerEntry = playerEntry;
    }

    public string GetName()
    {
        return "GLOBAL";
    }

    public Sprite GetIcon()
    {
        return _trophyIcon;
    }
}
