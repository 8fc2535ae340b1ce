/*
 * Adds an access token to the matchmaking profile. The constructor takes the token second, before
 * name, and passes everything else to the base.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PlayerServerMatchmakingProfile : PlayerMatchmakingProfile
{
    readonly string _accessToken;

    public PlayerServerMatchmakingProfile(string playerId, string accessToken, string name, int trophies, Team side, PhysicsAttributes physics, IEnumerable<ServerItem> equippedItems)
        : base(playerId, name, trophies, side, physics, equippedItems)
    {
        _accessToken = accessToken;
    }

    public string AccessToken => _accessToken;
}
