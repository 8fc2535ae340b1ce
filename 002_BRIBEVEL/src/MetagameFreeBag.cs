/*
 * A free bag tied to a tour and locked until a time converted from the "unavailableUntil" date
 * string. IsReadyToOpen asks MetagameUtil how many seconds remain against the given clock and
 * reports ready once that count is zero or less.
 */
using SimpleJson;
using CustomExtensions;

public class MetagameFreeBag
{
    protected string _tourId;
    protected bool _isNew;
    protected long _unlockAt;

    public string TourId => _tourId;
    public long UnlockAt => _unlockAt;

    public MetagameFreeBag(JsonObject json)
    {
        _tourId = json.Get<string>("tour");
        SetOpenDate(json.Get<string>("unavailableUntil"));
        _isNew = json.Get<bool>("isNew");
    }

    public void SetOpenDate(string lockedUntilStr)
    {
        _unlockAt = MetagameUtil.SecondsSinceStringDate(lockedUntilStr);
    }

    public virtual bool IsReadyToOpen(SafeClock clock)
    {
        return MetagameUtil.SecondsToCollect(_unlockAt,clock) <= 0;
    }
}
