/*
 * Free bag that also requires a victory count. Victories are summed from every value under the
 * JSON "tours" object, and the bag opens only when the base timing check passes and the count
 * reaches the threshold.
 */
using CustomExtensions;
using SimpleJson;

public class MetagameVictoryBag : MetagameFreeBag
{
    private int _victories;
    private int _victoriesToUnlock;

    public int Victories
    {
        get { return _victories; }
        set { _victories = value;  }
    }

    public MetagameVictoryBag(int victoriesToUnlock, JsonObject json) : base( json)
    {
        _victoriesToUnlock = victoriesToUnlock;
        
        // Example: tours {"a": 2, "b": 3} gives 5 victories; with a threshold of 5, the bag is
        // ready once the base check allows it.
        JsonObject victoriesByType = json.Get<JsonObject>( "tours");
        
        foreach (var type in victoriesByType.Keys)
        {
            _victories += victoriesByType.Get<int>( type);
        }
    }

    public override bool IsReadyToOpen(SafeClock clock)
    {
        return base.IsReadyToOpen( clock) && _victories >= _victoriesToUnlock;
    }
}
