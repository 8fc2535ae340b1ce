/*
 * Player data for gameplay: a short in-match id, read-only views onto a matchmaking profile, and a
 * settable P0_w vector. Each property except Id and P0_w reads through to that profile when
 * called.
 */
using System.Collections.Generic;

using UnityEngine;

public partial class PlayerGameplayProfile
{
    protected readonly short _id;
    readonly PlayerMatchmakingProfile _profile;

    public PlayerGameplayProfile(short id, PlayerMatchmakingProfile profile)
    {
        _id = id;
        _profile = profile;
    }

    public short Id => _id;
    public string PlayerId => _profile.PlayerId;
    public Team Team => _profile.Team;
    public string Name => _profile.Name;
    public int Trophies => _profile.Trophies;
    public IEnumerable<ServerItem> EquippedItems => _profile.EquippedItems;
    public PhysicsAttributes Attributes => _profile.Physics;

    public Vector3 P0_w { get => _p0_w; set => _p0_w = value; }
}
