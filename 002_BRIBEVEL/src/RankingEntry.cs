/*
 * Reads one ranking row from a JSON object and exposes it read-only through properties. The row is
 * marked as the current player when its public id matches the given id.
 */
using CustomExtensions;
using SimpleJson;
using UnityEngine;

//Data class that holds valuable information of each entry in the ranking, given a JSON response from the backend
public class RankingEntry
{
    private int _rank;
    private int _trophies;
    private string _name;
    private bool _isPlayer;
    private string _publicId;
    private string _providerUserPicURL;
    private bool _isOnline;

    public string ProviderUserPicURL => _providerUserPicURL;
    public string PublicId => _publicId;

    public int Rank => _rank;

    public int Trophies => _trophies;

    public string Name => _name;

    public bool IsPlayer => _isPlayer;

    public bool IsOnline => _isOnline;

    public RankingEntry(JsonObject json, string playerId)
    {
        Logger.Log(json);
        _rank = json.Get<int>("rank");
        _trophies = json.Get<int>("trophies");
        _name = json.Get<string>("name");
        _publicId = json.Get<string>("publicId");
        // The picture URL is optional; when the key is absent the property stays null.
        if (json.Keys.Contains("providerUserPicURL"))
        {
            _providerUserPicURL = json.Get<string>("providerUserPicURL");
        } 
        // playerId must be non-null, or Equals throws. Only the player's own entry is flagged
        // online.
        _isPlayer = playerId.Equals(_publicId);
        _isOnline = _isPlayer;
    }
}
