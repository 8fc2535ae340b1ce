/*
 * Keeps a device-wide one-time flag in PlayerPrefs. ShouldShowGamecenterSync returns true until
 * GamecenterSyncShown writes 1 under the key.
 */
using UnityEngine;

public class GamecenterSync
{
    private const string _gamecenterSyncKey = "gamecenter_sync_shown";

    public void GamecenterSyncShown()
    {
        PlayerPrefs.SetInt( _gamecenterSyncKey, 1);
    }

    public bool ShouldShowGamecenterSync()
    {
        return PlayerPrefs.GetInt( _gamecenterSyncKey, 0) == 0;
    }
}
