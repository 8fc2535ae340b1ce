/*
 * Keeps the player's server credentials, an access token and a public id, in PlayerPrefs under
 * keys prefixed with the environment name. PlayerRecoveryInfo carries recovered account data. The
 * constructor loads both values, with empty strings by default, and Save replaces and persists
 * them.
 */
using System;
using UnityEngine;

public struct PlayerRecoveryInfo
{
    public string PublicId;
    public string AccessToken;
    public string Name;
	public int Trophies;

    public PlayerRecoveryInfo(string publicId, string accessToken, string name, int trophies)
    {
        PublicId = publicId;
        AccessToken = accessToken;
        Name = name;
        Trophies = trophies;
    }
}

public class Player
{
    private readonly string _env;

    private string _accessToken;
    public string AccessToken { get { return _accessToken; } }
    private string _publicId;
    public string PublicId {  get { return _publicId; } }

    /// <summary>
    /// The env prefix keeps each environment's credentials apart; env "dev" reads "dev_accessToken"
    /// and "dev_publicId".
    /// </summary>
    private string AccessTokenKey { get { return _env + "_accessToken"; } }
    private string PublicIdKey { get { return _env + "_publicId"; } }
    public string Env { get { return _env; } }

    public Player(string env)
    {
        _env = env;

        _accessToken = PlayerPrefs.GetString(AccessTokenKey, string.Empty);
        _publicId = PlayerPrefs.GetString(PublicIdKey, string.Empty);
    }

    /// <summary>
    /// Only the public id decides, so a stored id with an empty token still counts as an account.
    /// </summary>
    public bool HasServerAccount()
    {
        return !String.IsNullOrEmpty(_publicId);
    }

    public void Save(string accessToken, string publicId)
    {
        _accessToken = accessToken;
        _publicId = publicId;

        PlayerPrefs.SetString(AccessTokenKey, _accessToken);
        PlayerPrefs.SetString(PublicIdKey, _publicId);
        // Flushes to disk immediately instead of waiting for PlayerPrefs to save on its own.
        PlayerPrefs.Save();
    }
}
