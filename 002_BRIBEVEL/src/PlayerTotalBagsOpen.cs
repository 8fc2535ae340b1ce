/*
 * Counts, per player and in PlayerPrefs, how many match, free and victory bags have been opened.
 * Keys take the form "playerId:Kind", so each player's counts are separate.
 */
using SimpleJson;
using UnityEngine;

public class PlayerTotalBagsOpen
{
    private const string _openedMatchBagsKey = "MatchBagsOpened";
    private const string _openedFreeBagsKey = "FreeBagsOpened";
    private const string _openedVictoryBagsKey = "VictoryBagsOpened";

    /// <summary>
    /// Reads the count, writes count + 1, saves to disk at once and returns the new count; a first
    /// open returns 1.
    /// </summary>
    public int OpenedMatchBag( string playerId)
    {
        int bagsOpened = GetMatchBagsOpened( playerId);
        PlayerPrefs.SetInt( GetMatchBagKey( playerId), bagsOpened +1);
        PlayerPrefs.Save();
        return bagsOpened +1;
    }
    
    public int OpenedFreeBag( string playerId)
    {
        int bagsOpened = GetFreeBagsOpened( playerId);
        PlayerPrefs.SetInt( GetFreeBagKey( playerId), bagsOpened +1);
        PlayerPrefs.Save();
        return bagsOpened +1;
    }
    
    public int OpenedVictoryBag( string playerId)
    {
        int bagsOpened = GetVictoryBagsOpened( playerId);
        PlayerPrefs.SetInt( GetVictoryBagKey( playerId), bagsOpened +1);
        PlayerPrefs.Save();
        return bagsOpened +1;
    }

    /// <summary>
    /// An absent key reads as 0.
    /// </summary>
    public int GetMatchBagsOpened( string playerId)
    {
        return PlayerPrefs.GetInt( GetMatchBagKey( playerId), 0);
    }
    
    public int GetFreeBagsOpened( string playerId)
    {
        return PlayerPrefs.GetInt( GetFreeBagKey( playerId), 0);
    }
    
    public int GetVictoryBagsOpened( string playerId)
    {
        return PlayerPrefs.GetInt( GetVictoryBagKey( playerId), 0);
    }
    
    private string GetMatchBagKey( string playerId)
    {
        // Example: player "p1" maps to "p1:MatchBagsOpened".
        return string.Format( "{0}:{1}",playerId, _openedMatchBagsKey);
    }
    
    private string GetFreeBagKey( string playerId)
    {
        return string.Format( "{0}:{1}",playerId, _openedFreeBagsKey);
    }
    
    private string GetVictoryBagKey( string playerId)
    {
        return string.Format( "{0}:{1}",playerId, _openedVictoryBagsKey);
    }
}
