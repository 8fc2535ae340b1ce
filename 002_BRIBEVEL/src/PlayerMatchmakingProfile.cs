/*
 * Holds a player's matchmaking data, fixed at construction and exposed only through read-only
 * properties.
 */
using System.Collections.Generic;

public class PlayerMatchmakingProfile
{
    readonly string _playerId;
    readonly int _trophies;
    readonly Team _team;
    readonly string _name;
    readonly PhysicsAttributes _physics;
    readonly IEnumerable<ServerItem> _equippedItems;

    /// <summary>
    /// The side argument becomes Team. equippedItems keeps the caller's reference, so later changes
    /// to a mutable collection passed in show through EquippedItems.
    /// </summary>
    public PlayerMatchmakingProfile(string playerId, string name, int trophies, Team side, PhysicsAttributes physics, IEnumerable<ServerItem> equippedItems)
    {
        _playerId = playerId;
        _trophies = trophies;
        _team = side;
        _name = name;
        _physics = physics;
        _equippedItems = equippedItems;
    }

    public string PlayerId => _playerId;
    public int Trophies => _trophies;
    public Team Team => _team;
    public string Name => _name;
    public PhysicsAttributes Physics => _physics;
    public IEnumerable<ServerItem> EquippedItems => _equippedItems;
}
