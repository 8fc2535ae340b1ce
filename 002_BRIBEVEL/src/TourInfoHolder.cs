/// <summary>
/// Immutable description of one tour: id, localized name key, number, prize, entry fee, trophy
/// threshold, win and loss trophies, win limit, and whether it is a practice entry. All values are
/// set once in the main constructor and exposed through read-only properties.
/// </summary>
public class TourInfoHolder
{
    
    private bool _isPractice;

    private string _nameKey;
    private int _number;
    private string _id;

    private int _prize;
    private int _entryFee;
    private int _minTrophies;

    private int _lossTrophies;
    private int _winTrophies;
    private int _winTrophiesLimit;

    public string TourNameKey
    {
        get
        {
            return _nameKey;
        }
    }
   
    public int TourNumber
    {
        get
        {
            return _number;
        }
    }
  
    public string TourId
    {
        get
        {
            return _id;
        }
    }
  
    public int Prize
    {
        get
        {
            return _prize;
        }
    }
   
    public int EntryFee
    {
        get
        {
            return _entryFee;
        }
    }
   
    public int MinTrophies
    {
        get
        {
            return _minTrophies;
        }
    }
   
    public int WinTrophies
    {
        get
        {
            return _winTrophies;
        }
    }
   
    public int LossTrophies
    {
        get
        {
            return _lossTrophies;
        }
    }

    public int WinTrophiesLimit
    {
        get
        {
            return _winTrophiesLimit;
        }
    }

    public bool IsPractice
    {
        get { return _isPractice; }
    }

    /// <summary>
    /// Produces empty strings, all zeros, and isPractice false.
    /// </summary>
    public TourInfoHolder()
        : this("","",0, 0, 0, 0, 0, 0, 0)
    {
        
    }

    /// <summary>
    /// A practice entry carries no real tour data. TourInfoView reads only IsPractice for it, and
    /// PracticeTourInfoViewCell reads none of the numbers.
    /// </summary>
    public TourInfoHolder(bool isPractice)
        : this("","", 0, 0, 0, 0, 0, 0, 0, isPractice)
    {

    }
    
    /// <summary>
    /// winTrophies comes before lossTrophies here, although the fields are declared in the other
    /// order. TourInfoViewCell later uses number as a 1-based sprite index.
    /// </summary>
    public TourInfoHolder(string id, string nameKey, int number, int prize, int entryFee, 
        int minTrophies, int winTrophies, int lossTrophies, int winTrophiesLimit, bool isPractice = false)
    {
        _id = id;
        _nameKey = nameKey;
        _number = number;
        _prize = prize;
        _entryFee = entryFee;
        _minTrophies = minTrophies;
        _winTrophies = winTrophies;
        _lossTrophies = lossTrophies;
        _winTrophiesLimit = winTrophiesLimit;
        _isPractice = isPractice;
    }
}
