/*
 * Holds the state of one match bag slot: whether it is occupied, its type, its tour, its unlock
 * time and its new flag, with a setter for each. A slot can be built from server JSON, from
 * explicit values, or as a fresh bag for a tour. GetBagState and IsReadyToOpen hand the unlock
 * time and a SafeClock to MetagameUtil.
 */
using System;
using SimpleJson;
using CustomExtensions;
using System.Collections.Generic;

public class MetagameMatchBag
{
    private int _bagId;
    private string _tourId;
    private bool _isNew;
    private string _type;
    private long _unlockAt;
    private bool _isEmpty;

    private Dictionary<string, string> _typeNameKeyMapping;

    public bool IsEmpty => _isEmpty;
    public string Type => _type;
    /// <summary>
    /// Looks the type up in a map that the constructor sets. The JSON constructor maps types to
    /// localization keys; the other two constructors map them to display words. A type outside the
    /// map, or the null type of an empty JSON slot, makes the lookup throw.
    /// </summary>
    public string NameKey => _typeNameKeyMapping[_type];
    public string TourId => _tourId;
    public long UnlockAt => _unlockAt;
    public bool IsNew => _isNew;

    public MetagameMatchBag(int id, JsonObject json)
    {
        // An unoccupied slot skips the remaining fields, which leaves tour and type null and the
        // unlock time at 0.
        _isEmpty = !json.Get<bool>("occupied");
        _bagId = id;

        if (!_isEmpty)
        {
            _tourId = json.Get<string>("tour");
            SetOpenDateWithString(json.Get<string>("lockedUntil"));
            _type = json.Get<string>("subType");
            _isNew = json.Get<bool>("isNew");
        }
        _typeNameKeyMapping = new Dictionary<string, string>(){
            { "tutorial", "bag_tutorial_name" },
            { "silver", "bag_silver_name" },
            { "gold", "bag_gold_name" },
            { "platinum", "bag_platinum_name" },
            { "king", "bag_king_name" }
        };
    }

    public MetagameMatchBag(int id, string type, bool isEmpty, bool isNew, string tourId, long unlockAt)
	{
		_bagId = id;
		_type = type;
		_isEmpty = isEmpty;
		_isNew = isNew;
		_tourId = tourId;
        _unlockAt = unlockAt;
        _typeNameKeyMapping = new Dictionary<string, string>(){
            { "tutorial", "Tutorial" },
            { "silver", "Silver" },
            { "gold", "Gold" },
            { "platinum", "Platinum" },
            { "king", "King" }
        };
    }

    public MetagameMatchBag(int id, string type, string tourId)
    {
        _bagId = id;
        _type = type;
        _isEmpty = false;
        _isNew = true;
        _tourId = tourId;
        // The unlock time starts at -1 instead of being read from a date. GetBagState and
        // IsReadyToOpen pass it to MetagameUtil unchanged.
        _unlockAt = -1;
        _typeNameKeyMapping = new Dictionary<string, string>(){
            { "tutorial", "Tutorial" },
            { "silver", "Silver" },
            { "gold", "Gold" },
            { "platinum", "Platinum" },
            { "king", "King" }
        };
    }

    public MetagameBagState GetBagState(SafeClock clock)
    {
        return MetagameUtil.GetBagState(_isEmpty, _unlockAt, clock);
    }

    /// <summary>
    /// Converts the string with MetagameUtil.SecondsSinceStringDate, while SetOpenDateWithTimestamp
    /// stores the given number directly.
    /// </summary>
    public void SetOpenDateWithString(string dateString)
    {
        _unlockAt = MetagameUtil.SecondsSinceStringDate(dateString);
    }

    public void SetOpenDateWithTimestamp(long timestamp)
    {
        _unlockAt = timestamp;
    }

    public void SetEmpty(bool isEmpty)
    {
        _isEmpty = isEmpty;
    }

    public void SetBagType(string type)
    {
        _type = type;
    }

    public void SetIsNew(bool isNew)
    {
        _isNew = isNew;
    }

    public void SetTourId(string tourId)
    {
        _tourId = tourId;
    }

    /// <summary>
    /// Ready once MetagameUtil reports zero or fewer seconds left.
    /// </summary>
    public bool IsReadyToOpen(SafeClock clock)
    {
        return MetagameUtil.SecondsToCollect(_unlockAt,clock) <= 0;
    }
}
