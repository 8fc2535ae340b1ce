using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;

//Class that has the instance and set up of each cell in the ranking
public class RankingViewCell : EnhancedScrollerCellView
{
    //Component for the ranking
    [SerializeField]
    private Text _name;
    [SerializeField]
    private Text _rank;
    [SerializeField]
    private Text _trophies;
    
    //Components for the background and images 
    [SerializeField]
    private Image _cellBg;
    [SerializeField]
    private Image _imageRank;
    [SerializeField]
    private Image _imageProfile;
    
    //Sets the data of the cell
    public void SetData(RankingCellContent entry)
    {
        _name.text = entry.Name;
        _rank.text = entry.Rank.ToString();
        _trophies.text = entry.Trophies.ToString();

        _cellBg.sprite = entry.CellBackground;
        
        _name.color = entry.TextColor;
        _trophies.color = entry.TextColor;
        
        //If the rank is not top 3, just add a component with the rank number
        _rank.gameObject.SetActive(entry.NumberImage == null);
        _imageRank.gameObject.SetActive(entry.NumberImage != null);
        _imageProfile.gameObject.SetActive(entry.ProfileImage != null);

        _imageRank.sprite = entry.NumberImage;
        _imageProfile.sprite = entry.ProfileImage;
    }

    //Sets the profile picture
    public void SetPicture(Texture2D picture)
    {
        // If the photo could not be downloaded, show default profile pic
        if(picture == null)
            return;
        
        _imageProfile.gameObject.SetActive(true);
        _imageProfile.sprite =
            Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), new Vector2(0.5f, 0.5f));        
    }

    public string GetRank()
    {
        return _rank.text;
    }
}
